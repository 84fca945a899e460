/*
 * Keeps a per-fighter list of timed buffs, counts it down every frame, applies each buff's effect
 * when it is first added and reverses it when the buff expires or is cleared. The three AddBuff
 * overloads take hit flags, a battle item id, or a BuffInfo, and all end in the BuffInfo form.
 * Buff IDs handled by DealWithDebuff show an attached effect object and toggle flags on
 * PlayerAttribute or PlayerCtrl. Other IDs add their parameters to attributes, and RmBuff undoes
 * either path. The heal-over-time and Zhuoshao damage-over-time timers tick from Update, and each
 * add is reported to the battle system for the Player and RobotPlayer tags.
 */
using UnityEngine;
using System.Collections.Generic;
using XX_cont;
using EVBEZA;
using JALTEVIO.Framework;
using System.Linq;

public class BuffManager : MonoBehaviour
{
    /// <summary>
    /// Each effect object is created on the first matching debuff and kept as a child. Ending the
    /// debuff hides it by zero scale (wudiEffect by SetActive(false)) instead of destroying it, and
    /// the next application shows it again.
    /// </summary>
    GameObject StunEffect;
    GameObject IceEffect;
    GameObject BurnEffect;
    GameObject ConfuseEffect;
    GameObject BlindEffect;
    GameObject wudiEffect;
    //Buff列表
    List<BuffItemInfo> m_BuffList = new List<BuffItemInfo>();
    //护盾时间
    public float wudiTime;
    PlayerAttribute m_attr;
    TipsOfDamage m_tipUI;
    private PlayerCtrl m_pc;
    /// <summary>
    /// Set in Start from the Player tag only, so RobotPlayer fighters get no heal tips, confusion
    /// flag or blind overlay.
    /// </summary>
    bool isPlayer;
    /// <summary>
    /// m_attr may already be filled by an AddBuff call made earlier, hence the null check.
    /// TipsOfDamage is added when absent, so the heal and damage tips below have a target.
    /// </summary>
    void Start()
    {
        if (null == m_attr)
        {
            m_attr = GetComponent<PlayerAttribute>();
        }
        m_pc = GetComponent<PlayerCtrl>();
        isPlayer = gameObject.CompareTag("Player");
        m_tipUI = GetComponent<TipsOfDamage>();
        if (null == m_tipUI)
        {
            m_tipUI = gameObject.AddComponent<TipsOfDamage>();
        }
    }
    void Update()
    {
        // Removing a buff shifts later entries left, so i is stepped back to revisit the slot that
        // the next item moved into; no entry is skipped.
        for (int i = 0; i < m_BuffList.Count; i++)
        {
            m_BuffList[i].remainTime -= Time.deltaTime;
            // Copies the ID 10 buff's remaining time into the public wudiTime each frame. After
            // that buff expires, wudiTime keeps its last value, which is at or below zero.
            if (m_BuffList[i].buffCfgInfo.ID == 10)
            {
                wudiTime = m_BuffList[i].remainTime;
            }
            if (m_BuffList[i].remainTime <= 0)
            {
                RmBuff(m_BuffList[i]);
                i--;
                continue;
            }
        }
        // Both timers run after expiry handling, so a burn buff that ended this frame, which
        // clears Ifzhuoshao, does not tick again.
        CheckHuixueqiu();
        CheckZhuoshao();
    }
    /// <summary>
    /// Each set flag adds its debuff at level 1, so one hit can apply several debuffs; the order
    /// only decides the order of AddBuff calls and server reports.
    /// </summary>
    public void AddBuff(DamageInfo damage)
    {
        if (damage.isBlind)
        {
            BuffInfo buff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(7, 1);
            AddBuff(buff);
        }
        if (damage.isBurn)
        {
            BuffInfo buff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(6, 1);
            AddBuff(buff);
        }
        if (damage.isIce)
        {
            BuffInfo buff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(5, 1);
            AddBuff(buff);
        }
        if (damage.isConfuse)
        {
            BuffInfo buff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(9, 1);
            AddBuff(buff);
        }
        if (damage.isStun)
        {
            BuffInfo buff = GameKernel.Get<IResBindata>().GetBuffCfgInfo(8, 1);
            AddBuff(buff);
        }
    }
    /// <summary>
    /// Acts only for the Player tag. It uses the level the role owns of this battle item and falls
    /// back to level 1 when the item is not in the owned list. Without a PlayerAttribute it returns
    /// silently.
    /// </summary>
    public void AddBuff(int ItemId)
    {
        if (gameObject.CompareTag("Player"))
        {
            if (null == m_attr)
            {
                m_attr = GetComponent<PlayerAttribute>();
                if (null == m_attr)
                {
                    return;
                }
            }
            uint level;
           
            BattleItemInfo battleitem = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo((uint)ItemId);
            BuffInfo buffInfo;
            if (GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList.TryGetValue((uint)ItemId, out level))
            {
                buffInfo = GameKernel.Get<IResBindata>().GetBuffCfgInfo(battleitem.ItemRelatedId, level);

            }
            else
            {
                buffInfo = GameKernel.Get<IResBindata>().GetBuffCfgInfo(battleitem.ItemRelatedId, 1);
            }
            AddBuff(buffInfo);
        }
    }

    /// <summary>
    /// ID 4 is an instant heal that never enters the list. Any other ID either refreshes an
    /// existing entry's timer or creates a new entry and applies its effect once. In both cases the
    /// add is then reported with the current HP.
    /// </summary>
    public void AddBuff(BuffInfo m_buffInfo)
    {
        if (null == m_attr)
        {
            m_attr = GetComponent<PlayerAttribute>();
            if (null == m_attr)
            {
                return;
            }
        }

        switch (m_buffInfo.ID)
        {
            case 4:// hp =(b1*attr.maxhp+attr.hp)
                {
                    // Example: final max HP 1000 and BuffParam1 0.2 give num 200, so 500 current
                    // HP becomes 700; nothing here caps the result at max HP.
                    int num = (int)(m_attr.GetFinalMaxHp() * m_buffInfo.BuffParam1);
                    int recurhp = (int)m_attr.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT);
                    m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, num + recurhp);
                    if (null != m_tipUI && isPlayer)
                    {
                        m_tipUI.CreateDamageTip("+ " + num, TipsType.HEAL);
                    }
                    // The pool may return null when it has no GUANGSHU effect free, in which case
                    // the heal still happens with no visual.
                    GameObject goG = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.GUANGSHU);
                    if (goG != null)
                    {
                        goG.SetActive(true);
                        goG.transform.SetParent(transform);
                        goG.transform.localScale = Vector3.one;
                        goG.transform.localPosition = Vector3.zero;
                        goG.transform.rotation = Quaternion.Euler(0, -106, 0);
                        goG.GetComponent<EffectGensui>().Init(1, ENMEFFECTTYPE.GUANGSHU);
                    }
                }
                break;
            default:
                {
                    BuffItemInfo m_item = null;
                    int i = 0;
                    // A buff with the same ID only has its timer reset and its effect is not
                    // applied again, so repeated applications don't stack.
                    for (; i < m_BuffList.Count; i++)
                    {
                        if (m_BuffList[i].buffCfgInfo.ID == m_buffInfo.ID)
                        {
                            // The timer resets to the stored config's LastTime, which belongs to
                            // the level of the first add, even if the new BuffInfo carries another
                            // level.
                            m_BuffList[i].remainTime = m_BuffList[i].buffCfgInfo.LastTime;
                            m_item = m_BuffList[i];
                            break;
                        }
                    }
                    // i reaching Count means the search found no active buff with this ID.
                    if (i >= m_BuffList.Count)
                    {
                        m_item = new BuffItemInfo();
                        m_item.buffCfgInfo = m_buffInfo;
                        m_item.remainTime = m_buffInfo.LastTime;
                        m_item.name = StringUtility.UTF8BytesToString(ref m_buffInfo.Name);
                        m_item.totalTime = m_buffInfo.LastTime;
                        m_BuffList.Add(m_item);

                        // DealWithDebuff returns false for IDs it has no case for, and only those
                        // IDs get the generic attribute change below.
                        if (!DealWithDebuff(m_buffInfo))
                        {
                            // Slot 1 adds BuffParam1 to the attribute numbered BuffType1, and
                            // RmBuff subtracts the same amount. A type of 0 marks the slot as
                            // unused.
                            if (m_buffInfo.BuffType1 != 0)
                            {
                                float tempValue = (float)m_attr.GetAttributeValue((ROLE_ATTR_TYPE)m_buffInfo.BuffType1);
                                m_attr.SetAttributeValue_((ROLE_ATTR_TYPE)m_buffInfo.BuffType1, m_buffInfo.BuffParam1 + tempValue);
                            }
                            if (m_buffInfo.BuffType2 != 0)
                            {
                                float tempValue = (float)m_attr.GetAttributeValue((ROLE_ATTR_TYPE)m_buffInfo.BuffType2);
                                m_attr.SetAttributeValue_((ROLE_ATTR_TYPE)m_buffInfo.BuffType2, m_buffInfo.BuffParam2 + tempValue);
                            }
                            if (m_buffInfo.BuffType3 != 0)
                            {
                                float tempValue = (float)m_attr.GetAttributeValue((ROLE_ATTR_TYPE)m_buffInfo.BuffType3);
                                m_attr.SetAttributeValue_((ROLE_ATTR_TYPE)m_buffInfo.BuffType3, m_buffInfo.BuffParam3 + tempValue);
                            }
                            GameObject goG = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.GUANGSHU);
                            if (goG != null)
                            {
                                goG.SetActive(true);
                                goG.transform.SetParent(transform);
                                goG.transform.localScale = Vector3.one;
                                goG.transform.localPosition = Vector3.zero;
                                goG.transform.rotation = Quaternion.Euler(0, -106, 0);
                                goG.GetComponent<EffectGensui>().Init(1, ENMEFFECTTYPE.GUANGSHU);
                            }
                        }
                    }
                    // m_item is the refreshed entry or the new one, so the fight UI receives the
                    // entry on every add, including refreshes.
                    if (gameObject.CompareTag("Player") && UIComponent<UIFight>.HasInstance)
                    {
                        UIComponent<UIFight>.Instance.RegistBuff(m_item);
                    }
                }
                break;

        }
        // The Player tag reports with the logged-in role's UID and RobotPlayer reports with the
        // attribute's own uid; other tags send nothing.
        if (gameObject.CompareTag("Player"))
        {
            GameKernel.Get<IBattlesys>().OnReqAddBuffInRoom((int)m_buffInfo.ID, (int)m_buffInfo.Level, GameKernel.Get<IDatacenter>().GetTheRoleData().UID, (int)m_attr.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT));

        }
        else if (gameObject.CompareTag("RobotPlayer"))
        {
            GameKernel.Get<IBattlesys>().OnReqAddBuffInRoom((int)m_buffInfo.ID, (int)m_buffInfo.Level, m_attr.uid, (int)m_attr.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT));
        }
    }

    /// <summary>
    /// Starts the effect object and the gameplay flag for IDs 8, 5, 6, 9, 7 and 10 and returns
    /// true. Any other ID is left untouched and returns false. m_pc is fetched here in case it is
    /// still unset.
    /// </summary>
    public bool DealWithDebuff(BuffInfo m_buffInfo)
    {
        if (null == m_pc)
        {
            m_pc = GetComponent<PlayerCtrl>();
        }
        bool b = true;
        switch (m_buffInfo.ID)
        {
            case 8:
                // On a repeat application the object already exists, so restoring its scale undoes
                // the zero scale set by DealWithEndDebuff.
                if (StunEffect == null)
                {
                    GameObject tempRes = StunEffect = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/quedingshiyong/debuff_lightning") as GameObject;
                    StunEffect = Instantiate(tempRes) as GameObject;
                    StunEffect.transform.SetParent(transform);
                    StunEffect.transform.localScale = Vector3.one;
                    StunEffect.transform.localPosition = new Vector3(0, 0.316f, 0);
                }
                else
                {
                    StunEffect.transform.localScale = Vector3.one;
                }
                m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.DEBUFF_STUN, true);
                break;
            case 5:
                if (IceEffect == null)
                {
                    GameObject tempRes = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/quedingshiyong/debuff_ice") as GameObject;
                    IceEffect = Instantiate(tempRes) as GameObject;
                    IceEffect.transform.SetParent(transform);
                    IceEffect.transform.localScale = Vector3.one;
                    IceEffect.transform.localPosition = Vector3.zero;
                }
                else
                {
                    IceEffect.transform.localScale = Vector3.one;
                }
                // BuffParam1 becomes the movement speed scale, and the end of the buff resets it
                // to 0.
                m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.DEBUFF_MOVESPEED_SCALE, m_buffInfo.BuffParam1);
                break;
            case 6:
                if (BurnEffect == null)
                {
                    GameObject tempRes = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/quedingshiyong/debuff_fire") as GameObject;
                    BurnEffect = Instantiate(tempRes) as GameObject;
                    BurnEffect.transform.SetParent(transform);
                    BurnEffect.transform.localScale = Vector3.one;
                    BurnEffect.transform.localPosition = Vector3.zero;
                }
                else
                {
                    BurnEffect.transform.localScale = Vector3.one;
                }
                // A burn starts only when none is running, ticking every 1 second for BuffParam1
                // damage. Because zhuoshaoCurTime starts at 0, the first tick lands on the next
                // Update.
                if (!Ifzhuoshao)
                {                   
                    InitZhuoshao(1, m_buffInfo.BuffParam1);
                }
                break;
            case 9:
                if (ConfuseEffect == null)
                {
                    GameObject tempRes = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/quedingshiyong/debuff_chaos") as GameObject;
                    ConfuseEffect = Instantiate(tempRes) as GameObject;
                    ConfuseEffect.transform.SetParent(transform);
                    ConfuseEffect.transform.localScale = Vector3.one;
                    ConfuseEffect.transform.localPosition = Vector3.zero;
                }
                else
                {
                    ConfuseEffect.transform.localScale = Vector3.one;
                }
                if (isPlayer)
                {
                    m_pc.IfConfuse = true;
                }
                break;
            case 7:
                if (BlindEffect == null)
                {
                    GameObject tempRes = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/quedingshiyong/debuff_blind") as GameObject;
                    BlindEffect = Instantiate(tempRes) as GameObject;
                    BlindEffect.transform.SetParent(transform);
                    BlindEffect.transform.localScale = Vector3.one;
                    BlindEffect.transform.localPosition = Vector3.zero;
                }
                else
                {
                    BlindEffect.transform.localScale = Vector3.one;
                }
                // The blind screen overlay is shown only for the local player and only while the
                // fight UI exists.
                if (isPlayer && UIComponent<UIFight>.HasInstance)
                {
                    UIComponent<UIFight>.Instance.SerZhimangzhezhao(true);
                }
                break;
            case 10:
                if (wudiEffect == null)
                {
                    GameObject tempRes = ResourceSystem.Instance.GetCachedGo("Prefabs/Fight/Texiao/wudi") as GameObject;
                    wudiEffect = Instantiate(tempRes) as GameObject;
                    wudiEffect.transform.SetParent(transform);
                    wudiEffect.transform.localScale = Vector3.one;
                    wudiEffect.transform.localPosition = Vector3.zero;
                }
                else
                {
                    wudiEffect.transform.localScale = Vector3.one;
                    wudiEffect.SetActive(true);
                }
                m_pc.IfWudi = true;
                break;
            default:
                b = false;
                break;
        }
        return b;
    }

    /// <summary>
    /// Reverses DealWithDebuff for the same IDs and returns false for any other ID, so that RmBuff
    /// falls back to subtracting the parameters. It needs the effect object that DealWithDebuff
    /// created for that ID.
    /// </summary>
    public bool DealWithEndDebuff(BuffInfo m_buffInfo)
    {
        bool b = true;
        switch (m_buffInfo.ID)
        {
            case 8:
                StunEffect.transform.localScale = Vector3.zero;
                m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.DEBUFF_STUN, false);
                break;
            case 5:
                IceEffect.transform.localScale = Vector3.zero;
                m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.DEBUFF_MOVESPEED_SCALE, 0f);
                break;
            case 6:
                BurnEffect.transform.localScale = Vector3.zero;
                // Clearing the flag stops CheckZhuoshao, which also lets the next burn buff start
                // a fresh timer.
                Ifzhuoshao = false;
                break;
            case 9:
                ConfuseEffect.transform.localScale = Vector3.zero;
                if (isPlayer)
                {
                    m_pc.IfConfuse = false;
                }
                break;
            case 7:
                BlindEffect.transform.localScale = Vector3.zero;
                if (isPlayer && UIComponent<UIFight>.HasInstance)
                {
                    UIComponent<UIFight>.Instance.SerZhimangzhezhao(false);
                }
                break;
            case 10:
                wudiEffect.SetActive(false);
                m_pc.IfWudi = false;
                break;
            default:
                b = false;
                break;
        }
        return b;
    }


    //移除Buff
    public void RmBuff(BuffItemInfo m_buffItem)
    {
        // The item is taken out of the list before its effect is reversed, so a second call for
        // the same item only logs an error and does not reverse twice.
        if (m_BuffList.Contains(m_buffItem))
        {
            m_BuffList.Remove(m_buffItem);
            if (!DealWithEndDebuff(m_buffItem.buffCfgInfo))
            {
                if (m_buffItem.buffCfgInfo.BuffType1 != 0)
                {
                    float tempValue = (float)m_attr.GetAttributeValue((ROLE_ATTR_TYPE)m_buffItem.buffCfgInfo.BuffType1);
                    // Example: an attribute at 50 that rose to 60 from BuffParam1 10 on add
                    // returns to 60 − 10 = 50, if nothing else changed it in the meantime.
                    float updatevalue = tempValue - m_buffItem.buffCfgInfo.BuffParam1;
                    m_attr.SetAttributeValue_((ROLE_ATTR_TYPE)m_buffItem.buffCfgInfo.BuffType1, updatevalue);
                }
                if (m_buffItem.buffCfgInfo.BuffType2 != 0)
                {
                    float tempValue = (float)m_attr.GetAttributeValue((ROLE_ATTR_TYPE)m_buffItem.buffCfgInfo.BuffType2);
                    float updatevalue = tempValue - m_buffItem.buffCfgInfo.BuffParam2;
                    m_attr.SetAttributeValue_((ROLE_ATTR_TYPE)m_buffItem.buffCfgInfo.BuffType2, updatevalue);
                }
                if (m_buffItem.buffCfgInfo.BuffType3 != 0)
                {
                    float tempValue = (float)m_attr.GetAttributeValue((ROLE_ATTR_TYPE)m_buffItem.buffCfgInfo.BuffType3);
                    float updatevalue = tempValue - m_buffItem.buffCfgInfo.BuffParam3;
                    m_attr.SetAttributeValue_((ROLE_ATTR_TYPE)m_buffItem.buffCfgInfo.BuffType3, updatevalue);
                }
            }
            if (gameObject.CompareTag("Player") && UIComponent<UIFight>.HasInstance)
            {
                UIComponent<UIFight>.Instance.UnRegistBuff(m_buffItem);
            }
        }
        else
        {
            Debug.LogError("BUFF找不到了，id是" + m_buffItem.buffCfgInfo.ID);
        }
    }
    //回血球
    float HuixueCd;
    float HuixueScale;
    bool IfHuixueqiu;
    float HuixueCurTime;
    /// <summary>
    /// Heal-over-time: each countdown expiry heals final max HP times HuixueScale, then restarts
    /// from HuixueCd. Once started it stays on, because nothing in this class clears IfHuixueqiu.
    /// </summary>
    public void CheckHuixueqiu()
    {
        if (IfHuixueqiu)
        {
            HuixueCurTime -= Time.deltaTime;
            if (HuixueCurTime <= 0)
            {
                // Example: final max HP 800 and scale 0.05 heal 40 per tick; the cast to int drops
                // any fraction.
                int num = (int)(m_attr.GetFinalMaxHp() * HuixueScale);
                int recurhp = (int)m_attr.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT);
                m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, num + recurhp);
                if (null != m_tipUI && isPlayer)
                {
                    m_tipUI.CreateDamageTip("+ " + num, TipsType.HEAL);
                }
                // Restarting from HuixueCd discards any overshoot, so ticks drift slightly later
                // than exact multiples of the interval.
                HuixueCurTime = HuixueCd;
            }
        }
    }
    /// <summary>
    /// HuixueCurTime set to 0 makes the first heal happen on the next Update.
    /// </summary>
    public void InitHuixueqiu(float kHuixueCd, float kHuixueScale)
    {
        IfHuixueqiu = true;
        HuixueCurTime = 0;
        HuixueScale = kHuixueScale;
        HuixueCd = kHuixueCd;
    }
    //灼烧
    float zhuoshaoCd;
    float zhuoshaoDamage;
    bool Ifzhuoshao;
    float zhuoshaoCurTime;
    /// <summary>
    /// Each tick subtracts zhuoshaoDamage, truncated to an int, from current HP. The tip shows the
    /// float value, which is not truncated.
    /// </summary>
    public void CheckZhuoshao()
    {
        if (Ifzhuoshao)
        {
            zhuoshaoCurTime -= Time.deltaTime;
            if (zhuoshaoCurTime <= 0)
            {
                int recurhp = (int)m_attr.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT);
                int updateval = recurhp - (int)zhuoshaoDamage;
                m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, updateval);
                if (null != m_tipUI)
                {
                    m_tipUI.CreateDamageTip("- " + zhuoshaoDamage, TipsType.NORMAL);
                }
                zhuoshaoCurTime = zhuoshaoCd;
                // Outside PVP, a tick that drives HP below zero stops the burn and passes the
                // death on: tower battles call OnTowerMonsDie, and other battle types call
                // DealWithZhuoshao with the caster set through SetZhuoshao. HP of exactly 0 does
                // not trigger this.
                if (updateval < 0 && !GameKernel.Get<ISkillsys>().GetPVPFlag())
                {
                    Ifzhuoshao = false;
                    if (null == m_attr)
                    {
                        m_attr = GetComponent<PlayerAttribute>();
                    }
                    if (GameKernel.Get<IBattlesys>().GetTheBattleType() == BattleType.BattleType_Tower)
                    {
                        GameKernel.Get<IBattlesys>().OnTowerMonsDie(gameObject);

                    }
                    else
                    {
                        GameKernel.Get<IBattlesys>().DealWithZhuoshao(CurZhuoshaoCasterId, m_attr.uid, m_attr);
                    }
                }
            }
        }
    }
    public void InitZhuoshao(float kzhuoshaoCd, float kzhuoshaoDamage)
    {
        Ifzhuoshao = true;
        zhuoshaoCurTime = 0;
        zhuoshaoDamage = kzhuoshaoDamage;
        zhuoshaoCd = kzhuoshaoCd;
    }
   
    /// <summary>
    /// Holds the uid most recently given to SetZhuoshao. It is 0 if that was never called, and it
    /// is never reset when a burn ends.
    /// </summary>
    ulong CurZhuoshaoCasterId;
    public void SetZhuoshao(ulong uid)
    {
        CurZhuoshaoCasterId = uid;
    }
    /// <summary>
    /// Same instant-heal formula as buff ID 4, using the Param of pick item 2 as the fraction of
    /// final max HP, with no buff entry created.
    /// </summary>
    public void OnPickyiliaoxiang()
    {
        if (null == m_attr)
        {
            m_attr = GetComponent<PlayerAttribute>();
        }
        int num = (int)(m_attr.GetFinalMaxHp() * GameKernel.Get<IResBindata>().GetPickItem(2).Param);
        int recurhp = (int)m_attr.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT);
        m_attr.SetAttributeValue_(ROLE_ATTR_TYPE.HP_CURRENT, num + recurhp);
        if (null != m_tipUI && isPlayer)
        {
            m_tipUI.CreateDamageTip("+ " + num, TipsType.HEAL);
        }
    }
    /// <summary>
    /// Iterates backwards so each removal leaves the lower, unvisited indices where they are.
    /// </summary>
    public void ClearAllBuff()
    {
        for (int i = m_BuffList.Count - 1; i >= 0; i--)
        {
            m_BuffList[i].remainTime = 0;
            RmBuff(m_BuffList[i]);
        }
    }
}
/// <summary>
/// Pairs a damage scale with the fighter that a split shot must not hit. In Bullet, a non-null
/// FenlieInfo marks a shot as a split piece.
/// </summary>
public class FenlieInfo
{
    public float Scale;
    public GameObject FenlieCast;
    public FenlieInfo(float kScale, GameObject kFenlieCast)
    {
        Scale = kScale;
        FenlieCast = kFenlieCast;
    }
}
