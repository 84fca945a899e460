/*
 * Holds skill combat rules and per-role talent data behind ISkillsys. It rolls damage from caster
 * and target attributes, applies the target's skill damage reduction, and hands the result to
 * OnDamageEvent listeners. It also drops experience orbs inside fixed battle areas. Initialize
 * must run before getSkillSystemCfg, because it loads the config list that method reads. Talent
 * state lives in one list that InitRoleTalentInfoList fills and the other talent methods search by
 * RoleId, taking the first match.
 */
#region using...
using System;
using System.Collections.Generic;
using JALTEVIO.Framework;
using XX_cont;
#endregion

namespace EVBEZA
{
    public class SkillSystem : ISkillsys, JALTEVIO.Framework.Iinitializeable
    {
        
        /// <summary>
        /// Rectangle on the XZ plane where scene 1 places experience orbs, at a fixed height;
        /// GetExpPos picks uniformly inside it.
        /// </summary>
        public const float Battle1XMin = -20.8f;
        public const float Battle1XMax = 36.4f;
        public const float Battle1ZMin = -58.3f;
        public const float Battle1ZMax = 7.8f;
        public const float Battle1Y = 1f;

        /// <summary>
        /// Bounds used for every scene id other than 1.
        /// </summary>
        public const float Battle2XMin = -45.1f;
        public const float Battle2XMax = 44.5f;
        public const float Battle2ZMin = -20.1f;
        public const float Battle2ZMax = 54.3f;
        public const float Battle2Y = 1f;

        /// <summary>
        /// Only stored and returned here; nothing in this class branches on it.
        /// </summary>
        private bool PVPFlag = false;

        /// <summary>
        /// Raised with the caster, the target and the final damage after reduction, and only while
        /// the target's current HP is above zero; subtracting the HP is left to subscribers.
        /// </summary>
        public event Action<UnityEngine.GameObject, UnityEngine.GameObject,DamageInfo> OnDamageEvent;

        /// <summary>
        /// Replaced wholesale by Initialize; getSkillSystemCfg reads only its first entry.
        /// </summary>
        private List<SkillCommonConfig> m_LevelSystemComCfgList = new List<SkillCommonConfig>();
        /// <summary>
        /// Stays the same list instance for the object's lifetime: InitRoleTalentInfoList clears
        /// and refills it, and GetRoleTalentInfoList hands it out directly, so callers see later
        /// changes.
        /// </summary>
        private List<RoleTalentInfo> m_TalentInfoList = new List<RoleTalentInfo>();

        public bool GetPVPFlag()
        {
            return PVPFlag;
        }
        public void SetPVPFlag(bool Value)
        {
            PVPFlag = Value;
        }
        public void Initialize()
        {
            m_LevelSystemComCfgList = BinData.GetBinDataByFilePath<SkillCommonConfig>("Bindata/SkillCommonConfig");
        }

        public void UnInitialize()
        {
        }

        public SkillCommonConfig getSkillSystemCfg()
        {
            if (m_LevelSystemComCfgList != null)
            {
                return m_LevelSystemComCfgList[0];
            }

            return null;
        }

        /// <summary>
        /// A target whose PlayerCtrl has IfWudi set takes nothing and no event fires. With no
        /// damage info supplied, CalculateDamage rolls one and the caster's weapon adjusts it by
        /// ref; a supplied one skips both steps. Either way the target's SKILL_DAMAGE_REDUCTION
        /// then scales it, so 100 damage with a reduction of 0.25 becomes 75.
        /// </summary>
        public void OnSkillDamageCalculate(UnityEngine.GameObject Caster, UnityEngine.GameObject Target, DamageInfo _damageInfo = null)
        {
            if (Target.GetComponent<PlayerCtrl>().IfWudi)
            {
                return;
            }
            else
            {
                // Attributes are looked up on the target or its parents, while CalculateDamage
                // looks only on the object itself.
                PlayerAttribute _attr = Target.GetComponentInParent<PlayerAttribute>();
                DamageInfo damageInfo;
                if (_damageInfo != null)
                {
                    damageInfo = _damageInfo;
                }
                else
                {
                    damageInfo = CalculateDamage(Caster, Target);
                    Caster.GetComponent<PlayerCtrl>().m_weaponCtrl.DoOnCalculateDamage(ref damageInfo);
                }
                damageInfo.DamageHp = (int)(damageInfo.DamageHp * (1f - (float)_attr.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_DAMAGE_REDUCTION)));

                // Targets at zero HP or below get no event, even though their damage was already
                // computed.
                int CurHp = Convert.ToInt32(_attr.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT));
                if (CurHp > 0)
                {
                    if (OnDamageEvent != null)
                    {
                        OnDamageEvent(Caster, Target, damageInfo);
                    }
                }
            }
           

        }

        /// <summary>
        /// Same flow as OnSkillDamageCalculate, but the damage is scaled by FenlieScale before the
        /// reduction, and a fresh roll is not passed to the caster's weapon. For example, 100 with
        /// FenlieScale 0.5 gives 50, and a reduction of 0.2 then gives 40; each step truncates
        /// toward zero.
        /// </summary>
        public void OnSkillDamageCalculateFenlie(UnityEngine.GameObject Caster, UnityEngine.GameObject Target,float FenlieScale, DamageInfo _damageInfo = null)
        {
            if (Target.GetComponent<PlayerCtrl>().IfWudi)
            {
                return;
            }
            else
            {
                PlayerAttribute _attr = Target.GetComponentInParent<PlayerAttribute>();
                DamageInfo damageInfo;
                if (_damageInfo != null)
                {
                    damageInfo = _damageInfo;
                }
                else
                {
                    damageInfo = CalculateDamage(Caster, Target);
                }
                damageInfo.DamageHp = (int)(damageInfo.DamageHp * FenlieScale);
                damageInfo.DamageHp = (int)(damageInfo.DamageHp * (1f - (float)_attr.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_DAMAGE_REDUCTION)));

                int CurHp = Convert.ToInt32(_attr.GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT));
                if (CurHp > 0)
                {
                    if (OnDamageEvent != null)
                    {
                        OnDamageEvent(Caster, Target, damageInfo);
                    }
                }
            }

        }
        /// <summary>
        /// The caster's ATK is multiplied by one plus the sum of its five attack-scale attributes,
        /// the target's DEFENCE is subtracted with a floor of 1, and then a crit roll and a spread
        /// of up to 5% either way are applied. No reduction is included; callers apply that.
        /// </summary>
        public DamageInfo CalculateDamage(UnityEngine.GameObject Caster, UnityEngine.GameObject Target)
        {
            DamageInfo _damageInfo = new DamageInfo();

            PlayerAttribute _casterAttr = Caster.GetComponent<PlayerAttribute>();
            PlayerAttribute _targetAttr = Target.GetComponent<PlayerAttribute>();

            // If either attribute is missing, log it and return the default damage info.
            if (_casterAttr == null || _targetAttr == null)
            {
                UnityEngine.Debug.LogError("ATTR IS　NULL");
                return _damageInfo;
            }

            // With ATK 100 and scales summing to 0.5, the attack power is 150; against DEFENCE 40
            // that leaves 110.
            int _attPow = (int)((int)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.ATK) * ((float)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.ATK_SCALE) + (float)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.BUFF_ATK_ADD) + (float)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.BODY_ATK_SCALE) + (float)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_ATK_SCALE) + (float)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.FASHION_ATK_Scale) + 1f));
            int _defPow = (int)_targetAttr.GetAttributeValue(ROLE_ATTR_TYPE.DEFENCE);
            // A defence at or above the attack power still leaves 1 before crit and spread.
            int _atkRes = (_attPow - _defPow) > 0 ? (_attPow - _defPow) : 1;
            // The three crit chances add, so a sum of 0.2 crits on about one roll in five, and a
            // sum above 1 always crits.
            float _critRatio = (float)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.CRIT_RATIO) + (float)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.SKILL_CRIT_SCALE)+ (float)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.FASHION_CRIT_CRIT_RATIO);
            float _critDmgScale = _casterAttr.GetFinalCritDamageScale();
            if (UnityEngine.Random.Range(0f, 1f) < _critRatio)
            {
                _damageInfo.isCrit = true;
                // With a crit scale of 1.5, the 110 above becomes 165.
                _damageInfo.DamageHp = (int)(_atkRes * _critDmgScale);
            }
            else
            {
                _damageInfo.isCrit = false;
                _damageInfo.DamageHp = _atkRes;
            }
            // The spread is truncated to int, so 165 lands between 156 and 173.
            _damageInfo.DamageHp = (int)((1f+UnityEngine.Random.Range(-0.05f,0.05f)) * _damageInfo.DamageHp);

            // Knockback comes from the caster's IS_HIT_BACK attribute, not from the crit result.
            bool _isHit = (bool)_casterAttr.GetAttributeValue(ROLE_ATTR_TYPE.IS_HIT_BACK);
             _damageInfo.isHitBack =_isHit;
            return _damageInfo;
        }

        /// <summary>
        /// Scene 1 uses the Battle1 rectangle and any other id uses Battle2, with a fixed Y.
        /// </summary>
        public UnityEngine.Vector3 GetExpPos(int SceneId)
        {
            if (SceneId == 1)
            {
                return new UnityEngine.Vector3(UnityEngine.Random.Range(Battle1XMin, Battle1XMax), Battle1Y, UnityEngine.Random.Range(Battle1ZMin, Battle1ZMax));
            }
            else
            {
                return new UnityEngine.Vector3(UnityEngine.Random.Range(Battle2XMin, Battle2XMax), Battle2Y, UnityEngine.Random.Range(Battle2ZMin, Battle2ZMax));
            }
        }

        /// <summary>
        /// A non-bomb orb spawns only if the battle system's OnPickInfoChange(1, 1) returns true;
        /// bomb orbs skip that check. A Pos of Vector3.zero means no position was given, so the
        /// battle system supplies a random one, and an orb can therefore never be placed exactly at
        /// the world origin.
        /// </summary>
        public void BuildExpItem(float size, bool isBomb,UnityEngine.Vector3 Pos)
        {
            if (!isBomb)
            {
                if (!GameKernel.Get<IBattlesys>().OnPickInfoChange(1, 1))
                {
                    return;
                }
            }

            UnityEngine.GameObject _monsterGo = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.JINGYANQIU);
            // When the pool returns no object, nothing is spawned.
            if (_monsterGo != null)
            {
                if (Pos != UnityEngine.Vector3.zero)
                {
                    _monsterGo.transform.position = Pos;
                }
                else
                {
                    _monsterGo.transform.position = GameKernel.Get<IBattlesys>().GetRandomPos();
                }
                _monsterGo.GetComponent<Jingyanqiu>().InitJingyanqiu(size, isBomb);
            }
        }

        #region Talent----------------
        public List<RoleTalentInfo> GetRoleTalentInfoList()
        {
            return m_TalentInfoList;
        }
        /// <summary>
        /// Copies the entries into the existing list instead of keeping the caller's list, so later
        /// changes to the argument list do not reach this system, although the RoleTalentInfo
        /// objects themselves are shared.
        /// </summary>
        public void InitRoleTalentInfoList(List<RoleTalentInfo> k_TalentInfoList)
        {
            m_TalentInfoList.Clear();
            for (int i = 0; i < k_TalentInfoList.Count;i++)
            {
                m_TalentInfoList.Add(k_TalentInfoList[i]);
            }
        }
        /// <summary>
        /// Replaces the first entry with the same RoleId; an unknown RoleId is ignored rather than
        /// appended.
        /// </summary>
        public void RefreshRoleTalentInfoList(RoleTalentInfo info)
        {
            for (int i = 0; i < m_TalentInfoList.Count;i++)
            {
                if (m_TalentInfoList[i].RoleId == info.RoleId)
                {
                    m_TalentInfoList[i] = info;
                    break;
                }
            }
        }

        /// <summary>
        /// 将对应角色的等级重置为1
        /// </summary>
        public void RefreshRoleTalentLevelInfoList(int RoleId)
        {
            // Changes the stored entry in place; an unknown RoleId changes nothing.
            for (int i = 0; i < m_TalentInfoList.Count; i++)
            {
                if (m_TalentInfoList[i].RoleId == RoleId)
                {
                    m_TalentInfoList[i].RoleLevel = 1;
                    break;
                }
            }
        }
        
        /// <summary>
        /// 获取角色天赋信息
        /// </summary>
        public RoleTalentInfo GetRoleTalentInfoByRoleId(int id)
        {
            // Returns the first match, or null when no role has that id.
            for (int i = 0; i < m_TalentInfoList.Count;i++)
            {
                if (m_TalentInfoList[i].RoleId == id)
                {
                    return m_TalentInfoList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取对应ID角色已装备的天赋
        /// </summary>
        public List<int> GetEquipedTalentByRoleId(int id)
         {
             // An unknown id leaves this list empty, so the result is never null.
             List<int> _M_equipedtalenid = new List<int>();
             List<TalentInfo> _M_TalentInfoList = new List<TalentInfo>();
             for (int i = 0; i < m_TalentInfoList.Count; i++)
             {
                 if (m_TalentInfoList[i].RoleId == id)
                 {
                     _M_TalentInfoList = m_TalentInfoList[i].TalentList;
                     break;
                 }
             }
        
             for (int i = 0; i < _M_TalentInfoList.Count; i++)
             {
                 if (_M_TalentInfoList[i].IfEquipe)
                 {
                     _M_equipedtalenid.Add(_M_TalentInfoList[i].TalentId);
                 }
             }
        
             return _M_equipedtalenid;
         }

        /// <summary>
        /// 查看当前角色是否有可激活的未装备天赋
        /// </summary>
        public bool CheckIfHasTalentNoEquiped(int id)
        {
            RoleTalentInfo _M_RoleTalentInfo = GameKernel.Get<ISkillsys>().GetRoleTalentInfoByRoleId(id);
            TalentInfo _M_TargetTalentInfo = null;
            SkillInfo _Skillinfo = null;
            int Coin = (int)GameKernel.Get<IDatacenter>().GetTheRoleData().gold;
            // Only talents that are neither unlocked nor equipped count, and their level-1
            // SkillInfo gives the coin, talent point and level requirements.
            for (int i = 0, j = _M_RoleTalentInfo.TalentList.Count; i < j; i++)
            {
                if (_M_RoleTalentInfo.TalentList[i].IfUnlock || _M_RoleTalentInfo.TalentList[i].IfEquipe)
                {
                    continue;
                }
                else
                {
                    SkillInfo info = GameKernel.Get<IResBindata>().GetSkillInfo(_M_RoleTalentInfo.TalentList[i].TalentId,1);
                    // All three comparisons are inclusive: a cost exactly equal to what the role has
                    // still counts.
                    if (info.NeedCoin<= Coin && info.NeedTalentPoint <= _M_RoleTalentInfo.TalenPoint && info.NeedLevel <= _M_RoleTalentInfo.RoleLevel)
                    {
                        // Among candidates that pass, the one with the highest IfZhuanshu is kept,
                        // the earliest on ties; only whether any candidate passed is returned.
                        if (_Skillinfo == null)
                        {
                            _M_TargetTalentInfo = _M_RoleTalentInfo.TalentList[i];
                            _Skillinfo = info;
                        }
                        else
                        {
                            if (_Skillinfo.IfZhuanshu<info.IfZhuanshu)
                            {
                                _Skillinfo = info;
                                _M_TargetTalentInfo = _M_RoleTalentInfo.TalentList[i];
                            }
                        }
                    }
                }
            }
            if (_M_TargetTalentInfo != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取当前角色等级
        /// </summary>
        public uint getCurroleLevel()
        {
            // The current role id comes from the data center's curRoleInfo, and that role's
            // RoleLevel is returned as uint.
            RoleTalentInfo _M_RoleTalentInfo = GameKernel.Get<ISkillsys>().GetRoleTalentInfoByRoleId(GameKernel.Get<IDatacenter>().GetTheRoleData().curRoleInfo);
            return (uint)_M_RoleTalentInfo.RoleLevel;
        }
        #endregion-----------------
    }
}
