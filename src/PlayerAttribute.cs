/*
 * Holds one player's combat stats as a role-attribute record plus a separate buff record, and
 * derives final values such as max HP, max bullets, attack, bullet refill and crit damage from
 * base numbers and additive scale bonuses. Both SetAttributeValue_ overloads follow the same
 * steps. They read the old value through GetAttributeValue, store the new one, clamping current HP
 * and bullets to their derived maxima, and then raise OnAttributeModifyEvt. One of the
 * InitAttributeValue overloads must run first. It installs the attributes, resets buffs, fills HP
 * and creates the damage-timestamp map that RefreshDamageTimeMap and GetHelpList read. Equipment
 * and fashion configs go through the same setter, one stat at a time, so listeners see each
 * change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// DealWithFashion reaches PlayerCtrl through GetComponent, so the flag-type fashion entries only
/// take effect when that component sits on the same GameObject.
/// </summary>
public class PlayerAttribute : IAttribute
{
    /// <summary>
    /// Maps an attacker uid to the time stamp of its latest hit on this player. It stays null until
    /// initCommon runs, so RefreshDamageTimeMap, GetHelpList and ClearHelpList need an
    /// InitAttributeValue call first.
    /// </summary>
    public Dictionary<ulong, int> m_DamageUidTimeStamp;

    /// <summary>
    /// Replaced by the result of attr.Clone() on every successful InitAttributeValue call, not by
    /// the caller's instance itself. All getters and final-value formulas read from here.
    /// </summary>
    public EVBEZA.RoleAttribute m_roleAttribute = new EVBEZA.RoleAttribute();

    /// <summary>
    /// Reset to a fresh instance in initCommon, so buff values do not survive a re-initialisation.
    /// </summary>
    public EVBEZA.BuffAttribute m_buffAttribute = new EVBEZA.BuffAttribute();

    /// <summary>
    /// Set from the datacenter's role data or from the explicit argument, depending on which
    /// InitAttributeValue overload runs.
    /// </summary>
    public ulong uid;
    public uint level;
    public string Name;
    //////////////////////////////////////////////捏脸时装属性加成
    public int ChijiRebornNum;
    /// <summary>
    /// DealWithFashion sets this to 100 when a fashion config with ID 2 is applied.
    /// </summary>
    public int TowerBattleStartCoin;
    private int RebornTime;
    private float TowerGoldAddtion;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Shared tail of both InitAttributeValue overloads. It runs after m_roleAttribute has been
    /// replaced, so the HP refill uses the new attributes.
    /// </summary>
    public void initCommon()
    {
        // Drops any buff values from earlier use before HP is refilled.
        m_buffAttribute = new EVBEZA.BuffAttribute();
        // Writes CurHp directly as GetFinalMaxHp(). For example, TotalHp 100 and HpScale 0.2 with
        // every other HP term 0 gives 120. This raises no change event, and current bullets are
        // not refilled here.
        ReFillAllValue(ROLE_ATTR_TYPE.HP_CURRENT);
        // Creating a new map discards every earlier attacker time stamp.
        m_DamageUidTimeStamp = new Dictionary<ulong, int>();
    }

    public void InitAttributeValue(EVBEZA.RoleAttribute attr, uint level)
    {
        // With a null attr nothing happens: level, uid, buffs and the damage map all keep their
        // previous state.
        if (attr != null)
        {
            m_roleAttribute = attr.Clone();
            this.level = level;
            // The uid comes from the kernel's datacenter role data rather than from the caller.
            // This overload therefore always binds the attributes to that role's UID.
            this.uid = JALTEVIO.Framework.GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData().UID;
            initCommon();
        }
    }

    /// <summary>
    /// Same as the other overload, except that the uid is taken from the argument.
    /// </summary>
    public void InitAttributeValue(EVBEZA.RoleAttribute attr, ulong uid, uint level)
    {
        if (attr != null)
        {
            m_roleAttribute = attr.Clone();
            this.level = level;
            this.uid = uid;
            initCommon();
        }
    }

    /// <summary>
    /// The per-case casts are unboxing conversions, so objValue must be boxed as exactly the
    /// field's type. A boxed float passed for ATK, or a boxed int passed for a float scale, throws
    /// InvalidCastException.
    /// </summary>
    public void SetAttributeValue_(ROLE_ATTR_TYPE rat, object objValue)
    {
        // Captured before the switch so that the event can report the value as it was before this
        // write.
        object oldValue = GetAttributeValue(rat);

        switch (rat)
        {
            case ROLE_ATTR_TYPE.ATK:
                m_roleAttribute.Attack = (int)objValue;
                break;
            case ROLE_ATTR_TYPE.ATK_SCALE:
                m_roleAttribute.AttackScale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.HP_MAX:
                m_roleAttribute.TotalHp = (int)objValue;
                break;
            case ROLE_ATTR_TYPE.HP_MAX_EQUIP_ADD:
                m_roleAttribute.TotalHpEquipAdd = (int)objValue;
                break;
            case ROLE_ATTR_TYPE.HP_CURRENT:
                // Unlike the other cases, this one uses Convert.ToInt32, so any numeric type is
                // accepted. A float 12.6 becomes 13. Only the upper bound is enforced; a negative
                // value is stored as it is.
                int curHp = Convert.ToInt32(objValue);
                // The clamp uses the derived maximum, not TotalHp. With a maximum of 120 and a
                // request of 150, CurHp becomes 120.
                if (curHp > GetFinalMaxHp())
                {
                    curHp = GetFinalMaxHp();
                }
                m_roleAttribute.CurHp = curHp;
                break;
            case ROLE_ATTR_TYPE.HP_SCALE:
                m_roleAttribute.HpScale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.Bullet_MAX:
                m_roleAttribute.TotalBullet = (int)objValue;
                break;
            case ROLE_ATTR_TYPE.Bullet_CURRENT:
                m_roleAttribute.CurBullet = (int)objValue;
                // The value is stored first and then clamped against GetFinalMaxBullet(). A
                // request of 50 with a derived maximum of 37 leaves 37.
                if (m_roleAttribute.CurBullet > GetFinalMaxBullet())
                {
                    m_roleAttribute.CurBullet = GetFinalMaxBullet();
                }
                break;
            case ROLE_ATTR_TYPE.Move_Speed:
                m_roleAttribute.moveSpeed = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.Move_Speed_EQUIP_ADD:
                m_roleAttribute.moveSpeedEquiAdd = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.Move_Speed_Scale:
                m_roleAttribute.moveSpeedScale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.ATK_SPEED:
                m_roleAttribute.AttackSpeed = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.ATK_SPEED_SCALE:
                m_roleAttribute.AttackSpeedScale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.DEFENCE:
                m_roleAttribute.Defence = (int)objValue;
                break;
            case ROLE_ATTR_TYPE.CRIT_RATIO:
                m_roleAttribute.CritRatio = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.CRIT_DAMAGE:
                m_roleAttribute.CritDamage = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.RELOAD_BULLET_TIME:
                m_roleAttribute.ReloadBulletTime = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.RELOAD_BULLET_TIME_SCALE:
                m_roleAttribute.ReloadBulletTimeScale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.BULLET_AUTO_REFILL:
                m_roleAttribute.BulletAutoRefill = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.IS_PASS_WALL:
                m_roleAttribute.IsPassWall = (bool)objValue;
                break;
            case ROLE_ATTR_TYPE.IS_HIT_BACK:
                m_roleAttribute.IsHitBack = (bool)objValue;
                break;

            //Buff
            case ROLE_ATTR_TYPE.BUFF_HP_ADD:
                // Negative buff values are floored at zero in this overload, so -0.2 is stored as
                // 0.
                if ((float)objValue < 0)
                {
                    this.m_buffAttribute.hpBuffAdd = 0;
                    break;
                }
                this.m_buffAttribute.hpBuffAdd = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.BUFF_ATK_ADD:
                if ((float)objValue < 0)
                {
                    this.m_buffAttribute.atkBuffAdd = 0;
                    break;
                }
                this.m_buffAttribute.atkBuffAdd = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.BUFF_ATK_SPEED_ADD:
                if ((float)objValue < 0)
                {
                    this.m_buffAttribute.atkSpeedBuffAdd = 0;
                    break;
                }
                this.m_buffAttribute.atkSpeedBuffAdd = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.BUFF_MOVE_SPEED_ADD:
                if ((float)objValue < 0)
                {
                    this.m_buffAttribute.moveSpeedBuffAdd = 0;
                    break;
                }
                this.m_buffAttribute.moveSpeedBuffAdd = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.BUFF_BULLET_RELOAD_TIME_ADD:
                if ((float)objValue < 0)
                {
                    this.m_buffAttribute.bulletReloadTimeBuffAdd = 0;
                    break;
                }
                this.m_buffAttribute.bulletReloadTimeBuffAdd = (float)objValue;
                break;
            //新添

            case ROLE_ATTR_TYPE.SKILL_HP_SCALE:
                // The skill, body, debuff and fashion cases below store plain values with no
                // clamping. Several of them feed the GetFinal* formulas.
                m_roleAttribute.Skill_Hp_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.SKILL_ATK_SCALE:
                m_roleAttribute.Skill_Atk_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.SKILL_MOVESPEED_SCALE:
                m_roleAttribute.Skill_MoveSpeed_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.SKILL_CRIT_SCALE:
                m_roleAttribute.Skill_Crit_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.SKILL_BULLETMAN_SCALE:
                m_roleAttribute.Skill_BulletMax_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.SKILL_ATKSPEED_SCALE:
                m_roleAttribute.Skill_AtkSpeed_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.BODY_HP_SCALE:
                m_roleAttribute.Body_Hp_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.BODY_ATK_SCALE:
                m_roleAttribute.Body_Atk_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.DEBUFF_MOVESPEED_SCALE:
                m_roleAttribute.Debuff_Movespeed_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.DEBUFF_STUN:
                m_roleAttribute.Debuff_Is_Stun = (bool)objValue;
                break;
            case ROLE_ATTR_TYPE.SKILL_DAMAGE_REDUCTION:
                m_roleAttribute.Skill_Damange_Reduce = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.SKILL_BULLET_AUTO_REFILL:
                m_roleAttribute.Skill_Bullet_AutoRefill = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.SKILL_CRIT_DAMAGE_SCALE:
                m_roleAttribute.Skill_Crit_Damage_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.FASHION_HP_SCALE:
                m_roleAttribute.Fashion_Hp_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.FASHION_ATK_Scale:
                m_roleAttribute.Fashion_Atk_Scale = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.FASHION_CRIT_CRIT_RATIO:
                m_roleAttribute.Fashion_Crit_Ratio = (float)objValue;
                break;
            case ROLE_ATTR_TYPE.FASHION_Move_Speed_Scale:
                m_roleAttribute.Fashion_MoveSpeed_Scale = (float)objValue;
                break;
        }

        // The event fires for every call, even when rat matches no case. It receives objValue as
        // passed, so for HP_CURRENT listeners see the requested value, not the clamped one.
        if (OnAttributeModifyEvt != null)
        {
            OnAttributeModifyEvt(gameObject, rat, objValue, oldValue);
        }
    }

    /// <summary>
    /// String-input variant of the setter with the same cases. int.Parse throws on non-numeric text
    /// or on values outside int range, float.Parse uses the current culture's number format, and
    /// bool.Parse accepts only "true" or "false" in any letter case.
    /// </summary>
    public void SetAttributeValue_(ROLE_ATTR_TYPE rat, string objValue)
    {
        object oldValue = GetAttributeValue(rat);
        switch (rat)
        {
            case ROLE_ATTR_TYPE.ATK:
                m_roleAttribute.Attack = (int.Parse(objValue));
                break;
            case ROLE_ATTR_TYPE.ATK_SCALE:
                m_roleAttribute.AttackScale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.HP_MAX:
                m_roleAttribute.TotalHp = (int.Parse(objValue));
                break;
            case ROLE_ATTR_TYPE.HP_MAX_EQUIP_ADD:
                m_roleAttribute.TotalHpEquipAdd = (int.Parse(objValue));
                break;
            case ROLE_ATTR_TYPE.HP_CURRENT:
                // The parsed value is written first and then clamped to GetFinalMaxHp(), in the
                // same way as the bullet case.
                m_roleAttribute.CurHp = (int.Parse(objValue));
                if (m_roleAttribute.CurHp > GetFinalMaxHp())
                {
                    m_roleAttribute.CurHp = GetFinalMaxHp();
                }
                break;
            case ROLE_ATTR_TYPE.HP_SCALE:
                m_roleAttribute.HpScale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.Bullet_MAX:
                m_roleAttribute.TotalBullet = int.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.Bullet_CURRENT:
                m_roleAttribute.CurBullet = (int.Parse(objValue));
                if (m_roleAttribute.CurBullet > GetFinalMaxBullet())
                {
                    m_roleAttribute.CurBullet = GetFinalMaxBullet();
                }
                break;
            case ROLE_ATTR_TYPE.Move_Speed:
                m_roleAttribute.moveSpeed = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.Move_Speed_EQUIP_ADD:
                m_roleAttribute.moveSpeedEquiAdd = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.Move_Speed_Scale:
                m_roleAttribute.moveSpeedScale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.ATK_SPEED:
                m_roleAttribute.AttackSpeed = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.ATK_SPEED_SCALE:
                m_roleAttribute.AttackSpeedScale = (float.Parse(objValue));
                break;
            case ROLE_ATTR_TYPE.DEFENCE:
                m_roleAttribute.Defence = (int.Parse(objValue));
                break;
            case ROLE_ATTR_TYPE.CRIT_RATIO:
                m_roleAttribute.CritRatio = (float.Parse(objValue));
                break;
            case ROLE_ATTR_TYPE.CRIT_DAMAGE:
                m_roleAttribute.CritDamage = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.RELOAD_BULLET_TIME:
                m_roleAttribute.ReloadBulletTime = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.RELOAD_BULLET_TIME_SCALE:
                m_roleAttribute.ReloadBulletTimeScale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.BULLET_AUTO_REFILL:
                m_roleAttribute.BulletAutoRefill = (float.Parse(objValue));
                break;
            case ROLE_ATTR_TYPE.IS_PASS_WALL:
                m_roleAttribute.IsPassWall = bool.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.IS_HIT_BACK:
                m_roleAttribute.IsHitBack = bool.Parse(objValue);
                break;

            //Buff
            case ROLE_ATTR_TYPE.BUFF_HP_ADD:
                // The buff cases here store the parsed value without the zero floor that the
                // object overload applies, so "-0.2" is kept as -0.2.
                this.m_buffAttribute.hpBuffAdd = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.BUFF_ATK_ADD:
                this.m_buffAttribute.atkBuffAdd = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.BUFF_ATK_SPEED_ADD:
                this.m_buffAttribute.atkSpeedBuffAdd = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.BUFF_MOVE_SPEED_ADD:
                this.m_buffAttribute.moveSpeedBuffAdd = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.BUFF_BULLET_RELOAD_TIME_ADD:
                this.m_buffAttribute.bulletReloadTimeBuffAdd = float.Parse(objValue);
                break;

            //新加
            case ROLE_ATTR_TYPE.SKILL_HP_SCALE:
                m_roleAttribute.Skill_Hp_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.SKILL_ATK_SCALE:
                m_roleAttribute.Skill_Atk_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.SKILL_MOVESPEED_SCALE:
                m_roleAttribute.Skill_MoveSpeed_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.SKILL_CRIT_SCALE:
                m_roleAttribute.Skill_Crit_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.SKILL_BULLETMAN_SCALE:
                m_roleAttribute.Skill_BulletMax_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.SKILL_ATKSPEED_SCALE:
                m_roleAttribute.Skill_AtkSpeed_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.BODY_HP_SCALE:
                m_roleAttribute.Body_Hp_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.BODY_ATK_SCALE:
                m_roleAttribute.Body_Atk_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.DEBUFF_MOVESPEED_SCALE:
                m_roleAttribute.Debuff_Movespeed_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.DEBUFF_STUN:
                m_roleAttribute.Debuff_Is_Stun = bool.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.SKILL_DAMAGE_REDUCTION:
                m_roleAttribute.Skill_Damange_Reduce = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.SKILL_BULLET_AUTO_REFILL:
                m_roleAttribute.Skill_Bullet_AutoRefill = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.SKILL_CRIT_DAMAGE_SCALE:
                m_roleAttribute.Skill_Crit_Damage_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.FASHION_HP_SCALE:
                m_roleAttribute.Fashion_Hp_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.FASHION_ATK_Scale:
                m_roleAttribute.Fashion_Atk_Scale = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.FASHION_CRIT_CRIT_RATIO:
                m_roleAttribute.Fashion_Crit_Ratio = float.Parse(objValue);
                break;
            case ROLE_ATTR_TYPE.FASHION_Move_Speed_Scale:
                m_roleAttribute.Fashion_MoveSpeed_Scale = float.Parse(objValue);
                break;
        }
        if (OnAttributeModifyEvt != null)
        {
            // Here the new value handed to listeners is the original string, while oldValue is the
            // boxed typed value from GetAttributeValue.
            OnAttributeModifyEvt(gameObject, rat, objValue, oldValue);
        }
    }

    public void OnValueChange()
    {

    }

    public int GetFinalMaxHp()
    {
        // TotalHp is multiplied by one plus the sum of the other terms, and the cast truncates
        // toward zero. For example, TotalHp 100 and HpScale 0.25 with the rest 0 gives 100 * 1.25
        // = 125. HpScale 0.333 gives 133.3, which becomes 133.
        int total = (int)((m_roleAttribute.TotalHp) * (m_roleAttribute.HpScale + 
            m_roleAttribute.TotalHpEquipAdd + m_roleAttribute.Skill_Hp_Scale + 
            m_roleAttribute.Body_Hp_Scale + m_roleAttribute.Fashion_Hp_Scale + 1.0f));
        return total;
    }


    public int GetFinalMaxBullet()
    {
        // Floors TotalBullet times one plus the skill scale. For example, 30 * 1.25 = 37.5, which
        // becomes 37. The HP_CURRENT-style clamps and the refill code both use this value.
        int total = (int)Mathf.Floor((m_roleAttribute.TotalBullet) *(m_roleAttribute.Skill_BulletMax_Scale+1.0f));
        return total;
    }

    public int GetFinalAtk()
    {
        // Base attack is multiplied by one plus the four additive scales. For example, Attack 100
        // with AttackScale 0.1 and Body_Atk_Scale 0.05 gives 100 * 1.15 = 115.
        int atk = (int)((m_roleAttribute.Attack) * (m_roleAttribute.Body_Atk_Scale + m_roleAttribute.Skill_Atk_Scale +
            m_roleAttribute.AttackScale + m_roleAttribute.Fashion_Atk_Scale+ 1.0f));
            return atk;
    }

    public int GetFinalBulletRefill()
    {
        // The two refill values are summed before truncation. For example, 1.5 + 0.8 = 2.3 gives
        // 2.
        return (int)(m_roleAttribute.BulletAutoRefill + m_roleAttribute.Skill_Bullet_AutoRefill);
    }

    public float GetFinalCritDamageScale()
    {
        // A plain sum with no extra one added. CritDamage 1.5 plus a skill bonus of 0.2 returns
        // 1.7.
        return m_roleAttribute.CritDamage + m_roleAttribute.Skill_Crit_Damage_Scale;
    }
    /// <summary>
    /// Sets current HP or bullets straight to their derived maximum. Writing the field directly
    /// skips SetAttributeValue_, so no change event fires. Any other rat is ignored.
    /// </summary>
    public void ReFillAllValue(ROLE_ATTR_TYPE rat)
    {
        switch (rat)
        {
            case ROLE_ATTR_TYPE.HP_CURRENT:
                {
                    //全部回满
                    m_roleAttribute.CurHp = GetFinalMaxHp();
                    break;
                }
            case ROLE_ATTR_TYPE.Bullet_CURRENT:
                {
                    //全部回满
                    m_roleAttribute.CurBullet = GetFinalMaxBullet();
                    break;
                }

            default:
                break;
        }
    }

    #region 获取单属性

    /// <summary>
    /// Returns the field boxed as its own type (int, float or bool), or null for a rat with no
    /// case. The setters use this to capture the old value they pass to the event.
    /// </summary>
    public object GetAttributeValue(ROLE_ATTR_TYPE rat)
    {
        object ret = null;
        switch (rat)
        {
            case ROLE_ATTR_TYPE.ATK:
                ret = m_roleAttribute.Attack;
                break;
            case ROLE_ATTR_TYPE.ATK_SCALE:
                ret = m_roleAttribute.AttackScale;
                break;
            case ROLE_ATTR_TYPE.HP_MAX:
                ret = m_roleAttribute.TotalHp;
                break;
            case ROLE_ATTR_TYPE.HP_MAX_EQUIP_ADD:
                ret = m_roleAttribute.TotalHpEquipAdd;
                break;
            case ROLE_ATTR_TYPE.HP_CURRENT:
                ret = m_roleAttribute.CurHp;
                break;
            case ROLE_ATTR_TYPE.HP_SCALE:
                ret = m_roleAttribute.HpScale;
                break;
            case ROLE_ATTR_TYPE.Bullet_MAX:
                ret = m_roleAttribute.TotalBullet;
                break;
            case ROLE_ATTR_TYPE.Bullet_CURRENT:
                ret = m_roleAttribute.CurBullet;
                break;
            case ROLE_ATTR_TYPE.Move_Speed:
                ret = m_roleAttribute.moveSpeed;
                break;
            case ROLE_ATTR_TYPE.Move_Speed_EQUIP_ADD:
                ret = m_roleAttribute.moveSpeedEquiAdd;
                break;
            case ROLE_ATTR_TYPE.Move_Speed_Scale:
                ret = m_roleAttribute.moveSpeedScale;
                break;
            case ROLE_ATTR_TYPE.ATK_SPEED:
                ret = m_roleAttribute.AttackSpeed;
                break;
            case ROLE_ATTR_TYPE.ATK_SPEED_SCALE:
                ret = m_roleAttribute.AttackSpeedScale;
                break;
            case ROLE_ATTR_TYPE.DEFENCE:
                ret = m_roleAttribute.Defence;
                break;
            case ROLE_ATTR_TYPE.CRIT_RATIO:
                ret = m_roleAttribute.CritRatio;
                break;
            case ROLE_ATTR_TYPE.CRIT_DAMAGE:
                ret = m_roleAttribute.CritDamage;
                break;
            case ROLE_ATTR_TYPE.RELOAD_BULLET_TIME:
                ret = m_roleAttribute.ReloadBulletTime;
                break;
            case ROLE_ATTR_TYPE.RELOAD_BULLET_TIME_SCALE:
                ret = m_roleAttribute.ReloadBulletTimeScale;
                break;
            case ROLE_ATTR_TYPE.BULLET_AUTO_REFILL:
                ret = m_roleAttribute.BulletAutoRefill;
                break;
            case ROLE_ATTR_TYPE.IS_PASS_WALL:
                ret = m_roleAttribute.IsPassWall;
                break;
            case ROLE_ATTR_TYPE.IS_HIT_BACK:
                ret = m_roleAttribute.IsHitBack;
                break;

            //Buff
            case ROLE_ATTR_TYPE.BUFF_HP_ADD:
                ret = this.m_buffAttribute.hpBuffAdd;
                break;
            case ROLE_ATTR_TYPE.BUFF_ATK_ADD:
                ret = this.m_buffAttribute.atkBuffAdd;
                break;
            case ROLE_ATTR_TYPE.BUFF_ATK_SPEED_ADD:
                ret = this.m_buffAttribute.atkSpeedBuffAdd;
                break;
            case ROLE_ATTR_TYPE.BUFF_MOVE_SPEED_ADD:
                ret = this.m_buffAttribute.moveSpeedBuffAdd;
                break;
            case ROLE_ATTR_TYPE.BUFF_BULLET_RELOAD_TIME_ADD:
                ret = this.m_buffAttribute.bulletReloadTimeBuffAdd;
                break;

            //新加
            case ROLE_ATTR_TYPE.SKILL_HP_SCALE:
                ret = m_roleAttribute.Skill_Hp_Scale;
                break;
            case ROLE_ATTR_TYPE.SKILL_ATK_SCALE:
                ret = m_roleAttribute.Skill_Atk_Scale;
                break;
            case ROLE_ATTR_TYPE.SKILL_MOVESPEED_SCALE:
                ret = m_roleAttribute.Skill_MoveSpeed_Scale;
                break;
            case ROLE_ATTR_TYPE.SKILL_CRIT_SCALE:
                ret = m_roleAttribute.Skill_Crit_Scale;
                break;
            case ROLE_ATTR_TYPE.SKILL_BULLETMAN_SCALE:
                ret = m_roleAttribute.Skill_BulletMax_Scale;
                break;
            case ROLE_ATTR_TYPE.SKILL_ATKSPEED_SCALE:
                ret = m_roleAttribute.Skill_AtkSpeed_Scale;
                break;
            case ROLE_ATTR_TYPE.BODY_HP_SCALE:
                ret = m_roleAttribute.Body_Hp_Scale;
                break;
            case ROLE_ATTR_TYPE.BODY_ATK_SCALE:
                ret = m_roleAttribute.Body_Atk_Scale;
                break;
            case ROLE_ATTR_TYPE.DEBUFF_MOVESPEED_SCALE:
                ret = m_roleAttribute.Debuff_Movespeed_Scale;
                break;
            case ROLE_ATTR_TYPE.DEBUFF_STUN:
                ret = m_roleAttribute.Debuff_Is_Stun;
                break;
            case ROLE_ATTR_TYPE.SKILL_DAMAGE_REDUCTION:
                ret = m_roleAttribute.Skill_Damange_Reduce;
                break;
            case ROLE_ATTR_TYPE.SKILL_BULLET_AUTO_REFILL:
                ret = m_roleAttribute.Skill_Bullet_AutoRefill;
                break;
            case ROLE_ATTR_TYPE.SKILL_CRIT_DAMAGE_SCALE:
                ret = m_roleAttribute.Skill_Crit_Damage_Scale;
                break;
            case ROLE_ATTR_TYPE.FASHION_HP_SCALE:
                ret = m_roleAttribute.Fashion_Hp_Scale;
                break;
            case ROLE_ATTR_TYPE.FASHION_ATK_Scale:
                ret = m_roleAttribute.Fashion_Atk_Scale;
                break;
            case ROLE_ATTR_TYPE.FASHION_CRIT_CRIT_RATIO:
                ret = m_roleAttribute.Fashion_Crit_Ratio;
                break;
            case ROLE_ATTR_TYPE.FASHION_Move_Speed_Scale:
                ret = m_roleAttribute.Fashion_MoveSpeed_Scale;
                break;
            default:
                ret = null;
                break;
        }
        return ret;
    }
    #endregion

    //获取扣血 改变血量 死亡判断
    public bool DoSubHp(int damage)
    {
        // The check uses <=, so damage equal to the remaining HP counts as lethal. For example,
        // CurHp 30 and damage 30 sets HP to 0 and returns true.
        if (m_roleAttribute.CurHp <= damage)
        {
            // The literal 0 is boxed as an int and goes through the Convert.ToInt32 path of the
            // object setter, so the change event fires.
            SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, 0);
            return true;
        }
        else
        {
            // For example, CurHp 80 and damage 30 stores 50 and returns false. A negative damage
            // raises HP, and the setter then caps it at GetFinalMaxHp().
            SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, m_roleAttribute.CurHp - damage);
            return false;
        }
    }

    /// <summary>
    /// Each equipment stat is written through the object setter, so each one raises its own change
    /// event. A null config changes nothing.
    /// </summary>
    public void UpdateNewEquip(XX_cont.EquipInfo m_equipcfgInfo)
    {
        if (m_equipcfgInfo == null)
        {
            return;
        }
        // The speed, rate, reload and refill values are passed uncast. The setter unboxes them as
        // float, so they must arrive as floats.
        SetAttributeValue_(ROLE_ATTR_TYPE.Move_Speed_EQUIP_ADD, m_equipcfgInfo.MoveSpeed);
        // Hp, Attack and BulletNum are cast to int because their setter cases unbox int.
        SetAttributeValue_(ROLE_ATTR_TYPE.HP_MAX_EQUIP_ADD, ((int)(m_equipcfgInfo.Hp)));
        SetAttributeValue_(ROLE_ATTR_TYPE.ATK, ((int)(m_equipcfgInfo.Attack)));
        SetAttributeValue_(ROLE_ATTR_TYPE.ATK_SPEED, (m_equipcfgInfo.AttackRate));
        SetAttributeValue_(ROLE_ATTR_TYPE.Bullet_MAX, ((int)(m_equipcfgInfo.BulletNum)));
        // This must follow the Bullet_MAX write, so that the refill uses the new capacity
        // multiplied by the skill scale.
        SetAttributeValue_(ROLE_ATTR_TYPE.Bullet_CURRENT, GetFinalMaxBullet());
        SetAttributeValue_(ROLE_ATTR_TYPE.RELOAD_BULLET_TIME, (m_equipcfgInfo.ReloadTime));
        SetAttributeValue_(ROLE_ATTR_TYPE.BULLET_AUTO_REFILL, (m_equipcfgInfo.BulletAutoRefill));
        // Integer config flags become bools by comparing them with 1, since those setter cases
        // unbox bool.
        SetAttributeValue_(ROLE_ATTR_TYPE.IS_HIT_BACK, m_equipcfgInfo.IsHitBack == 1);
        SetAttributeValue_(ROLE_ATTR_TYPE.IS_PASS_WALL, m_equipcfgInfo.IsPassWall == 1);
    }
    
    #region 被攻击者
    /// <summary>
    /// Keeps only the latest time per attacker. A second hit from the same uid overwrites the
    /// earlier stamp.
    /// </summary>
    public void RefreshDamageTimeMap(ulong uid, int time)
    {
        if (m_DamageUidTimeStamp.ContainsKey(uid))
        {
            m_DamageUidTimeStamp[uid] = time;
        }
        else
        {
            m_DamageUidTimeStamp.Add(uid,time);
        }
    }

    /// <summary>
    /// Collects attackers whose latest hit is less than 5 time-stamp units older than now.
    /// </summary>
    public List<int> GetHelpList()
    {
        List<int> list = new List<int>();
        int curTime = StringUtility.GetTimeStampint();
        foreach (var item in m_DamageUidTimeStamp)
        {
            // The check is a strict <. With curTime 105, a stamp of 101 (difference 4) is included
            // and a stamp of 100 (difference 5) is not.
            if (curTime - item.Value < 5)
            {
                // The unchecked cast from ulong to int keeps only the low 32 bits of each uid.
                list.Add((int)item.Key);
            }         
        }
        return list;
    }
    public void ClearHelpList()
    {
        // Empties the map but keeps the instance, so later RefreshDamageTimeMap calls still work.
        m_DamageUidTimeStamp.Clear();
    }
    #endregion
    #region 捏脸时装
    public void DealWithFashion(List<int> fashionList)
    {
        // Each id is resolved through the kernel's resource data. The switch then uses the
        // config's own ID field, not the list entry.
        for (int i = 0; i < fashionList.Count; i++)
        {
            XX_cont.FashionConfig item = JALTEVIO.Framework.GameKernel.Get<EVBEZA.IResBindata>().GetFashionConfigById(fashionList[i]);
            switch (item.ID)
            {
                case 1:
                    // IDs 1 and 2 assign fixed values rather than adding to them, so repeating
                    // these entries has no extra effect.
                    ChijiRebornNum = 1;
                    break;
                case 2:
                    TowerBattleStartCoin = 100;
                    break;
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 10:
                case 11:
                    // attrValue is divided by 100 before it is applied, so 15 becomes 0.15.
                    // Because DoAddFashionAttr adds onto the stored attack and HP fashion scales,
                    // calling DealWithFashion twice with the same list doubles those bonuses.
                    DoAddFashionAttr((ROLE_ATTR_TYPE)item.attrType, (float)(item.attrValue / 100.0f));
                    break;
                case 8:
                    // This entry only sets the flag when a PlayerCtrl is on the same GameObject;
                    // otherwise it is skipped silently.
                    if (this.GetComponent<PlayerCtrl>() != null)
                    {
                        this.GetComponent<PlayerCtrl>().fishHuojianFlag = true;
                    }
                    break;
                case 9:
                    if (this.GetComponent<PlayerCtrl>() != null)
                    {
                        this.GetComponent<PlayerCtrl>().iceBombFlag = true;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// For atk and hp, the value is added to the current field value and SetAttributeValue_ stores
    /// the sum. The call is still what raises the change event.
    /// </summary>
    public void DoAddFashionAttr(ROLE_ATTR_TYPE type, float value)
    {
        // Any other type, such as the fashion crit or move-speed scale, is passed through
        // unchanged and replaces the stored value. For attack, a stored 0.1 plus 0.05 gives 0.15.
        switch (type)
        {
            case ROLE_ATTR_TYPE.FASHION_ATK_Scale:
                value += m_roleAttribute.Fashion_Atk_Scale;
                break;
            case ROLE_ATTR_TYPE.FASHION_HP_SCALE:
                value += m_roleAttribute.Fashion_Hp_Scale;
                break;
            default:
                break;
        }
        SetAttributeValue_(type, value);
    }
    #endregion
}
