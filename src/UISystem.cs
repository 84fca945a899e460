/*
 * Keeps one registry of screen components keyed by type name, filled once in Awake from fixed
 * prefab paths, and shares it through the static Instance. Callers open a screen with
 * CreateTheUIByName and close it with DestroyTheUIByName. When a screen's object is gone,
 * CreateTheUIByName has UIComponentBase recreate it and then reactivates it, and SetTheUIComponent
 * lets a created screen write its component back under the same key. The show helpers for dialogs,
 * tips and reward panels all follow one pattern: create the screen if UIComponent<T> has no
 * instance, then pass the data to that instance. The last region fills ranking and head icon
 * sprites from config records fetched through GameKernel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JALTEVIO.Framework;

public class UISystem : MonoBehaviour,IUIComponentContainer
{
    #region Member variable
      //枚举类型：摧毁UI界面的两种类型  UI界面随场景摧毁  UI界面自由控制 

    public enum EnmUiDestroyType
    {
        ENMUIDT_WITHSCENE,
        ENMUIDT_FREEDESTROY
    }
    /// <summary>
    /// Inner singleton instance of UiSystem
    /// </summary>
    static private UISystem m_View;

    /// <summary>
    /// Passed to every Create call in Awake. Awake falls back to this GameObject's Camera when
    /// none was assigned, before the Create calls use the field.
    /// </summary>
    public Camera m_UICamera;
    GameObject cachedGo;

    ArrayList m_arrDestroyUI = new ArrayList();
	/// <summary>
	///  已创建，未摧毁UI组件列表
	/// </summary>	
	private Dictionary<string,UIComponentBase> m_UITable
		= new Dictionary<string, UIComponentBase>();
    
	#endregion
	/// <summary>
	/// Every key is typeof(T).ToString(), the same key SetTheUIComponent writes. Callers pass plain
	/// names such as "ChoosePanel" to CreateTheUIByName, so each type's string and the name used
	/// elsewhere must match. A screen that is not registered here cannot be opened by name, because
	/// CreateTheUIByName reads the table with the indexer.
	/// </summary>
	void InitThePrefabTable()
	{
		m_UITable[typeof(UILogin).ToString()] = UIComponent<UILogin>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/UILogin", false);

		m_UITable[typeof(UIFight).ToString()] = UIComponent<UIFight>.Create(this, cachedGo, m_UICamera, 
		    "Prefabs/UI/UIFight", false);

		m_UITable[typeof(UIThreeDManager).ToString()] = UIComponent<UIThreeDManager>.Create(this, cachedGo, m_UICamera, 
		    "Prefabs/UI/UIThreeDManager", false);

		m_UITable[typeof(UIMainMenu).ToString()] = UIComponent<UIMainMenu>.Create(this, cachedGo, m_UICamera, 
		    "Prefabs/UI/UIMainMenu", false);

		m_UITable[typeof(UIjingdian).ToString()] = UIComponent<UIjingdian>.Create(this, cachedGo, m_UICamera, 
		   "Prefabs/UI/UIjingdian", false);

		m_UITable[typeof(ChoosePanel).ToString()] = UIComponent<ChoosePanel>.Create(this, cachedGo, m_UICamera, 
		    "Prefabs/UI/ChoosePanel", false);

		m_UITable[typeof(AwardPanel).ToString()] = UIComponent<AwardPanel>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/AwardPanel", false);

		m_UITable[typeof(Tips).ToString()] = UIComponent<Tips>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/Tips", false);

		m_UITable[typeof(UIRoomResult).ToString()] = UIComponent<UIRoomResult>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/UIRoomResult", false);

		m_UITable[typeof(UIZuobi).ToString()] = UIComponent<UIZuobi>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/UIZuobi", false);

		m_UITable[typeof(UILoading).ToString()] = UIComponent<UILoading>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/UILoading", false);

		m_UITable[typeof(UIshouchong).ToString()] = UIComponent<UIshouchong>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/UIshouchong", false);

		m_UITable[typeof(SevenDayPanel).ToString()] = UIComponent<SevenDayPanel>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/SevenDayPanel", false);

		m_UITable[typeof(ZhuanpanPanel).ToString()] = UIComponent<ZhuanpanPanel>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/ZhuanpanPanel", false);

		m_UITable[typeof(FixedTip).ToString()] = UIComponent<FixedTip>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/FixedTip", false);

		m_UITable[typeof(UIZhezhao).ToString()] = UIComponent<UIZhezhao>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/UIZhezhao", false);

		m_UITable[typeof(UILead).ToString()] = UIComponent<UILead>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/UILead", false);

		m_UITable[typeof(UIWaitingLogin).ToString()] = UIComponent<UIWaitingLogin>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/UIWaitingLogin", false);

		m_UITable[typeof(ShilianchouPanel).ToString()] = UIComponent<ShilianchouPanel>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/ShilianchouPanel", false);

		m_UITable[typeof(FriendPanel).ToString()] = UIComponent<FriendPanel>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/FriendPanel", false);

		m_UITable[typeof(WaitingUI).ToString()] = UIComponent<WaitingUI>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/WaitingUI", false);

		m_UITable[typeof(TeamInvitePanel).ToString()] = UIComponent<TeamInvitePanel>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/TeamInvitePanel", false);

		m_UITable[typeof(shilianchouAwardPanel).ToString()] = UIComponent<shilianchouAwardPanel>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/shilianchouAwardPanel", false);

		m_UITable[typeof(TowerResult).ToString()] = UIComponent<TowerResult>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/TowerResult", false);

		m_UITable[typeof(UIRankingResult).ToString()] = UIComponent<UIRankingResult>.Create(this, cachedGo, m_UICamera, 
			"Prefabs/UI/UIRankingResult", false);

        m_UITable[typeof(AdPanel).ToString()] = UIComponent<AdPanel>.Create(this, cachedGo, m_UICamera,
            "Prefabs/UI/AdPanel", false);

        m_UITable[typeof(UIChijiResult).ToString()] = UIComponent<UIChijiResult>.Create(this, cachedGo, m_UICamera,
            "Prefabs/UI/UIChijiResult", false);


        m_UITable[typeof(ChatUI).ToString()] = UIComponent<ChatUI>.Create(this, cachedGo, m_UICamera,
      "Prefabs/UI/ChatUI", false);
	}

	#region 外部接口
	/// <summary>
	/// Returns the component whose Awake ran last, or null until one has run.
	/// </summary>
	public static UISystem Instance
	{
		get
		{
			return m_View;
		}
	}
	
    /// <summary>
    /// 有些UI需要自由控制摧毁
    /// </summary>
    /// <param name="strName"></param>
    public void AddDestroyTable(string strName)
    {
        // Duplicate names are ignored, so the list holds each name at most once.
        if (m_arrDestroyUI.Contains(strName))
        {
            return;
        }
        m_arrDestroyUI.Add(strName);
    }
       


    /// <summary>
    /// 根据名称创建并激活UICOmponent 
    /// </summary>
    /// <param name="uiName"></param>
    public void CreateTheUIByName(string uiName,bool NeedDestroy=false)
    {
        // uiName must already be a key in the table, or the indexer throws KeyNotFoundException.
        // The entry counts as missing when it is null or its GameObject is gone, and Unity's ==
        // null also reports a destroyed object as null, so a screen closed earlier is recreated
        // here.
        if (m_UITable[uiName] == null || m_UITable[uiName].gameObject == null)
        {
			UIComponentBase.CreateTheInstanceByname(uiName);
        }

        // The table is read again rather than cached, so a component written back under this key
        // during creation is the one that gets checked. If there is still no object, the method
        // returns without activating anything.
        if (m_UITable[uiName].gameObject == null)
        {
            return;		//不正常
        }
        // A screen that exists but is inactive is switched on, and one that is already active is
        // left as it is.
        if (!m_UITable[uiName].gameObject.activeInHierarchy)
        {
            m_UITable[uiName].gameObject.SetActive(true);	//摧毁后的再创建
            
        }
        if(NeedDestroy)//这个ui 是不用手动销毁的
        {
            // In this class, only showChoosePanel sets NeedDestroy, which sends the dialog's name
            // to the game state's addDestroyUIName.
            JALTEVIO.Framework.GameKernel.Get<EVBEZA.IGameState>().addDestroyUIName(uiName);
        }
    }
	/// <summary>
	/// 根据名称摧毁UIComponet
	/// </summary>
	/// <param name="uiName"></param>
    public void DestroyTheUIByName(string uiName)
    {
        // Unlike CreateTheUIByName, unknown names and null entries are ignored here instead of
        // throwing.
        if (m_UITable.ContainsKey(uiName)&&m_UITable[uiName] != null)
        {
			UIComponentBase.DestroyTheInstanceByname(uiName);
        }
    }
	
	/// <summary>
	///  在UI界面创建的时候场上gameobject的preview脚本里 再把uicomponent传过来
	///  不用再复杂循环了目录树
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="comp"></param>
	public void SetTheUIComponent<T>(T comp) where T : UIComponent<T>
	{
		// Overwrites the entry that InitThePrefabTable made for T, because both use the
		// typeof(T).ToString() key.
		m_UITable[typeof(T).ToString()] = comp;
	}

	/// <summary>
	/// 仅仅封装显示buychoice面板
	/// </summary>
	public void OpenShopUi()
	{
		// On OK, the main menu's OnClickGuanggao runs if a main menu exists, and an open
		// ZhuanpanPanel is closed by name.
		ChoosePanel.ChooseOkHandle okcallback = delegate()
		{
			if (UIComponent<UIMainMenu>.HasInstance)
			{
				UIComponent<UIMainMenu>.Instance.OnClickGuanggao();
			}
			if (UIComponent<ZhuanpanPanel>.HasInstance)
			{
				UISystem.Instance.DestroyTheUIByName("ZhuanpanPanel");
			}
		};
		
		ChoosePanel.ChooseCancelHandle cancelCallback = delegate()
		{

		};

		// Passes Vector3.zero as the icon position and keeps every other default of
		// showChoosePanel.
		UISystem.Instance.showChoosePanel(okcallback, cancelCallback, "金币不足，是否及时充值", Vector3.zero);
	}

	/// <summary>
	/// 显示选择播放
	/// </summary>
	/// <param name="strContent"></param>
	public void showChoosePanel(ChoosePanel.ChooseOkHandle okcallback, 
		ChoosePanel.ChooseCancelHandle cancelCallback, 
		string strContent, Vector3 iconPos = default(Vector3), 
		string iconNum = "", string strContent2 = "", string TitleLabel = "提示", 
		string OkbtnSpritName = "anniu", string strOK = "确认", string strCancel = "取消", string iconName = "jinbi")
	{
		// The dialog is created with NeedDestroy true, so its name goes to the game state's
		// destroy list when it is created here.
		if (!UIComponent<ChoosePanel>.HasInstance)
		{
			CreateTheUIByName("ChoosePanel",true);
		}
		// InitChoosepanel takes its arguments in a different order from this method (strContent2,
		// strOK, strCancel, TitleLabel, iconNum, iconName, OkbtnSpritName), so a change to either
		// signature must keep this call in step.
		UIComponent<ChoosePanel>.Instance.InitChoosepanel(okcallback, cancelCallback, strContent, iconPos, strContent2, strOK, strCancel, TitleLabel, iconNum, iconName, OkbtnSpritName);
	}

    public void ShowRelogin()
    {
        // Runs the delayed prompt through GameKernel.StartMonoCoroutine rather than this
        // component's own StartCoroutine.
        JALTEVIO.Framework.GameKernel.StartMonoCoroutine(waitShowRelgoin());
    }
    System.Collections.IEnumerator waitShowRelgoin()
    {
        yield return new WaitForSeconds(0.2f);
        // The state is checked only after the 0.2 second wait, so if it has become GS_LOGIN by
        // then, no prompt is shown.
        if (JALTEVIO.Framework.GameKernel.Get<EVBEZA.IGameState>().GetCurGameState() == EVBEZA.EnmGameState.GS_LOGIN)
        {
            yield break;
        }

        // Both buttons do the same thing, which is to set the game state to GS_LOGIN.
        ChoosePanel.ChooseOkHandle OkCallback = delegate()
        {
            JALTEVIO.Framework.GameKernel.Get<EVBEZA.IGameState>().SetGameStateToLogin(EVBEZA.EnmGameState.GS_LOGIN);
        };
        ChoosePanel.ChooseCancelHandle CancelCallback = delegate()
        {
            JALTEVIO.Framework.GameKernel.Get<EVBEZA.IGameState>().SetGameStateToLogin(EVBEZA.EnmGameState.GS_LOGIN);
        };
        UISystem.Instance.showChoosePanel(OkCallback, CancelCallback, "和服务器断开连接，请重新登陆", Vector3.zero);
    }

	/// <summary>
	/// 打开奖励面板
	/// </summary>
	/// <param name="infos"></param>
	public void showAwardPanel(List<AwardInfo> infos)
	{
		// This and the other show helpers below create their screen with NeedDestroy false, so
		// unlike ChoosePanel their names are not added to the game state's destroy list.
		if(!UIComponent<AwardPanel>.HasInstance)
		{
			CreateTheUIByName("AwardPanel");
		}

		// infos goes straight to SetAwardItem, and this method does no null or empty check of its
		// own.
		UIComponent<AwardPanel>.Instance.SetAwardItem(infos);
	}

	/// <summary>
	/// 弹出试炼抽奖界面
	/// </summary>
	/// <param name="infos"></param>
	public void showshilianchouAwardPanel(List<AwardInfo> infos, shilianchouType type)
	{ 
		if (!UIComponent<shilianchouAwardPanel>.HasInstance)
		{
			CreateTheUIByName("shilianchouAwardPanel");
		}

		UIComponent<shilianchouAwardPanel>.Instance.SetAwardItem(infos, type);
	}


	/// <summary>
	/// 显示tips
	/// </summary>
	/// <param name="strContent"></param>
	public void showTip(string strContent)
	{
		if(!UIComponent<Tips>.HasInstance)
		{
			CreateTheUIByName("Tips");
		}
		UIComponent<Tips>.Instance.InitTips(strContent);
	}

	/// <summary>
	/// 显示FixedTips
	/// </summary>
	/// <param name="strContent"></param>
	public void showFixedTip(string strContent)
	{
		if(!UIComponent<FixedTip>.HasInstance)
		{
			CreateTheUIByName("FixedTip");
		}
		UIComponent<FixedTip>.Instance.InitTips(strContent);
	}

	#endregion

	#region Unity 中的方法

	/// <summary>
	/// Registers this object as Instance and builds the table during Awake, before the Start
	/// methods of objects loaded with the scene run.
	/// </summary>
	void Awake()
    {
        m_View = this;
        cachedGo = gameObject;
        if (m_UICamera == null)
        {
            m_UICamera = gameObject.GetComponent<Camera>();
        }
        
		InitThePrefabTable();
    }
	
    void Start()
	{
		if (m_UICamera == null)
		{
			m_UICamera = gameObject.GetComponent<Camera>();
		}	
	}
    #endregion


    #region 设置名字排名的Icon
    public void SetRankingInfo(CompetitionRanking info,UISprite picSprite,UILabel nameLabel)
    {
        XX_cont.RankingConfig projectcfg = GameKernel.Get<EVBEZA.IResBindata>().GetRankingConfig(info.rankingType);
        // The label is the config's decoded Desc followed by StringUtility.GetLoumaNumber of the
        // level. Both byte fields are passed by ref, as UTF8BytesToString's signature requires.
        nameLabel.text = StringUtility.UTF8BytesToString(ref projectcfg.Desc) + StringUtility.GetLoumaNumber(info.rankinglevel);
        picSprite.spriteName = StringUtility.UTF8BytesToString(ref projectcfg.PicDesc);
    }

    public void SetHeadIcon(UISprite picSprite, int headIconId)
    {
        // Id 0 is replaced by 1 before the lookup, so headIconId 0 shows config 1's sprite.
        if (headIconId == 0)
        {
            headIconId = 1;//默认头像
        }
        XX_cont.HeadIconConfig headconfig = GameKernel.Get<EVBEZA.IResBindata>().GetHeadIconCfg(headIconId);
        picSprite.spriteName = StringUtility.UTF8BytesToString(ref headconfig.PicResourese);
    }
    #endregion
}
