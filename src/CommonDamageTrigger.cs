/*
 * Deals a fixed amount of damage in repeating pulses. InitCommonDamageTrigger stores the caster,
 * cooldown and damage, then Update switches the BoxCollider off for AttackCd seconds and on for
 * 0.2 s, unless AlwaysOn keeps it enabled. While the collider is on, OnTriggerEnter filters what
 * it touched and CalculateDamage turns AttackDamage into a DamageInfo that the skill system
 * applies.
 */
using UnityEngine;

public class CommonDamageTrigger : MonoBehaviour {
     
     public GameObject caster;
     /// <summary>
     /// A second object the trigger never damages, besides caster; null turns this exclusion off.
     /// </summary>
     public GameObject caster2;

     public float AttackCd;
     /// <summary>
     /// Seconds left before the collider switches on again; CurTriggerOntime counts down the 0.2 s
     /// window it then stays on.
     /// </summary>
     float CurAttacktime = 0;

     float CurTriggerOntime = 0;

     public float AttackDamage;
     bool TriggerOn = false;
     BoxCollider trigger;

     bool AlwaysOn = false;
     /// <summary>
     /// When true, CalculateDamage never marks a hit as critical.
     /// </summary>
     public bool Longjuan = false;


     /// <summary>
     /// Must run before the first Update, because trigger is only fetched here. TriggerOn starts
     /// true with CurTriggerOntime at 0, so unless AlwaysOn is set, the first Update switches the
     /// collider off and starts the cooldown.
     /// </summary>
     public void InitCommonDamageTrigger(GameObject kcaster,float kCurAttacktime, float kAttackDamage,GameObject kcaster2=null, bool ifAlwaysOn = false)
     {
         caster = kcaster;
         AttackCd = kCurAttacktime;
         AttackDamage = kAttackDamage;
         TriggerOn = true;
         trigger = GetComponent<BoxCollider>();
         AlwaysOn = ifAlwaysOn;

         caster2 = kcaster2;

         if (AlwaysOn)
         {
             trigger.enabled = true;
         }
     }
     /// <summary>
     /// Alternates two timers. With AttackCd 1.5 the collider is off for 1.5 s and on for 0.2 s, so
     /// it pulses about every 1.7 s. Each phase sets the other phase's timer before flipping
     /// TriggerOn.
     /// </summary>
     void Update()
     {
         if (AlwaysOn)
             return;

         if (!TriggerOn)
         {
             CurAttacktime -= Time.deltaTime;
             if (CurAttacktime <= 0)
             {
                 trigger.enabled = true;
                 CurTriggerOntime = 0.2f;
                 TriggerOn = true;
             }
         }
         else
         {
             CurTriggerOntime -= Time.deltaTime;
             if (CurTriggerOntime <= 0)
             {
                 trigger.enabled = false;
                 CurAttacktime = AttackCd;
                 TriggerOn = false;
             }
         }
     }

    //若有碰撞
    void OnTriggerEnter(Collider _aother)
    {
        // Hittable bodies sit on the DC layer as children of the damaged object, so the parent is
        // the target; the caster's own body is skipped.
        if (_aother.gameObject.layer == LayerMask.NameToLayer("DC") && caster.transform != _aother.transform.parent)
        {
            if(caster.CompareTag("Player") || caster.CompareTag("RobotPlayer"))
            {
                // In ranked battles both objects need a PlayerCtrl, and allies sharing a campId
                // are skipped.
                if(JALTEVIO.Framework.GameKernel.Get<EVBEZA.IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
                {
                    if( caster.GetComponent<PlayerCtrl>().campId == _aother.transform.parent.gameObject.GetComponent<PlayerCtrl>().campId )
                        return;	// 竞技场关卡，阵营相同不会触发召唤物伤害
                }

                if (caster2 != null && caster2.transform == _aother.transform.parent)
                    return;
                EVBEZA.DamageInfo damageInfo = CalculateDamage(caster, _aother.transform.parent.gameObject);
                JALTEVIO.Framework.GameKernel.Get<EVBEZA.ISkillsys>().OnSkillDamageCalculate(caster,_aother.transform.parent.gameObject, damageInfo);
            }
        }
    }

    public EVBEZA.DamageInfo CalculateDamage(GameObject Caster, GameObject Target)
    {

        EVBEZA.DamageInfo damageInfo = new EVBEZA.DamageInfo();
        PlayerAttribute CasterAttribute = Caster.GetComponent<PlayerAttribute>();
        PlayerAttribute TargetAttribute = Target.GetComponent<PlayerAttribute>();

        if (CasterAttribute == null && TargetAttribute == null)
        {
            Debug.LogError("ATTR IS　NULL");
        }

        // Fixed damage minus defence, floored at 1. For example, 50 attack against 20 defence
        // gives 30, and the 0.9–1.1 roll then makes about 27 to 33; against 60 defence the result
        // is 1.
        int earlierAttack = (int)AttackDamage;

        int TargetDefence = (int)TargetAttribute.GetAttributeValue(ROLE_ATTR_TYPE.DEFENCE);

        float NextInjury = earlierAttack - TargetDefence > 0 ? earlierAttack - TargetDefence : 1;

        float NextCrit = (float)CasterAttribute.GetAttributeValue(ROLE_ATTR_TYPE.CRIT_RATIO) +
                                                             (float)CasterAttribute.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_CRIT_SCALE) +
                                                             (float)CasterAttribute.GetAttributeValue(ROLE_ATTR_TYPE.FASHION_CRIT_CRIT_RATIO);

        float CritScale = CasterAttribute.GetFinalCritDamageScale();

        NextInjury *= Random.Range(0.9f , 1.1f);

        bool IsHit = false;

         // This trigger never knocks back.
         damageInfo.isHitBack = IsHit;

        // The result is truncated to int and is first multiplied by CritScale when the roll counts
        // as critical.
        if (Random.Range(0.0f, 1.0f) < NextCrit && Longjuan == false)
        {
            damageInfo.isCrit = true;
            damageInfo.DamageHp = (int)(NextInjury * CritScale);  //暴击
        }
        else
        {
            damageInfo.isCrit = false;
            damageInfo.DamageHp = (int)NextInjury;
        }

        return damageInfo;
    }

}
