/*
 * Moves a projectile straight ahead each frame and, on hitting a suitable target, stops it, swaps
 * its visible mesh for a damage trigger, then returns it to EffectPool or destroys it. Enabling
 * starts a 3.4 second recycle timer; Initbullet sets the caster, speed, equip data and camp;
 * OnTriggerEnter starts the Shoot sequence that runs the explosion.
 */
using UnityEngine;
using System.Collections;
using EVBEZA;
using XX_cont;
using JALTEVIO.Framework;

public class huojian : MonoBehaviour
{
    private GameObject Caster;

    public DamageTrigger goDamage;

    public GameObject goMesh;

    public Vector3 Rotation = Vector3.zero;// 角度
    private int campId;

    /// <summary>
    /// Set to 16 by Initbullet and to 0 once Shoot starts; OnTriggerEnter ignores contacts at speed
    /// 0, so a bullet explodes once.
    /// </summary>
    private float speed;//子弹飞行速度

    private float RemainTime;

    private float ChixuTime;

    /// <summary>
    /// When true the object is destroyed instead of being returned to the pool.
    /// </summary>
    public bool FishHuojianFlag;

    private bool isEnquue;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along its own forward axis in world space, so the heading comes from the
        // transform's rotation.
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
    }

    void OnEnable()
    {
        StartCoroutine(Recyclebullet());
    }

    /// <summary>
    /// 从一个点发射子弹
    /// </summary>
    /// <param name="Rotation"></param>
    public void Initbullet(Vector3 Rotation, GameObject Cas)
    {
        goDamage.caster = Cas;
        this.Rotation = Rotation.normalized;
        Caster = Cas;
        speed = 16;
        BattleItemInfo t_item = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(7);
        goDamage.m_equipInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(t_item.ItemRelatedId, 1);

        RemainTime = 3f;

        // Shoot is started by name, so stopping it by name ends a sequence left over from an
        // earlier use of this pooled object.
        StopCoroutine("Shoot");
        goMesh.gameObject.SetActive(true);
        goDamage.gameObject.SetActive(false);
        // Camp is only read in this battle type; elsewhere campId keeps its earlier value and the
        // camp check is skipped.
        if (GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
        {
            campId = Cas.GetComponent<PlayerCtrl>().campId;
        }

    }

    private void OnTriggerEnter(Collider _aother)
    {

        // Reacts only while moving, only to the "DC" layer, and not to a child of the caster's own
        // transform.
        if (speed > 0 && _aother.gameObject.layer == LayerMask.NameToLayer("DC") && Caster.transform != _aother.transform.parent)
        {
            if (GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
            {
                PlayerCtrl pctrl = _aother.GetComponentInParent<PlayerCtrl>();
                if (pctrl != null)
                {
                    int otherCampID = pctrl.campId;
                    // Same-camp targets are passed through without exploding.
                    if (campId == otherCampID)
                    {
                        return;
                    }
                }
            }
            StartCoroutine("Shoot");
        }
    }
    /// <summary>
    /// Runs 3.4 seconds after enabling whether or not the bullet hit anything.
    /// </summary>
    IEnumerator Recyclebullet()
    {

        yield return new WaitForSeconds(3.4f);
        if (FishHuojianFlag)
        {
            Destroy(gameObject);

        }
        else
        {
            EffectPool.instance.RecycleBullet(this.gameObject, ENMEFFECTTYPE.HUOJIAN);
        }
    }

    IEnumerator Shoot()
    {

        speed = 0;
        goMesh.gameObject.SetActive(false);
        goDamage.gameObject.SetActive(true);

        AudioSystem.Instance.Play("Audio/Bomb", this.transform.position, 1f);
        yield return new WaitForSeconds(1f);
        // The object is moved far away before the mesh turns back on, so the mesh does not
        // reappear at the impact point.
        this.transform.position = new Vector3(999, 999, 999);
        goMesh.gameObject.SetActive(true);
        goDamage.gameObject.SetActive(false);
        yield return new WaitForSeconds(3.5f);
        if (FishHuojianFlag)
        {
            Destroy(gameObject);

        }
        else
        {
            EffectPool.instance.RecycleBullet(gameObject, ENMEFFECTTYPE.HUOJIAN);
        }
    }
}
