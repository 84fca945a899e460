/*
 * Flies a thrown bomb along an arc from its caster to a point, explodes it, and then returns it
 * for reuse. InitBomb must be called to start the Shoot coroutine. It also sets the damage
 * trigger's caster and equipment stats, using the level of battle item 6 for either the player or
 * a robot. OnTriggerEnter ends the flight early when the bomb hits a wall or another player's
 * collider, but in ranked-type battles it ignores same-camp players. After the explosion the bomb
 * is parked far away, and later either destroyed (ice bombs) or recycled into the effect pool.
 */
using UnityEngine;
using JALTEVIO.Framework;
using System.Collections;
using EVBEZA;
using XX_cont;

public class Bomb : MonoBehaviour {
    //炸弹网格
    public Object meshObj;
    public float speed = 15f;
    //设置阵营
    private int campId;
    private bool move = true;
    private GameObject Caster;
    public Vector3 target;

    private float distanceToTarget;
    public GameObject goMesh;
    public DamageTrigger goDamage;
    public bool IceBombFlag = false;
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void InitBomb(Vector3 Target, GameObject Cas) {
        goDamage.caster = Cas;
        Caster = Cas;
        // The starting distance is kept so Shoot can scale the arc by the share of distance left.
        distanceToTarget = Vector3.Distance(this.transform.position, Target);
        target = Target;
        move = true;
        StartCoroutine(Shoot());

        BattleItemInfo itemCofg = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(6);
        uint itemLv1 = 1;
        // The caster's tag decides where the item level comes from: the local data centre for the
        // player, and the AI's own item list for robots.
        if (Cas.CompareTag("Player"))
        {
            itemLv1 = GameKernel.Get<IDatacenter>().GetBattleItemLevel(6);
        }
        else if(Cas.CompareTag("RobotPlayer"))
        {
            itemLv1 = Cas.GetComponent<AIBase>().GetAiItemLevel((uint)BATTLE_SKILL_ID.BOMB_DIAN);
        }
        goDamage.m_equipInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(itemCofg.ItemRelatedId, itemLv1);
        
        if(GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
        {
            // The camp is recorded only in this battle type, which is the only one where
            // OnTriggerEnter compares camps.
            this.campId = Cas.GetComponent<PlayerCtrl>().campId;
        }
        

    }

    void OnTriggerEnter(Collider _aother)
    {
        // A hit ends the flight on a BombWall collider, or on a DC collider whose parent is not
        // the caster.
        if (_aother.gameObject.layer == LayerMask.NameToLayer("BombWall") || (_aother.gameObject.layer == LayerMask.NameToLayer("DC") && Caster.transform != _aother.transform.parent))
        {
            if (GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
            {
                PlayerCtrl targetpc = _aother.GetComponentInParent<PlayerCtrl>();
                if (targetpc != null)
                {
                    int targetCampId = targetpc.campId;
                    if (this.campId == targetCampId)
                    {
                        return;
                    }
                }
            }

            move = false;
        }
    }

    IEnumerator Shoot() {
        while(move)
        {
            Vector3 targetPos = target;
            this.transform.LookAt(targetPos);
            // The upward pitch shrinks with the share of distance left. For example, halfway gives
            // 0.5 × 45 = 22.5 degrees, and near the target it is about 0. The ±60 clamp is never
            // reached.
            float angle = Mathf.Min(1, Vector3.Distance(this.transform.position, targetPos) / distanceToTarget) * 45;
            this.transform.rotation = this.transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle,-60.0f,60.0f), 0, 0);
            float currentDist = Vector3.Distance(this.transform.position, target);
            if (currentDist < 0.5f)
            {
                move = false;
            }
            // Each step is capped at the remaining distance, so the bomb does not overshoot the
            // target.
            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
            yield return null;
        }
        goMesh.gameObject.SetActive(false);
        // The damage object's rotation is reset so it is not tilted by the bomb's flight rotation.
        goDamage.transform.rotation = Quaternion.identity;
        goDamage.gameObject.SetActive(true);
        AudioSystem.Instance.Play("Audio/Bomb", transform.position, 1.0f);
        yield return new WaitForSeconds(0.5f);
        goMesh.gameObject.SetActive(true);
        goDamage.gameObject.SetActive(false);
        // Moving the bomb far away hides it during the 3.5 s wait before it is destroyed or
        // recycled.
        this.transform.position = new Vector3(999,999,999);
        yield return new WaitForSeconds(3.5f);
        if (IceBombFlag)
        {
            Destroy(this.gameObject);
        }
        else
        {
            EffectPool.instance.RecycleBullet(this.gameObject, ENMEFFECTTYPE.BOMB);
        }
    }

}
