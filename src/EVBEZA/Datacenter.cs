/*
 * Holds the player's role data and turns role, weapon and equipment configuration into combat
 * attribute sets. Initialize must run first, because it creates the single roleData instance and
 * the default battle item list that later calls read. BuildSelfAttribute writes the current
 * player's stats in place into that roleData's attribute object. The BuildAttribute overloads
 * instead return a fresh RoleAttribute for any role, chaining from the role to its default
 * weapon's battle item and then to an equipment record. Configuration comes from the kernel's
 * IResBindata service, and talent level comes from ISkillsys.
 */
using UnityEngine;
using JALTEVIO.Framework;
using System.Collections.Generic;
using XX_cont;

namespace EVBEZA
{
    public class Datacenter : IDatacenter, JALTEVIO.Framework.Iinitializeable
    {
        /// <summary>
        /// Null until Initialize calls CreateTheDataType; GetTheRoleData hands out this same
        /// instance, so changes made through it show up here.
        /// </summary>
        roleData m_roleDate;

        /// <summary>
        /// Filled by initDefaultBattleItemList and used when a caller of BuildAttribute gives no
        /// item list of its own.
        /// </summary>
        List<itemInfo> DefaultBattleItemList;


        public Datacenter()
        {
        }

        #region JALTEVIO.Framework.Iinitializeable Members

        public void Initialize()
        {
            CreateTheDataType(EnmDataType.RoleDate);
            initDefaultBattleItemList();
        }

        public void UnInitialize()
        {
        }

        #endregion

        #region IBaseData Members

        void CreateTheDataType(EnmDataType DataType)
        {
            // Only RoleDate is handled; any other enum value creates nothing and leaves the fields
            // unchanged.
            switch (DataType)
            {
                case EnmDataType.RoleDate:
                    m_roleDate = new roleData();
                    break;
            }
        }

        public roleData GetTheRoleData()
        {
            return m_roleDate;
        }

        /// <summary>
        /// Replaces the list on every call; the upper bound is exclusive, so i runs from 1 to 11,
        /// giving eleven entries such as id 11 at level 1.
        /// </summary>
        public void initDefaultBattleItemList()
        {
            DefaultBattleItemList = new List<itemInfo>();
            for (int i = 1; i < 12; ++i)
            {
                itemInfo temp = new itemInfo();
                temp.id = (uint)i;
                temp.level = 1;
                DefaultBattleItemList.Add(temp);
            }
        }

        /// <summary>
        /// Recomputes the current player's stats into m_roleDate.m_Attribute in place, following
        /// curRoleInfo to the role config, then to its default weapon's battle item. If the role
        /// config is missing or that item is not in mBattleItemList, it returns early and the
        /// previous attribute values stay as they were.
        /// </summary>
        public void BuildSelfAttribute()
        {
            itemInfo itemInfo = new itemInfo();

            RoleAttributeInfo mRoleAttributeInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetRoleAttrCfgInfo(m_roleDate.curRoleInfo);
            if (mRoleAttributeInfo == null) return;
            BattleItemInfo batItemcfgInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(mRoleAttributeInfo.DefaultWeaponId);
            RoleTalentInfo roleTalentInfo = JALTEVIO.Framework.GameKernel.Get<ISkillsys>().GetRoleTalentInfoByRoleId(m_roleDate.curRoleInfo);
            // The out argument writes the owned level straight into itemInfo.level; on a miss
            // TryGetValue sets it to 0 and the method exits.
            bool result = m_roleDate.mBattleItemList.TryGetValue(batItemcfgInfo.ID, out itemInfo.level);
            if (!result)
            {
                return;
            }

            itemInfo.id = batItemcfgInfo.ID;

            // The equipment record is chosen by the weapon's related item id and the role's talent
            // level, not by the owned item level.
            EquipInfo equipInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(batItemcfgInfo.ItemRelatedId, (uint)roleTalentInfo.RoleLevel);

            if (equipInfo != null && mRoleAttributeInfo != null)
            {
                Debug.LogError("batItemcfgInfo.ItemRelatedId//// " + batItemcfgInfo.ItemRelatedId + "itemInfo.level//// " + itemInfo.level);
                m_roleDate.m_Attribute.moveSpeed = (float)mRoleAttributeInfo.MoveSpeed;
                // The cast to byte keeps only the low eight bits of the weapon id, so, for
                // example, 300 becomes 44.
                m_roleDate.m_Attribute.ArmsType = (byte)mRoleAttributeInfo.DefaultWeaponId;
                m_roleDate.m_Attribute.moveSpeedEquiAdd = equipInfo.MoveSpeed;
                m_roleDate.m_Attribute.moveSpeedScale = mRoleAttributeInfo.MoveSpeedScale;
                m_roleDate.m_Attribute.TotalHp = (int)mRoleAttributeInfo.Hp;
                m_roleDate.m_Attribute.TotalHpEquipAdd = (int)equipInfo.Hp;
                m_roleDate.m_Attribute.HpScale = mRoleAttributeInfo.HpScale;
                m_roleDate.m_Attribute.Attack = (int)equipInfo.Attack;
                m_roleDate.m_Attribute.AttackScale = mRoleAttributeInfo.AttackScale;
                m_roleDate.m_Attribute.AttackSpeed = equipInfo.AttackRate;
                m_roleDate.m_Attribute.AttackSpeedScale = mRoleAttributeInfo.AttackRateScale;
                m_roleDate.m_Attribute.Defence = (int)mRoleAttributeInfo.Defence;
                m_roleDate.m_Attribute.CritRatio = mRoleAttributeInfo.CritScale;
                m_roleDate.m_Attribute.CritDamage = mRoleAttributeInfo.Crit;
                m_roleDate.m_Attribute.TotalBullet = (int)equipInfo.BulletNum;
                // Ammo here and health at the end are set to their totals, so every call leaves
                // them full; CurHp takes the base TotalHp without TotalHpEquipAdd.
                m_roleDate.m_Attribute.CurBullet = m_roleDate.m_Attribute.TotalBullet;
                m_roleDate.m_Attribute.ReloadBulletTime = equipInfo.ReloadTime;
                m_roleDate.m_Attribute.ReloadBulletTimeScale = mRoleAttributeInfo.WeaponReloadTimeScale;
                m_roleDate.m_Attribute.BulletAutoRefill = equipInfo.BulletAutoRefill;
                // Config flags become bool by equality with 1; 0 or any other value gives false.
                m_roleDate.m_Attribute.IsPassWall = equipInfo.IsPassWall == 1 ? true : false;
                m_roleDate.m_Attribute.IsHitBack = equipInfo.IsHitBack == 1 ? true : false;
                m_roleDate.m_Attribute.CurHp = m_roleDate.m_Attribute.TotalHp;
            }
        }
        /// <summary>
        /// Relies on DefaultBattleItemList, which is null until Initialize has run.
        /// </summary>
        public RoleAttribute BuildAttribute(roleInfo mInfo)
        {
            return BuildAttribute(mInfo, DefaultBattleItemList);
        }

        /// <summary>
        /// Finds the first list entry whose id equals the role's default weapon battle item ID. On
        /// a match it copies the level and swaps the id for the weapon's related item id, which the
        /// robot path then uses as the equipment id. With no match, itemInfo keeps its newly
        /// constructed values. Example: a weapon ID of 3 with the default list matches the entry
        /// with id 3 at level 1.
        /// </summary>
        public RoleAttribute BuildAttribute(roleInfo mInfo, List<itemInfo> battleItemInfoList)
        {
            itemInfo itemInfo = new itemInfo();

            RoleAttributeInfo mRoleAttributeInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetRoleAttrCfgInfo(mInfo.id);
            // A missing role config yields a default attribute set rather than null.
            if (mRoleAttributeInfo == null) return new RoleAttribute();
            BattleItemInfo batItemcfgInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(mRoleAttributeInfo.DefaultWeaponId);

            for (int i = 0; i < battleItemInfoList.Count; ++i)
            {
                if (battleItemInfoList[i].id == batItemcfgInfo.ID)
                {
                    itemInfo.level = battleItemInfoList[i].level;
                    itemInfo.id = batItemcfgInfo.ItemRelatedId;
                    break;
                }
            }

            return BuildAttribute(mInfo, itemInfo, true);
        }

        /// <summary>
        /// Builds and returns a new RoleAttribute; if the role or equipment config is missing, the
        /// returned object keeps its default values.
        /// </summary>
        public RoleAttribute BuildAttribute(roleInfo mInfo, itemInfo itemInfo, bool IsRobot)
        {
            RoleAttribute mRoleAttribute = new RoleAttribute();

            RoleAttributeInfo mRoleAttributeInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetRoleAttrCfgInfo(mInfo.id);
            if (mRoleAttributeInfo == null) return mRoleAttribute;
            EquipInfo equipInfo;
            // The non-robot path ignores itemInfo and uses the default weapon's equipment at level
            // 1. The robot path uses itemInfo.id as the equipment id and the role config's Level
            // as the level.
            if (!IsRobot)
            {
                BattleItemInfo batItemcfgInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetBattleItemCfgInfo(mRoleAttributeInfo.DefaultWeaponId);
                equipInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(batItemcfgInfo.ItemRelatedId, 1);
            }
            else
            {
                equipInfo = JALTEVIO.Framework.GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(itemInfo.id, mRoleAttributeInfo.Level);
            }

            if (equipInfo != null && mRoleAttributeInfo != null)
            {
                mRoleAttribute.moveSpeed = (float)mRoleAttributeInfo.MoveSpeed;
                mRoleAttribute.ArmsType = (byte)mRoleAttributeInfo.DefaultWeaponId;
                mRoleAttribute.moveSpeedEquiAdd = equipInfo.MoveSpeed;
                mRoleAttribute.moveSpeedScale = mRoleAttributeInfo.MoveSpeedScale;
                mRoleAttribute.TotalHp = (int)mRoleAttributeInfo.Hp;
                mRoleAttribute.TotalHpEquipAdd = (int)equipInfo.Hp;
                // CurHp is set right after TotalHp, so it starts at the base value without the
                // equipment bonus.
                mRoleAttribute.CurHp = mRoleAttribute.TotalHp;
                mRoleAttribute.HpScale = mRoleAttributeInfo.HpScale;
                mRoleAttribute.Attack = (int)equipInfo.Attack;
                mRoleAttribute.AttackScale = mRoleAttributeInfo.AttackScale;
                mRoleAttribute.AttackSpeed = equipInfo.AttackRate;
                mRoleAttribute.AttackSpeedScale = mRoleAttributeInfo.AttackRateScale;
                mRoleAttribute.Defence = (int)mRoleAttributeInfo.Defence;
                mRoleAttribute.CritRatio = mRoleAttributeInfo.CritScale;
                mRoleAttribute.CritDamage = mRoleAttributeInfo.Crit;
                mRoleAttribute.TotalBullet = (int)equipInfo.BulletNum;
                mRoleAttribute.CurBullet = mRoleAttribute.TotalBullet;
                mRoleAttribute.ReloadBulletTime = equipInfo.ReloadTime;
                mRoleAttribute.ReloadBulletTimeScale = mRoleAttributeInfo.WeaponReloadTimeScale;
                mRoleAttribute.BulletAutoRefill = equipInfo.BulletAutoRefill;
                mRoleAttribute.IsPassWall = equipInfo.IsPassWall == 1 ? true : false;
                mRoleAttribute.IsHitBack = equipInfo.IsHitBack == 1 ? true : false;
            }
            return mRoleAttribute;
        }
        #endregion

        /// <summary>
        /// Returns the owned level of a battle item. It falls back to 1 when the role data has not
        /// been created, the dictionary is null or the id is absent, so an unowned id 7 gives 1.
        /// </summary>
        public uint GetBattleItemLevel(uint id)
        {
            if (GetTheRoleData() != null && GetTheRoleData().mBattleItemList != null)
            {
                if (GetTheRoleData().mBattleItemList.ContainsKey(id) == true)
                {
                    return GetTheRoleData().mBattleItemList[id];
                }
            }
            return 1;
        }
    }

    /// <summary>
    /// Player profile and inventory state; Datacenter keeps one instance and fills its m_Attribute.
    /// </summary>
    public class roleData
    {
        public roleData()
        {
            // Starts with an empty attribute set, UID 1 and a default display name until real
            // values are assigned.
            m_Attribute = new RoleAttribute();
            UID = 0x00000001;
            m_strName = "玩家";
        }
        public RoleAttribute m_Attribute;
        public ulong UID { get; set; }

        public string m_openId { get; set; }

        public string m_strName { get; set; }

        public string m_strHeadImageUrl { get; set; }

        public uint level { get; set; }

        public uint curExp { get; set; }

        public uint gold { get; set; }

        public uint diamond { get; set; }

        public uint zuanshi { get; set; }

        public uint yuanbao { get; set; }

        public List<int> mRoleInfoList = new List<int>();

        /// <summary>
        /// Role id used as the key for both the role config lookup and the talent lookup.
        /// </summary>
        public int curRoleInfo { get; set; }

        public int headIconId;

        /// <summary>
        /// Maps a battle item id to its owned level; BuildSelfAttribute and GetBattleItemLevel both
        /// read it this way.
        /// </summary>
        public Dictionary<uint, uint> mBattleItemList = new Dictionary<uint, uint>();

        public List<itemInfo> mBattleItemInfoList = new List<itemInfo>();

        public List<int> mTalentList = new List<int>();

        public bool IfBindWx { get; set; }

        public bool IfNew { get; set; }

        public CompetitionRanking m_CompetitionRanking;
    }


    /// <summary>
    /// 人物属性
    /// </summary>
    public class RoleAttribute
    {
        public RoleAttribute()
        {
            Init();

            Fashion_Hp_Scale = 0;
            Fashion_Atk_Scale = 0;
            Fashion_MoveSpeed_Scale = 0;
            Fashion_Crit_Ratio = 0;
        }
        public byte ArmsType { get; set; }
        //--------基础属性 start---------
        public float moveSpeed { get; set; }

        public float moveSpeedEquiAdd { get; set; }

        public float moveSpeedScale { get; set; }

        public int TotalHp { get; set; }

        public int TotalHpEquipAdd { get; set; }

        public int CurHp { get; set; }

        public float HpScale { get; set; }

        public int Attack { get; set; }

        public float AttackScale { get; set; }

        public float AttackSpeed { get; set; }

        public float AttackSpeedScale { get; set; }

        public int Defence { get; set; }

        public float CritRatio { get; set; }

        public float CritDamage { get; set; }

        public float ReloadBulletTime { get; set; }

        public float ReloadBulletTimeScale { get; set; }

        public int TotalBullet { get; set; }

        public int CurBullet { get; set; }

        public float BulletAutoRefill { get; set; }

        public bool IsPassWall { get; set; }

        public bool IsHitBack { get; set; }
        //-------- 基础属性 end---------

        //-------- 技能属性 start---------

        //血量变化量
        public float Skill_Hp_Scale { get; set; }
        //攻击力变化量
        public float Skill_Atk_Scale { get; set; }
        //移动速度变化量
        public float Skill_MoveSpeed_Scale { get; set; }

        public float Skill_Crit_Scale { get; set; }

        public float Skill_BulletMax_Scale { get; set; }

        public float Skill_AtkSpeed_Scale { get; set; }

        public float Skill_Damange_Reduce { get; set; }

        public float Skill_Crit_Damage_Scale { get; set; }

        public float Skill_Bullet_AutoRefill { get; set; }
        //-------- 技能属性 end---------

        //-------- 身体属性 start---------
        //血量变化量
        public float Body_Hp_Scale { get; set; }
        //攻击力变化量
        public float Body_Atk_Scale { get; set; }

        public float Debuff_Movespeed_Scale { get; set; }

        public bool Debuff_Is_Stun { get; set; }
        //-------- 身体属性 end---------

        //-------- 装饰属性 -----
        //血量变化量
        public float Fashion_Hp_Scale { get; set; }
        //攻击力变化量
        public float Fashion_Atk_Scale { get; set; }
        //移动速度变化量
        public float Fashion_MoveSpeed_Scale { get; set; }
        //暴击率变化
        public float Fashion_Crit_Ratio { get; set; }

        public void Init()
        {
        }

        /// <summary>
        /// MemberwiseClone copies every property, and all of them are value types, so the copy can
        /// change without touching the source.
        /// </summary>
        public RoleAttribute Clone()
        {
            RoleAttribute attribute = (RoleAttribute)this.MemberwiseClone();
            return attribute;
        }
    }

    public class BuffAttribute
    {
        public BuffAttribute()
        {
            Init();
        }

        public float hpBuffAdd { get; set; }

        public float moveSpeedBuffAdd { get; set; }

        public float atkBuffAdd { get; set; }

        public float atkSpeedBuffAdd { get; set; }

        public float bulletReloadTimeBuffAdd { get; set; }


        /// <summary>
        /// Resets all five buff additions to zero; the constructor calls it, and calling it again
        /// lets an instance be reused.
        /// </summary>
        public void Init()
        {
            hpBuffAdd = 0f;
            moveSpeedBuffAdd = 0f;
            atkBuffAdd = 0f;
            atkSpeedBuffAdd = 0f;
            bulletReloadTimeBuffAdd = 0f;
        }

        public BuffAttribute Clone()
        {
            // Every field is a float, so the memberwise copy is fully independent of the source.
            BuffAttribute attribute = (BuffAttribute)this.MemberwiseClone();
            return attribute;
        }
    }
}
