/*
 * Damage is calculated between a caster GameObject and a target GameObject, and OnDamageEvent
 * carries those same three types. The contract also holds a PVP flag, experience item building,
 * the skill config and per-role talent lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using XX_cont;

namespace EVBEZA
{
	public interface ISkillsys
	{
		event Action<GameObject, GameObject, DamageInfo> OnDamageEvent;

		/// <summary>
		/// damageInfo defaults to null, so callers may leave it out.
		/// </summary>
		void OnSkillDamageCalculate(GameObject Caster, GameObject Target, DamageInfo damageInfo=null);

		/// <summary>
		/// Adds a float FenlieScale before the optional damageInfo.
		/// </summary>
		void OnSkillDamageCalculateFenlie(GameObject Caster, GameObject Target, float FenlieScale, DamageInfo damageInfo=null);

		void SetPVPFlag(bool Value);

		bool GetPVPFlag();

		Vector3 GetExpPos(int SceneId);

		void  BuildExpItem(float size,bool isBomb,Vector3 Pos);
		SkillCommonConfig getSkillSystemCfg();
		/// <summary>
		/// Takes a whole list, while RefreshRoleTalentInfoList takes a single entry.
		/// </summary>
		void InitRoleTalentInfoList(List<RoleTalentInfo> k_TalentInfoList);
		RoleTalentInfo GetRoleTalentInfoByRoleId(int id);
		void RefreshRoleTalentInfoList(RoleTalentInfo info);
		

		List<int> GetEquipedTalentByRoleId(int id);

		//根据等级刷新角色天赋详细信息
		void RefreshRoleTalentLevelInfoList(int RoleId);
		
		//查询是否有未装备的天赋点
		bool CheckIfHasTalentNoEquiped (int id);
		
		//查询当前角色等级
		uint getCurroleLevel();

	}
}
