/*
 * Lookups into config tables, keyed by an id, by an id and a level, or by several keys, each
 * returning one row or a whole list. Role, item, equipment, map, buff, award, AI, level, skill,
 * task, name, room award, tower, head icon, poison ring, ranking and fashion tables all go through
 * this one interface. Key types differ: battle items, equipment and buffs take uint, while most
 * other tables take int, so callers must pass matching types.
 */
using XX_cont;
using System.Collections.Generic;

namespace EVBEZA
{
	/// <summary>
	/// 配置表查询接口
	/// </summary>
	public interface IResBindata
	{
		//角色配置表

		/// <summary>
		/// 根据Id查出所需角色信息
		/// </summary>
		/// <param name="roleId">特定的角色Id</param>
		/// <returns></returns>
		RoleAttributeInfo GetRoleAttrCfgInfo(int roleId); 

		//战斗系统道具配置表
		/// <summary>
		/// 根据BattleItemId查出特定的道具信息
		/// </summary>
		/// <param name="BattleItemId"></param>
		/// <returns></returns>
		BattleItemInfo GetBattleItemCfgInfo(uint BattleItemId); 

		//游戏装备属性配置表
		/// <summary>
		/// 根据EquipId,EquipLevel得出特定的装备属性结点（一级结点）
		/// </summary>
		/// <param name="EquipId"></param>
		/// <param name="EquipLevel"></param>
		/// <returns></returns>
		EquipInfo GetEquipAttrCfgInfo(uint EquipId, uint EquipLevel); 

		//游戏地图配置表
		/// <summary>
		/// 根据MapId得出特定的地图节点信息
		/// </summary>
		/// <param name="MapId"></param>
		/// <returns></returns>
		MapInfo GetTheMapConfigInfo(int MapId); 

		//Buff配置表
		/// <summary>
		/// 根据ID,LEVEL查出Buff结点（一级结点）
		/// </summary>
		/// <param name="buffId"></param>
		/// <param name="buffLevel"></param>
		/// <returns></returns>
		BuffInfo GetBuffCfgInfo(uint buffId, uint buffLevel);
		
		/// <summary>
		/// 获取物品的掉落
		/// </summary>
		/// <param name="itemId"></param>
		/// <returns></returns>
		AwardCfgInfo GetAwardCfgInfo(int itemId);
		
		/// <summary>
		/// 获取所有的人物信息
		/// </summary>
		/// <returns></returns>
		List<RoleAttributeInfo> GetAllRoleList();
		/// <summary>
		/// 获取所有的可拾取物品配置表
		/// </summary>
		/// <returns></returns>
		List<BattleItemInfo> GetAllBattleItemList ();
		
		/// <summary>
		/// 获取位置坐标表
		/// </summary>
		/// <returns></returns>
		MapPositionList GetCurScenePositionList(int id);
		
		
		/// <summary>
		/// 获取Ai配置表
		/// </summary>
		/// <returns></returns>
		AiConfig GetAiCfgInfo(int id);
		
		LevelInfo GetCurLevelMax(int level);
		
		/// <summary>
		/// 查询技能配置表
		/// </summary>
		/// <returns></returns>
		SkillInfo GetSkillInfo(int SkillId, int SkillLevel);
		
		/// <summary>
		/// 获取任务配置
		/// </summary>
		/// <param name="TaskId"></param>
		/// <returns></returns>
		TaskConfigInfo GetTaskConfigInfo(int TaskId);
		
		ActiveBoxConfig GetActiveBoxInfo(int BoxId);
		
		/// <summary>
		/// Keyed by the role id and the role level taken together.
		/// </summary>
		RoleLevelUpInfo GetRoleLevelUpInfo(int roleId,int roleLevel);

		/// <summary>
		/// The pick item table can be read as a whole list or one row at a time by id.
		/// </summary>
		List<PickItemConfig> GetPickItemList();

		PickItemConfig GetPickItem(int id);

		RandomNameInfo GetRandomNameInfo(int id);


		/// <summary>
		/// Keyed by three ints together: room type, room sub type and ranking.
		/// </summary>
		RoomAwardConfig GetRoomAwardcfg(int roomType ,int roomSubType ,int ranking);


		TowerMonsterPosition GetTheTowerMonsPosition (int id);

		TowerMonsterPathing GetTheTowerMonsPathing (int id);

		/// <summary>
		/// Takes no id, unlike the other tower lookups around it.
		/// </summary>
		TowerCommonConfig GetTowerComConfig ();

		TowerMonsterConfig GetTowerMonsterConfig (int id);

		int GetMaxTowerLoopNum ();

		TowerSoldierConfig GetTowerSoliderConfig (int id);

		/// <summary>
		/// Returns the whole soldier table as a list, alongside the single by-id lookup above it.
		/// </summary>
		List<TowerSoldierConfig> GetTowerSoliderConfigList();

		TowerSoldierSkillConfig GetTowerSoliderSkillConfig(int id);

		HeadIconConfig GetHeadIconCfg (int id);

		PoisonRingConfig GetPoisonCfg (int id);
		int GetPoisonCfgNum();

		RankingConfig GetRankingConfig(int id);

		/// <summary>
		/// Fashion rows can be read as a list filtered by type or as a single row by id.
		/// </summary>
		List<FashionConfig> GetFashionConfigByType(int type);
		FashionConfig GetFashionConfigById(int id);

		
	}
}
