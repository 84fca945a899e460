/*
 * Loads every binary configuration table into memory and answers lookups on the rows. Initialize
 * calls LoadTheBinConfig, which replaces each empty list field with the rows that BinData reads
 * from the matching Bindata resource path. Before that, every lookup searches an empty list and
 * returns null. Most getters do a linear List.Find on one or more key columns and return the first
 * matching row, or null when nothing matches, so duplicate keys resolve to the earliest row. The
 * list getters hand out the cached lists themselves, so changes made by a caller alter what every
 * later lookup sees.
 */
using System.Collections.Generic;
using JALTEVIO.Framework;
using XX_cont;
using System;
using UnityEngine;

namespace EVBEZA
{

    /// <summary>
    /// Each table lives in its own list field, set inline to an empty list, so lookups made before
    /// loading find nothing instead of failing on a null field.
    /// </summary>
    public class ResBindata : Iinitializeable, IResBindata
    {
        //角色配置表
        List<RoleAttributeInfo> RoleAttributeCfgList = new List<RoleAttributeInfo>();
        //战斗道具表
        List<BattleItemInfo> BattleItemCfgList = new List<BattleItemInfo>();

        //玩家buff表
        List<BuffInfo> BuffCfgList = new List<BuffInfo>();
        //装备表
        List<EquipInfo> EquipCfgList = new List<EquipInfo>();
        //关卡表
        List<MapInfo> MapCfgList = new List<MapInfo>();
        //物品表
        private List<AwardCfgInfo> awardCfgList = new List<AwardCfgInfo>();

        //生成点表
        List<MapPositionList> m_MapPositionList = new List<MapPositionList>();
        //ai表
        List<AiConfig> m_AiCfgList = new List<AiConfig>();
        //技能表
        List<SkillInfo> m_SkillInfoList = new List<SkillInfo>();
        //等级表
        List<LevelInfo> m_LevelInfoList = new List<LevelInfo>();

        //任务表
        List<TaskConfigInfo> m_TaskCfgList = new List<TaskConfigInfo>();

        //活动宝箱表
        List<ActiveBoxConfig> m_ActiveBoxCfgList = new List<ActiveBoxConfig>();

        //角色升级信息表
        List<RoleLevelUpInfo> m_RoleLevelupInfoList = new List<RoleLevelUpInfo>();
        
        //道具表
        List<PickItemConfig> m_PickItemConfigList = new List<PickItemConfig>();

        //随机名字表
        List<RandomNameInfo> m_RandomNameConfigList = new List<RandomNameInfo>();
        //房间奖励表
        List<RoomAwardConfig> m_RoomAwardConfigList = new List<RoomAwardConfig>();

        // 守护模式-小兵行军路线表
        List<TowerMonsterPathing> m_TowerPathingList = new List<TowerMonsterPathing>();

        // 守护模式-小兵出生点表
        List<TowerMonsterPosition> m_TowerPositionList = new List<TowerMonsterPosition>();

        // 守护模式-怪物表
        List<TowerMonsterConfig> m_TowerMonsterList = new List<TowerMonsterConfig>();

        // 守护模式-友军表
        List<TowerSoldierConfig> m_TowerSoldierList = new List<TowerSoldierConfig>();

        // 守护模式-友军技能表
        List<TowerSoldierSkillConfig> m_TowerSoldierSkillList = new List<TowerSoldierSkillConfig>();

        // 守护模式-通用表
        List<TowerCommonConfig> m_TowerCommonList = new List<TowerCommonConfig>();

        //头像配置表
        List<HeadIconConfig> m_HeadIconCfgList = new List<HeadIconConfig>();

        //安全区配置表
        List<PoisonRingConfig> m_PoisonRingConfigList = new List<PoisonRingConfig>();

        //排行榜榜类型配置表
        List<RankingConfig> m_RankingConfigList = new List<RankingConfig>();

        //角色装扮表
        List<FashionConfig> m_FashionConfigList = new List<FashionConfig>();
        public ResBindata()
        {

        }

        public void Initialize()
        {
            // Loading is synchronous inside Initialize. Calling Initialize again reloads every
            // table, and UnInitialize leaves the loaded lists in place.
            LoadTheBinConfig();
        }

        public void UnInitialize()
        {
            
        }

        private void LoadTheBinConfig()
        {
            // Each assignment replaces the whole list. If BinData hands back null for a table, the
            // getters' null checks turn that into a null result instead of an exception, except
            // where a getter reads the list directly.
            RoleAttributeCfgList = BinData.GetBinDataByFilePath<RoleAttributeInfo>("Bindata/RoleAttributeInfo");
            BattleItemCfgList = BinData.GetBinDataByFilePath<BattleItemInfo>("Bindata/BattleItemInfo");
            BuffCfgList = BinData.GetBinDataByFilePath<BuffInfo>("Bindata/BuffInfo");
            EquipCfgList = BinData.GetBinDataByFilePath<EquipInfo>("Bindata/EquipInfo");
            // MapInfo rows are read from the RoomInfo resource, not from a file named after the
            // type.
            MapCfgList = BinData.GetBinDataByFilePath<MapInfo>("Bindata/RoomInfo");
            awardCfgList = BinData.GetBinDataByFilePath<AwardCfgInfo>("Bindata/AwardCfgInfo");


            // Spawn-position rows are later looked up by their mapId column, not by a row id.
            m_MapPositionList = BinData.GetBinDataByFilePath<MapPositionList>("Bindata/MapPositionList");
            m_AiCfgList = BinData.GetBinDataByFilePath<AiConfig>("Bindata/AiConfig");
            m_SkillInfoList = BinData.GetBinDataByFilePath<SkillInfo>("Bindata/SkillInfo");
            m_LevelInfoList = BinData.GetBinDataByFilePath<LevelInfo>("Bindata/LevelInfo");
            m_TaskCfgList = BinData.GetBinDataByFilePath<TaskConfigInfo>("Bindata/TaskConfigInfo");
            m_ActiveBoxCfgList = BinData.GetBinDataByFilePath<ActiveBoxConfig>("Bindata/ActiveBoxConfig");
            m_RoleLevelupInfoList = BinData.GetBinDataByFilePath<RoleLevelUpInfo>("Bindata/RoleLevelUpInfo");
            m_PickItemConfigList = BinData.GetBinDataByFilePath<PickItemConfig>("Bindata/PickItemConfig");
            m_RandomNameConfigList = BinData.GetBinDataByFilePath<RandomNameInfo>("Bindata/RandomNameInfo");
            m_RoomAwardConfigList = BinData.GetBinDataByFilePath<RoomAwardConfig>("Bindata/RoomAwardConfig");
            //守护模式
            m_TowerPathingList = BinData.GetBinDataByFilePath<TowerMonsterPathing>("Bindata/TowerMonsterPathing");
            m_TowerPositionList = BinData.GetBinDataByFilePath<TowerMonsterPosition>("Bindata/TowerMonsterPosition");
            m_TowerMonsterList = BinData.GetBinDataByFilePath<TowerMonsterConfig>("Bindata/TowerMonsterConfig");
            m_TowerSoldierList = BinData.GetBinDataByFilePath<TowerSoldierConfig>("Bindata/TowerSoldierConfig");
            m_TowerSoldierSkillList = BinData.GetBinDataByFilePath<TowerSoldierSkillConfig>("Bindata/TowerSoldierSkillConfig");
            // Only the first row of this table is ever read, through GetTowerComConfig.
            m_TowerCommonList = BinData.GetBinDataByFilePath<TowerCommonConfig>("Bindata/TowerCommonConfig");

            m_HeadIconCfgList = BinData.GetBinDataByFilePath<HeadIconConfig>("Bindata/HeadIconConfig");
            
            m_PoisonRingConfigList = BinData.GetBinDataByFilePath<PoisonRingConfig>("Bindata/PoisonRingConfig");

            m_RankingConfigList = BinData.GetBinDataByFilePath<RankingConfig>("Bindata/RankingConfig");


            // GetFashionConfigByType reads this list without a null check, so it depends on this
            // load producing a list.
            m_FashionConfigList = BinData.GetBinDataByFilePath<FashionConfig>("Bindata/FashionConfig");
		}

  

        /// <summary>
        /// 获取某个角色的配置信息
        /// </summary>
        /// <returns>The role attr cfg info.</returns>
        /// <param name="roleId">Role identifier.</param>
        public RoleAttributeInfo GetRoleAttrCfgInfo(int roleId)
        {
            if (null != RoleAttributeCfgList)
            {
                // With rows whose IDs are 3, 5, 5, a call for 5 returns the first ID-5 row, and a
                // call for 4 returns null.
                return RoleAttributeCfgList.Find(item => item.ID == roleId);
            }
            return null;
        }

        public BattleItemInfo GetBattleItemCfgInfo(uint BattleItemId)
        {
            if (null != BattleItemCfgList)
            {
                // The uint argument is compared directly with the row's ID column.
                return BattleItemCfgList.Find(item => item.ID == BattleItemId);
            }
            return null;
        }

        public EquipInfo GetEquipAttrCfgInfo(uint EquipId, uint EquipLevel)
        {
            if (null != EquipCfgList)
            {
                // Rows are keyed by ID and Level together. Asking for ID 10 at level 3 skips ID-10
                // rows at other levels and returns null if no level-3 row exists.
                return EquipCfgList.Find(item => item.ID == EquipId && item.Level == EquipLevel);
            }
            return null;
        }

        public BuffInfo GetBuffCfgInfo(uint buffId, uint buffLevel)
        {
            if (null != BuffCfgList)
            {
                // Uses the same ID-plus-Level key as the equipment lookup.
                return BuffCfgList.Find(item => item.ID == buffId && item.Level == buffLevel);
            }
            return null;
        }

        public MapInfo GetTheMapConfigInfo(int MapId)
        {
            if (null != MapCfgList)
            {
                // Matches the ID column of the rows loaded from the RoomInfo resource.
                return MapCfgList.Find(item => item.ID == MapId);
            }
            return null;
        }

        public AwardCfgInfo GetAwardCfgInfo(int itemId)
        {
            if (null != awardCfgList)
            {
                return awardCfgList.Find(item => item.ID == itemId);
            }
            return null;
        }
        public List<RoleAttributeInfo> GetAllRoleList()
        {
            if (null != RoleAttributeCfgList)
            {
                // Returns the cached list, not a copy, so adding or removing entries changes later
                // GetRoleAttrCfgInfo results.
                return RoleAttributeCfgList;
            }
            return null;
        }

        public List<BattleItemInfo> GetAllBattleItemList()
        {
            if(null != BattleItemCfgList)
            { 
                // Returns the live battle-item list, just as GetAllRoleList returns the role list.
                return BattleItemCfgList;
            }
            return null;
        }

        public MapPositionList GetCurScenePositionList(int id)
        {
            if(null!= m_MapPositionList)
            {
                // The argument is matched against mapId, so the caller passes a map id.
                return m_MapPositionList.Find(item=>item.mapId==id);
            }
            return null;
        }


        public AiConfig GetAiCfgInfo(int id)
        {
            if (null != m_AiCfgList)
            {
                // Matched on the AiID column.
                return m_AiCfgList.Find(item => item.AiID== id);
            }
            return null;
        }

        public LevelInfo GetCurLevelMax(int level)
        {
            if(null!= m_LevelInfoList)
            {
                // Exact match on Level: it returns the row for that level, and null for a level
                // missing from the table.
                return  m_LevelInfoList.Find(item=>item.Level== level);
            }
            return null;
        }
        public SkillInfo GetSkillInfo(int SkillId, int SkillLevel)
        {
            if(null!= m_SkillInfoList)
            {
                // SkillID and SkillLevel must both match. Skill 7 at level 2 returns null if only
                // levels 1 and 3 exist.
                return m_SkillInfoList.Find(item=>item.SkillID== SkillId && item.SkillLevel== SkillLevel);
            }
            return null;
        }

        public TaskConfigInfo GetTaskConfigInfo(int TaskId)
        {
            if(null!= m_TaskCfgList)
            {
                return m_TaskCfgList.Find(item=>item.ID== TaskId);
            }
            return null;
        }

        public ActiveBoxConfig GetActiveBoxInfo(int BoxId)
        {
            if(null!= m_ActiveBoxCfgList)
            {
                return m_ActiveBoxCfgList.Find(item=>item.ID== BoxId);
            }
            return null;
        }

        public RoleLevelUpInfo GetRoleLevelUpInfo(int roleId, int roleLevel)
        {
            if (null != m_RoleLevelupInfoList)
            {
                // Keyed by role ID and Level together, like the equipment lookup.
                return m_RoleLevelupInfoList.Find(item => item.ID == roleId && item.Level==roleLevel);
            }
            return null;
        }

        public List<PickItemConfig> GetPickItemList()
        {
            if (null != m_PickItemConfigList)
            {
                // Hands out the live pick-item list. GetPickItem searches the same list.
                return m_PickItemConfigList;
            }
            return null;
        }

        public PickItemConfig GetPickItem(int id)
        {
            if (null != m_PickItemConfigList)
            {
                // Keyed by ItemId, not by a generic ID column.
                return m_PickItemConfigList.Find(item => item.ItemId== id);
            }
            return null;
        }

        public RandomNameInfo GetRandomNameInfo(int id)
        {
            if (null != m_RandomNameConfigList)
            {
                // Matched on the RandomId column.
                return m_RandomNameConfigList.Find(item => item.RandomId == id);
            }
            return null;
        }

        public RoomAwardConfig GetRoomAwardcfg(int roomType,int roomSubType, int ranking)
        {
            if(null!= m_RoomAwardConfigList)
            {
                // roomSubType is compared with the RoomId column. For example, (1, 2, 3) returns
                // the first row with GameType 1, RoomId 2 and Ranking 3.
                return m_RoomAwardConfigList.Find(item => item.GameType == roomType&& item.RoomId == roomSubType && item.Ranking== ranking);
            }
            return null;
        }
        #region 守护模式
        //小兵出生点表
        public TowerMonsterPosition GetTheTowerMonsPosition(int id)
        {
            if (null != m_TowerPositionList)
            {
                // Spawn points and pathing rows are both keyed by ID but live in separate tables,
                // so the same id can name different rows in each.
                return m_TowerPositionList.Find(item => item.ID==id);
            }

            return null;
        }

        //小兵行军路线表
        public TowerMonsterPathing GetTheTowerMonsPathing(int id)
        {
            if (null != m_TowerPathingList)
            {
                return m_TowerPathingList.Find(item => item.ID == id);
            }

            return null;
        }

        //守护模式 配置表
        public TowerCommonConfig GetTowerComConfig()
        {
            if (null != m_TowerCommonList)
            {
                // Only the first row is used. The null check does not cover Count, so an empty
                // table throws ArgumentOutOfRangeException here.
                return m_TowerCommonList[0];
            }
            return null;
        }

        //获取守护模式某个怪物的相关配置信息
        public TowerMonsterConfig GetTowerMonsterConfig(int id)
        {
            if (null != m_TowerMonsterList)
            {
                // Looks up one monster row by ID within the same table whose row count
                // GetMaxTowerLoopNum reports.
                return m_TowerMonsterList.Find(item => item.ID == id);
            }
            return null;
        }

        //获取配置中的怪物波次
        public int GetMaxTowerLoopNum()
        {
            if (null != m_TowerMonsterList)
            {
                // The wave count is the number of rows in the monster table, so each row counts as
                // one wave. A null table gives 0.
                return m_TowerMonsterList.Count;
            }

            return 0;
        }

        //获取守护模式 友军相关配置信息
        public TowerSoldierConfig GetTowerSoliderConfig(int id)
        {
            if (null != m_TowerSoldierList)
            {
                return m_TowerSoldierList.Find(item => item.ID == id);
            }
            return null;
        }

        public List<TowerSoldierConfig> GetTowerSoliderConfigList()
        {
            // Returns the field with no null check. A loaded table comes back as the live list,
            // and a null table comes back as null.
            return m_TowerSoldierList;
        }

        public TowerSoldierSkillConfig GetTowerSoliderSkillConfig(int id)
        {
            if (null != m_TowerSoldierSkillList)
            {
                // Matched on SkillID rather than an ID column.
                return m_TowerSoldierSkillList.Find(item => item.SkillID==id);
            }
            return null;
        }

        #endregion
        #region 头像
        public HeadIconConfig GetHeadIconCfg(int id)
        {
            if (null != m_HeadIconCfgList)
            {
                // Keyed by the ID column of the head-icon table.
                return m_HeadIconCfgList.Find(item => item.ID == id);
            }
            return null;
        }
        #endregion

        #region 安全区
        public PoisonRingConfig GetPoisonCfg(int id)
        {
            if (null != m_PoisonRingConfigList)
            {
                // Rows are keyed by PlanId.
                return m_PoisonRingConfigList.Find(item => item.PlanId == id);
            }
            return null;
        }
        #endregion
        #region 排行榜
        public RankingConfig GetRankingConfig(int id)
        {
            if (null != m_RankingConfigList)
            {
                // The argument is compared with RankingType, so it selects a ranking type, not a
                // row id.
                return m_RankingConfigList.Find(item => item.RankingType == id);
            }
            return null;
        }
        #endregion

        public int GetPoisonCfgNum()
        {
            if (null != m_PoisonRingConfigList)
            {
                return m_PoisonRingConfigList.Count;
            }
            // A null table returns 5, while GetMaxTowerLoopNum returns 0 in the same case. A
            // loaded but empty table still returns 0.
            return 5;
        }

        public List<FashionConfig> GetFashionConfigByType(int type)
        {
            // Builds a new list on each call, in table order, so callers may change it freely.
            // Every row whose Type matches is included, and no match gives an empty list.
            List<FashionConfig> tmpFashionCfg= new List<FashionConfig>();
            for (var i=0; i<m_FashionConfigList.Count; i++)
            {
                if (m_FashionConfigList[i].Type== type)
                {                   
                    tmpFashionCfg.Add(m_FashionConfigList[i]);                    
                }
            }
            return tmpFashionCfg;
        }

        public FashionConfig GetFashionConfigById(int id)
        {
            if (null != m_FashionConfigList)
            {
                // Returns a single row by ID, unlike the type filter above, which returns every
                // match.
                return m_FashionConfigList.Find(item => item.ID == id);
            }
            return null;
        }
    }
}
