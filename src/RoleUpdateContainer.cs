/*
 * Previews a role upgrade by showing current and next-level stats in two identical label sets. It
 * then sends the upgrade request, and after success plays a success display and suggests one
 * affordable talent. RefreshUI must run first, because it stores the m_info that OnClickUpdateRole
 * and CheckTalent read. The panel is shown and hidden by scaling its transform between one and
 * zero, not by deactivating it.
 */
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;
using XX_cont;
using SocketIO;
using LitJson;

public class RoleUpdateContainer : MonoBehaviour {

	public UISprite CoinSprite;
	public UILabel HpLabelCur;	//显示血量
	public UILabel HpLabelNext;	//升级后血量
	public UILabel AtkLabelCur;	//现在攻击
	public UILabel AtkLabelNext;	//升级后攻击
	public UILabel AtkSpeedLabelCur;	//现在攻击速度
	public UILabel AtkSpeedLabelNext;	//升级后攻击速度
	public UILabel CritScaleLabelCur;	//现在暴击率
	public UILabel CritScaleLabelNext;	//升级后暴击率
	public UILabel CritDamageLabelCur;	//现在暴击伤害
	public UILabel CritDamageLabelNext;	//升级后暴击伤害
	public UILabel ReloadTimeLabelCur;	//现在装弹时间
	public UILabel ReloadTimeLabelNext;	//升级后装弹时间
	public UILabel MoveSpeedLabelCur; //移动速度
	public UILabel MoveSpeedLabelNext;//移动速度
	public UILabel LevelLabelCur;
	public UILabel LevelLabelNext;

	public UILabel HpLabelCur1;	//显示血量
	public UILabel HpLabelNext1;	//升级后血量
	public UILabel AtkLabelCur1;	//现在攻击
	public UILabel AtkLabelNext1;	//升级后攻击
	public UILabel AtkSpeedLabelCur1;	//现在攻击速度
	public UILabel AtkSpeedLabelNext1;	//升级后攻击速度
	public UILabel CritScaleLabelCur1;	//现在暴击率
	public UILabel CritScaleLabelNext1;	//升级后暴击率
	public UILabel CritDamageLabelCur1;	//现在暴击伤害
	public UILabel CritDamageLabelNext1;	//升级后暴击伤害
	public UILabel ReloadTimeLabelCur1;	//现在装弹时间
	public UILabel ReloadTimeLabelNext1;	//升级后装弹时间
	public UILabel MoveSpeedLabelCur1; //移动速度
	public UILabel MoveSpeedLabelNext1;//移动速度
	public UILabel LevelLabelCur1;
	public UILabel LevelLabelNext1;
	public TalentElement m_talentElent;
	public UILabel LabelTalentName;
	public GameObject texiao;
	public GameObject Shengjichenggong;
	public UILabel GoldNeedLabel;
	public UILabel SkillPointLabel;
	XX_cont.RoleAttributeInfo m_info;
	public GameObject[] goHeros;
	public GameObject TelentContainer;
	public void RefreshUI(XX_cont.RoleAttributeInfo cfgInfo, XX_cont.EquipInfo m_EquipInfo ,XX_cont.EquipInfo NextInfo)
	{
		m_info = cfgInfo;
		ChangeRole ((int)m_info.ID);
		// Without a next level, the panel shows a tip and closes before any stat is filled.
		if (NextInfo == null) {
			UISystem.Instance.showTip("满级了");
			OnCloseUpdateRole();
			return;
		}
		// A next level above 25 shows a different cost sprite than lower levels.
		if (NextInfo.Level > 25) {
			CoinSprite.spriteName = "huobi-zuanshi";
		}else{
			CoinSprite.spriteName = "jinbi";
		}
		//当前数值初始化
		int hp = (int)(cfgInfo.Hp * ( cfgInfo.HpScale + m_EquipInfo.Hp + 1));// 血量
		HpLabelCur.text = StringUtility.BuildString(hp.ToString());
		HpLabelCur1.text = StringUtility.BuildString(hp.ToString());
		// Attack starts from the equipment value and applies only the role scale, so Attack 50
		// with AttackScale 0.1 gives 55.
		int atk = (int)(m_EquipInfo.Attack * (cfgInfo.AttackScale + 1));		//攻击力
		AtkLabelCur.text = StringUtility.BuildString(atk.ToString());
		AtkLabelCur1.text = StringUtility.BuildString(atk.ToString());
		float atkspeed = m_EquipInfo.AttackRate * (cfgInfo.AttackRateScale + 1);//攻击速度
		AtkSpeedLabelCur.text = StringUtility.BuildString(atkspeed.ToString() ,"");
		AtkSpeedLabelCur1.text = StringUtility.BuildString(atkspeed.ToString() ,"");
		float movespeed = cfgInfo.MoveSpeed * (cfgInfo.MoveSpeedScale + m_EquipInfo.MoveSpeed + 1);	//移动速度
		MoveSpeedLabelCur.text = StringUtility.BuildString (movespeed.ToString (), "米/秒");
		MoveSpeedLabelCur1.text = StringUtility.BuildString (movespeed.ToString (), "米/秒");
		// Crit values are ratios shown as percents, so 0.15 shows as 15%. They come only from the
		// role config, so current and next values always match.
		float critscale = cfgInfo.CritScale * 100; 		//暴击率
		CritScaleLabelCur.text = StringUtility.BuildString(critscale.ToString(),"%");
		CritScaleLabelCur1.text = StringUtility.BuildString(critscale.ToString(),"%");
		float critdamage = cfgInfo.Crit * 100;			//暴击伤害加成
		CritDamageLabelCur.text = StringUtility.BuildString(critdamage.ToString(),"%");
		CritDamageLabelCur1.text = StringUtility.BuildString(critdamage.ToString(),"%");
		LevelLabelCur.text = m_EquipInfo.Level.ToString();
		LevelLabelCur1.text = m_EquipInfo.Level.ToString();
		float reloadtime = m_EquipInfo.ReloadTime * (cfgInfo.WeaponReloadTimeScale + 1);	//装弹时间
		ReloadTimeLabelCur.text = StringUtility.BuildString(reloadtime.ToString(),"秒");
		ReloadTimeLabelCur1.text = StringUtility.BuildString(reloadtime.ToString(),"秒");
		//升级后数值初始化
		int hp_1 = (int)(cfgInfo.Hp * ( cfgInfo.HpScale + NextInfo.Hp + 1));// 血量
		HpLabelNext.text = StringUtility.BuildString("[00ff00]" ,hp_1.ToString(), "[-]");
		HpLabelNext1.text = StringUtility.BuildString("[00ff00]" ,hp_1.ToString(), "[-]");
		int atk_1 = (int)(NextInfo.Attack * (cfgInfo.AttackScale + 1));		//攻击力
		AtkLabelNext.text = StringUtility.BuildString("[00ff00]", atk_1.ToString(), "[-]");
		AtkLabelNext1.text = StringUtility.BuildString("[00ff00]", atk_1.ToString(), "[-]");
		float atkspeed_1 = NextInfo.AttackRate * (cfgInfo.AttackRateScale + 1);//攻击速度
		AtkSpeedLabelNext.text = StringUtility.BuildString("[00ff00]" ,atkspeed_1.ToString(),"", "[-]");
		AtkSpeedLabelNext1.text = StringUtility.BuildString("[00ff00]" ,atkspeed_1.ToString(),"", "[-]");
		float movespeed_1 = cfgInfo.MoveSpeed * (cfgInfo.MoveSpeedScale + NextInfo.MoveSpeed + 1);	//移动速度
		MoveSpeedLabelNext.text = StringUtility.BuildString("[00ff00]", movespeed_1.ToString(), "米/秒", "[-]");
		MoveSpeedLabelNext1.text = StringUtility.BuildString("[00ff00]", movespeed_1.ToString(), "米/秒", "[-]");
		float critscale_1 = cfgInfo.CritScale * 100; 		//暴击率
		CritScaleLabelNext.text = StringUtility.BuildString("[00ff00]",critscale_1.ToString(),"%", "[-]");
		CritScaleLabelNext1.text = StringUtility.BuildString("[00ff00]",critscale_1.ToString(),"%", "[-]");
		LevelLabelNext.text = NextInfo.Level.ToString ();
		LevelLabelNext1.text = NextInfo.Level.ToString ();
		float critdamage_1 = cfgInfo.Crit * 100;			//暴击伤害加成
		CritDamageLabelNext.text = StringUtility.BuildString("[00ff00]",critdamage_1.ToString(),"%", "[-]");
		CritDamageLabelNext1.text = StringUtility.BuildString("[00ff00]",critdamage_1.ToString(),"%", "[-]");
		float reloadtime_1 = NextInfo.ReloadTime * (cfgInfo.WeaponReloadTimeScale + 1);	//装弹时间
		ReloadTimeLabelNext.text = StringUtility.BuildString("[00ff00]",reloadtime_1.ToString(),"秒","[-]");
		ReloadTimeLabelNext1.text = StringUtility.BuildString("[00ff00]",reloadtime_1.ToString(),"秒","[-]");

		// Cost and talent points come from the role's level in the skill system's talent info, not
		// from NextInfo.
		RoleTalentInfo info = GameKernel.Get<ISkillsys> ().GetRoleTalentInfoByRoleId ((int)cfgInfo.ID);
		RoleLevelUpInfo levelUpInfo = GameKernel.Get<IResBindata> ().GetRoleLevelUpInfo (info.RoleId, info.RoleLevel);
		GoldNeedLabel.text = levelUpInfo.NeedCoin.ToString ();
		SkillPointLabel.text = levelUpInfo.TalentPointGot.ToString ();
	}


	//打开界面
	public void OnOpenUpdateRole()
	{
		transform.localScale = Vector3.one;
	}

	//关闭界面
	public void OnCloseUpdateRole()
	{
		transform.localScale = Vector3.zero;
	}

	//点击升级
	public void OnClickUpdateRole()
	{
		JsonData role_level_up_data = new JsonData ();
		role_level_up_data["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		role_level_up_data["role_id"] = (long)m_info.ID;
		// The reply is handled by OnRedPointBack.
		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_UPDATE_ROLE, role_level_up_data, OnRedPointBack);
	}

	//服务器回调
	public void OnRedPointBack(JsonData obj){
		
		if((int)obj["errno"] == 0)
		{
			// The skill system's talent list is updated first. Then the main menu reselects and
			// refreshes the role, and finally the success display opens.
			CsREQ_UPDATE_ROLE info = JsonMapper.ToObject<CsREQ_UPDATE_ROLE> (obj ["data"].ToJson ());
			GameKernel.Get<ISkillsys> ().RefreshRoleTalentInfoList (info.role_talent_info);
			if(UIMainMenu.HasInstance)
			{
				UIMainMenu.Instance.OnSelectRole(null);
				UIMainMenu.Instance.OnUpdateRole();
			}
			ShowShengjichenggong();
		}else
		{
			if ((int)obj ["errno"] == 99999) {
				UISystem.Instance.showTip((string)obj["errstr"]);
				return;
			}
			UISystem.Instance.showTip((string)obj["errstr"]);
		}
	}

	//展示升级成功
	public void ShowShengjichenggong()
	{
		// Tilts the UI camera 30 degrees on X while the success display shows.
		// OnCloseShengjichenggongPanel sets it back to zero.
		GameObject.Find ("UI_Root(Clone)/Camera").GetComponent<Transform> ().localRotation = Quaternion.Euler(new Vector3(30,0,0));
		Shengjichenggong.SetActive (true);
		texiao.SetActive (true);
		CheckTalent ();
	}

	//关闭升级成功
	public void OnCloseShengjichenggongPanel()
	{
		GameObject.Find ("UI_Root(Clone)/Camera").GetComponent<Transform> ().localRotation = Quaternion.Euler(new Vector3(0,0,0));
		Shengjichenggong.SetActive (false);
		texiao.SetActive (false);
		// During the role-level-up guide step, closing also closes the upgrade panel and moves the
		// guide to the talent step.
		if (GameKernel.Get<IGuidesys> ().GetEnumGuideType () == EnumGuideType.EnumGuideType_RoleLevelUp) {
			OnCloseUpdateRole();
			GameKernel.Get<IGuidesys>().SetEnumGuideType(EnumGuideType.EnumGuideType_Talent);
			GameKernel.Get<IGuidesys>().InitStep();
		}
	}
	
	//改变英雄模型
	public void ChangeRole(int RoleId)
	{
		// Shows only the hero model at RoleId - 1. Role ids are therefore one-based and must not
		// exceed goHeros.Length.
		for(int i = 0; i < goHeros.Length; i++)
		{
			goHeros[i].SetActive(false);
		}
		goHeros[RoleId - 1].SetActive(true);
	}

	//检查天赋
	public void CheckTalent()
	{
		// Picks one talent to suggest. It skips talents already unlocked or equipped, keeps those
		// the player can afford in gold and talent points at the current level, and prefers the
		// highest IfZhuanshu. Ties keep the earliest, so candidates with 0, 2 and 2 pick the first
		// 2.
		RoleTalentInfo info = GameKernel.Get<ISkillsys> ().GetRoleTalentInfoByRoleId ((int)m_info.ID);
		TalentInfo m_tempTalent = null;
		SkillInfo m_tempInfo = null;
		int gold = (int)GameKernel.Get<IDatacenter> ().GetTheRoleData ().gold;
		for (int i = 0, imax = info.TalentList.Count; i < imax; i++) {
			if(info.TalentList[i].IfUnlock || info.TalentList[i].IfEquipe)
			{
				continue;
			}
			SkillInfo skillInfo =  GameKernel.Get<IResBindata>().GetSkillInfo(info.TalentList[i].TalentId, 1);
			// The comparisons are inclusive, so a talent that costs exactly the player's gold or
			// points, or that needs exactly the current level, is still considered.
			if(skillInfo.NeedCoin <= gold && skillInfo.NeedTalentPoint <= info.TalenPoint &&  skillInfo.NeedLevel <= info.RoleLevel)
			{
				if(m_tempInfo == null)
				{
					m_tempTalent = info.TalentList[i];
					m_tempInfo = skillInfo;
				}else if(m_tempInfo.IfZhuanshu < skillInfo.IfZhuanshu)
				{
					m_tempInfo = skillInfo;
					m_tempTalent = info.TalentList[i];
				}
			}		
		}
		// With no candidate, the suggestion container is hidden.
		if (m_tempTalent != null) {
			m_talentElent.Init(m_tempInfo,m_tempTalent);
			TelentContainer.SetActive(true);
			LabelTalentName.text = StringUtility.UTF8BytesToString(ref m_tempInfo.SkillName);
		}else
		{
			TelentContainer.SetActive(false);
		}
	}
}
