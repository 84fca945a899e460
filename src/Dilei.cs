/*
 * Runs a pooled trap left by a caster: Initbullet sets its damage data, level and visibility,
 * OnTriggerEnter starts the Shoot coroutine, and Shoot plays the detonation and hands the object
 * back to EffectPool. Initbullet must run first, because Caster and campId are read when something
 * triggers it. isShine links the trigger and Shoot, so each setup detonates at most once.
 */
using UnityEngine;
using System.Collections;
using JALTEVIO.Framework;
using EVBEZA;
public class Dilei : MonoBehaviour {

    GameObject Caster;
    public DamageTrigger goDamage;

    int campId;
    public GameObject goMesh;

    float speed;
    float RemainTime;

    float ChixuTime;

    bool isShine;

    public Animator m_animator;


    public void Initbullet(Vector3 Position, GameObject Cas)
    {
        goDamage.caster = Cas;
        Caster = Cas;

        XX_cont.BattleItemInfo icon = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetBattleItemCfgInfo((uint)SkillBtnTpe.DileiSkillBtn);
        uint itemLevel = 1;
        if (Cas.CompareTag("Player"))
        {
            itemLevel = JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetBattleItemLevel((uint)SkillBtnTpe.DileiSkillBtn);
        }
        else if (Cas.CompareTag("RobotPlayer"))
        {
            itemLevel = Cas.GetComponent<AIBase>().GetAiItemLevel((uint)SkillBtnTpe.DileiSkillBtn);
        }
        goDamage.m_equipInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(icon.ItemRelatedId, itemLevel);
        m_animator.Play("Dilei_Idle");
        // Shoot is started by name, so stopping it by name cancels a detonation still running when
        // this pooled object is set up again.
        StopCoroutine("Shoot");
        isShine = false;


        // Traps from casters not tagged Player stay hidden; in BattleType_Paiwei the camp check
        // below decides instead.
        if (!Cas.CompareTag("Player"))
        {
            goMesh.SetActive(false);
        }

        if (GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
        {
            campId = Caster.GetComponent<PlayerCtrl>().campId;
            if (campId == GameKernel.Get<IBattlesys>().GetCampId())
            {
                goMesh.SetActive(true);
            }
            else
            {
                goMesh.SetActive(false);
            }
        }
    }



    void OnTriggerEnter(Collider _aother)
    {
        if (isShine)
        {
            return;
        }
        // Colliders parented directly under the caster are skipped, so it cannot set off its own
        // trap; a collider with no PlayerCtrl above it skips the camp check and still triggers.
        if (_aother.gameObject.layer == LayerMask.NameToLayer("DC")
            && (Caster.transform != _aother.transform.parent))
        {
            if (GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
            {
                PlayerCtrl aotherPc = _aother.GetComponentInParent<PlayerCtrl>();
                if (aotherPc != null)
                {
                    int aotherCampId = aotherPc.campId;
                    if (campId == aotherCampId)
                    {
                        return;
                    }
                }
            }
            StartCoroutine("Shoot");
        }
    }
    IEnumerator Recyclebullet()
    {
        yield return new WaitForSeconds(3.4f);
        EffectPool.instance.RecycleBullet(gameObject, ENMEFFECTTYPE.DILEI);

    }

    IEnumerator Shoot()
    {
        isShine = true;

        goMesh.SetActive(true);

        m_animator.Play("Dilei_Attack");


        // Timeline: 1 s warning, 1 s with the damage trigger on, 3.5 s parked, then recycled, 5.5
        // s in all.
        yield return new WaitForSeconds(1.0f);


        goMesh.gameObject.SetActive(false);
        goDamage.gameObject.SetActive(true);

        AudioSystem.Instance.Play("Audio/Bomb", transform.position, 1f);
        yield return new WaitForSeconds(1.0f);

        // Moving it far away keeps the coroutine running while nothing can touch it, and the mesh
        // is switched back on so the pooled copy is visible when reused.
        transform.position = new Vector3(999, 999, 999);
        goMesh.gameObject.SetActive(true);
        goDamage.gameObject.SetActive(false);
        yield return new WaitForSeconds(3.5f);

        EffectPool.instance.RecycleBullet(gameObject, ENMEFFECTTYPE.DILEI);


    }



}
