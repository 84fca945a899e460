/*
 * Applies weapon damage on contact. Callers set caster, m_equipInfo and the ifIce and ifBomb flags
 * from outside. OnTriggerEnter filters targets the same way as the pulsing trigger, then
 * CalculateDamage builds a DamageInfo from the equipment's Attack and the caster's attributes.
 * CheckNeedCrit chooses both the attack formula and whether a crit is possible.
 */
using UnityEngine;

public class DamageTrigger : MonoBehaviour
{

    public GameObject caster;
    public bool isPlayer = false;
    public XX_cont.EquipInfo m_equipInfo;
    public bool ifIce = false;
    public bool ifBomb = false;

    void Start()
    {
    }

    //若有碰撞
    void OnTriggerEnter(Collider _aother)
    {
        // The target is the parent of the DC-layer collider; allies in ranked battles are skipped,
        // but there is no second excluded object here.
        if (_aother.gameObject.layer == LayerMask.NameToLayer("DC") && caster.transform != _aother.transform.parent)
        {
            if (caster.CompareTag("Player") || caster.CompareTag("RobotPlayer"))
            {
                if (JALTEVIO.Framework.GameKernel.Get<EVBEZA.IBattlesys>().GetTheBattleType() == BattleType.BattleType_Paiwei)
                {
                    if (caster.GetComponent<PlayerCtrl>().campId == _aother.transform.parent.gameObject.GetComponent<PlayerCtrl>().campId)
                        return;	// 竞技场关卡，阵营相同不会触发召唤物伤害
                }

                EVBEZA.DamageInfo damageInfo = CalculateDamage(caster, _aother.transform.parent.gameObject);
                JALTEVIO.Framework.GameKernel.Get<EVBEZA.ISkillsys>().OnSkillDamageCalculate(caster, _aother.transform.parent.gameObject, damageInfo);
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

        int earlierAttack;
        // When CheckNeedCrit is true, the raw Attack is used. Otherwise Attack is scaled by one
        // plus the summed bonuses: Attack 100 with ATK_SCALE 0.2, BUFF_ATK_ADD 0.1 and
        // FASHION_ATK_Scale 0 gives 130.
        if (CheckNeedCrit() == true)
            earlierAttack = (int)m_equipInfo.Attack;
        else
        {
            //装备原始伤害
            earlierAttack = (int)(((int)m_equipInfo.Attack) *
            ((float)CasterAttribute.GetAttributeValue(ROLE_ATTR_TYPE.ATK_SCALE) + //武器伤害加成
                    (float)CasterAttribute.GetAttributeValue(ROLE_ATTR_TYPE.BUFF_ATK_ADD) + //战场BUFF属性
                    (float)CasterAttribute.GetAttributeValue(ROLE_ATTR_TYPE.FASHION_ATK_Scale) + 1)); //时装伤害加成
        }

        int TargetDefence = (int)TargetAttribute.GetAttributeValue(ROLE_ATTR_TYPE.DEFENCE);

        // Kept as an int and floored at 1, with no random spread. For example, 130 against 30
        // defence gives 100, and ifBomb raises that to 110.
        int NextInjury = earlierAttack - TargetDefence > 0 ? earlierAttack - TargetDefence : 1;

        float NextCrit = (float)CasterAttribute.GetAttributeValue(ROLE_ATTR_TYPE.CRIT_RATIO) +
                                                             (float)CasterAttribute.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_CRIT_SCALE) +
                                                             (float)CasterAttribute.GetAttributeValue(ROLE_ATTR_TYPE.FASHION_CRIT_CRIT_RATIO);

        float CritScale = CasterAttribute.GetFinalCritDamageScale();

        // Knockback comes only from the equipment's IsHitBack field equalling 1.
        bool IsHit = m_equipInfo.IsHitBack == 1;

        damageInfo.isHitBack = IsHit;

        if (ifBomb == true)
        {
            NextInjury = (int)(NextInjury * 1.1f);
        }

        // Equipment for which CheckNeedCrit is false can never crit.
        if (CheckNeedCrit() == true && Random.Range(0.0f, 1.0f) < NextCrit)
        {
            damageInfo.isCrit = true;
            damageInfo.DamageHp = (int)(NextInjury * CritScale);  //暴击
        }
        else
        {
            damageInfo.isCrit = false;
            damageInfo.DamageHp = NextInjury;
        }

        // Freezing is passed on only as a flag and does not change DamageHp.
        if (ifIce == true)
        {
            damageInfo.isIce = true;
        }
        return damageInfo;
    }

    /// <summary>
    /// Both branches of CalculateDamage depend on this. IDs 4, 5 and 12 get the scaled attack and
    /// no crit chance, while every other ID uses the raw Attack and may crit.
    /// </summary>
    public bool CheckNeedCrit()
    {
        if (m_equipInfo.ID == 4 || m_equipInfo.ID == 5 || m_equipInfo.ID == 12)
            return false;

        return true;
    }
}
