/*
 * Drives the login screen. Start shows the account login window, or a welcome-back name and start
 * button if a saved user name exists. OnClickLogin and OnStartGame each send a LOGIN_SERVER
 * request answered by OnLoginBack1. On errno 0, OnLoginBack1 fills the role data, fashion, talents
 * and attributes and switches to loading the main menu. On errno 1 it offers a new-version
 * download, and any other errno is logged. The Weixin methods call SdkManager, and OnWXcallBack
 * and OnQuitWxAccountBack update the panel and role data when the SDK reports back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;
using Framework = JALTEVIO.Framework;

using LitJson;
using SocketIO;

public class UILogin : UIComponent<UILogin> {

	public UILabel	InputId;

	public GameObject WinLogin;
	public GameObject  wxLogin;
	public GameObject  wxQuitAccount;
	public GameObject  wxStartGameBtn;

	public UILabel nameLabel;
	public UILabel LabelVersion;
	string VersionStr;
	public UILabel label;

	void Start () {

		// Removes the waiting screen if it is still open.
		if(UIComponent<UIWaitingLogin>.HasInstance)
			UISystem.Instance.DestroyTheUIByName("UIWaitingLogin");
		AudioSystem.Instance.PlayBgm();
		SetVersion();
		
		Dictionary<string,object> dic=new Dictionary<string, object>();
		dic.Add("device_model",SystemInfo.deviceModel);
		// Sends an analytics event that carries the device model.
		TalkingDataGA.OnEvent("刚刚进入游戏",dic);
		WinLogin.SetActive (true );
		wxLogin.SetActive (false);
		nameLabel.gameObject.SetActive (false);
		// A saved user name hides the login window and shows the welcome text with the role name
		// instead.
		if(Framework.GameKernel.Get<ISettingSys> ().CheckUserName ()){
			WinLogin.SetActive (false );
			wxStartGameBtn.SetActive(true);
			nameLabel.gameObject.SetActive(true);
			nameLabel.text="欢迎回来 [3ed0ef]"+Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_strName+"[-] ";
		}else{
			WinLogin.SetActive(true );
		}
	}
	
	
	
	
	public void SetVersion()
	{
		// The version comes from the MainVersion text asset. VersionStr is sent in OnClickLogin's
		// request, so Start must run first.
		TextAsset asset =Resources.Load ("MainVersion") as TextAsset;
		VersionStr= asset.text;
		LabelVersion.text = "版本号：[00ff00]"+VersionStr+"[-]";
	}
	
	public void OnClickLogin(){
		// A user name is created only when none is stored yet.
		if(!Framework.GameKernel.Get<ISettingSys>().CheckUserName()){
			Framework.GameKernel.Get<ISettingSys>().SetUserName();
		}else{
		}
		
		Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_strHeadImageUrl="http://avatar.example/default/0";
		// The device's unique identifier serves as the openId for this login path.
		Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_openId=SystemInfo.deviceUniqueIdentifier.ToString();

		JsonData jsonInfo = new JsonData ();
		jsonInfo ["device_token"] = SystemInfo.deviceUniqueIdentifier.ToString();
		jsonInfo ["account_type"] = (int)2;
		jsonInfo ["nick_name"] = Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_strName;
		jsonInfo ["head_img_url"] =Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_strHeadImageUrl;
		jsonInfo ["system_version"] = SdkManager.Instance.GetVersion();
		jsonInfo ["device_model"] = SystemInfo.deviceModel;
		jsonInfo ["device_name"] = SystemInfo.deviceName;
		jsonInfo ["account"] = Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_openId;
		// Non-empty text in label replaces both account and device_token in the request.
		if(label.text!=string.Empty&&label.text!=null){
			jsonInfo ["account"] = label.text;
			jsonInfo ["device_token"] = label.text;
		}
		jsonInfo ["chanel"] = Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_openId;
		jsonInfo ["version"] = VersionStr;
		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.LOGIN_SERVER, jsonInfo, OnLoginBack1, false);	// 请求登录
		Dictionary<string,object> dic=new Dictionary<string, object>();
		dic.Add("nick_name",Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName);
		TalkingDataGA.OnEvent("请求进入游戏",dic);
	}

	public void OnLoginBack1(JsonData obj){
		// errno 0 means success, and the role data is rebuilt from the data field.
		if((int)obj ["errno"]==0){
			
			CsLoginBack jsonInfo = JsonMapper.ToObject<CsLoginBack> (obj ["data"].ToJson ());
			// The role id list is cleared first so its entries come only from this response.
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().mRoleInfoList.Clear();
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().UID =jsonInfo.playerBaseInfo.id;
			// uint.Parse throws on a negative or non-numeric gold or diamond string.
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().gold =uint.Parse(jsonInfo.playerBaseInfo.gold);
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().diamond =uint.Parse(jsonInfo.playerBaseInfo.diamond);
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_strName = jsonInfo.playerBaseInfo.name;
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().zuanshi=jsonInfo.playerBaseInfo.zuanshi;
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().yuanbao=jsonInfo.playerBaseInfo.yuanbao;
			TDGAAccount.SetAccount( Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID.ToString()).SetAccountName( Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName);
			Framework.GameKernel.Get<IFashionSys>().InitSelfFashion(jsonInfo.fashion_list);
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().curRoleInfo=int.Parse(jsonInfo.playerBaseInfo.cur_role);
			for(int i=0;i<jsonInfo.role_list.Count;i++)
			{
				Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().mRoleInfoList.Add(jsonInfo.role_list[i].id);
			}
			for(int i=0;i<jsonInfo.item_list.Count;i++)
			{
				Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().mBattleItemList.Add(jsonInfo.item_list[i].id, jsonInfo.item_list[i].level);
				Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().mBattleItemInfoList.Add(jsonInfo.item_list[i]);
			}
			Framework.GameKernel.Get<ISkillsys>().InitRoleTalentInfoList(jsonInfo.role_talent_list);
			// Attributes are built once the role, item, fashion and talent data above are in
			// place.
			Framework.GameKernel.Get<IDatacenter> ().BuildSelfAttribute();
			Framework.GameKernel.Get<IActSys>().setFirstenter(true);
			Framework.GameKernel.Get<IGameState> ().SetGameState (EnmGameState.GS_LOAD_MAIN_MENU, true, true, false);
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData ().IfBindWx = jsonInfo.if_bind_wx;
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData ().IfNew = jsonInfo.if_new_comer;
			// New players are put on the jingdianmoshi guide type.
			if (jsonInfo.if_new_comer) Framework.GameKernel.Get<IGuidesys> ().SetEnumGuideType (EnumGuideType.EnumGuideType_jingdianmoshi);
			// timeStamp is read as a string, parsed to int, and used to set the clock offset.
			StringUtility.SetTimestampOffset(int.Parse((string)obj ["timeStamp"]));

			Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().headIconId = jsonInfo.head_icon_id;
			Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().m_CompetitionRanking = jsonInfo.rankinfo;
		}else if((int)obj ["errno"] == 1)
		{
			// On errno 1, errstr is opened as a URL on confirm, and cancel quits the application.
			ChoosePanel.ChooseOkHandle UpdateCallBack =  delegate{
				Application.OpenURL((string)obj ["errstr"]);
			};
			ChoosePanel.ChooseCancelHandle Cancel = delegate{
				Application.Quit();
			};
			UISystem.Instance.showChoosePanel(UpdateCallBack,Cancel,"有新版本,是否马上下载？",Vector3.zero,string.Empty, string.Empty,"提示","anniu","确认","取消","jinbi");
		}else{
			// Any other errno only logs errstr.
			Debug.LogError (obj ["errstr"].ToJson());
		}
	}
	
	public void OnWeixinPreLogin(){
		SdkManager.Instance.weiinPreLogin();
	}
	
	public void OnWeixinLogin(){
		SdkManager.Instance.WxLogin ();
	}
	
	public void OnWXcallBack(string jsonStr){
		
		// An empty callback string changes nothing on the panel or in the role data.
		if(jsonStr!=string.Empty){
			JSONObject obj = new JSONObject(jsonStr);
			Debug.LogError (obj["openid"].str);
			Debug.LogError (obj["nickname"].str);
			/*
			 *此处底层回调多写了个\
			 *要先转换成真正的图片字符串
			 */
			Debug.LogError (obj["headimgurl"].str);
			
			nameLabel.gameObject.SetActive(true);
			wxQuitAccount.SetActive(true);
			wxStartGameBtn.SetActive(true);
			wxLogin.SetActive(false);
			
			nameLabel.text=obj["nickname"].str+",欢迎回来";
			
			// Removing backslashes turns a\/b into a/b before the URL is stored.
			string headUrl=obj["headimgurl"].str.Replace ("\\","");
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_strHeadImageUrl=headUrl;
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_strName=obj["nickname"].str;
			Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_openId=obj["openid"].str;
			
		}else{
		}
		
		Debug.LogError ("OnWXcallBack end");
	}
	
	/// <summary>
	/// Unlike OnClickLogin, this request has no version, device model, device name or chanel fields
	/// and does not use label.
	/// </summary>
	public void OnStartGame(){
		JsonData jsonInfo = new JsonData ();
		jsonInfo ["account"] = Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_openId;
		jsonInfo ["device_token"] = SystemInfo.deviceUniqueIdentifier.ToString();
		jsonInfo ["account_type"] = 2;
		jsonInfo ["nick_name"] =	Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_strName;
		
		jsonInfo ["head_img_url"] = Framework.GameKernel.Get<IDatacenter> ().GetTheRoleData().m_strHeadImageUrl;
		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.LOGIN_SERVER, jsonInfo, OnLoginBack1, false);	// 请求登录
	}
	
	public void OnQuitWxAccount(){
		SdkManager.Instance.QuitWx ();
	}
	/// <summary>
	/// Returns the panel to its logged-out state, showing only the Weixin login button.
	/// </summary>
	public void OnQuitWxAccountBack(){
		wxQuitAccount.SetActive(false);
		wxStartGameBtn.SetActive(false);
		wxLogin.SetActive(true);
		nameLabel.text=string.Empty;
		nameLabel.gameObject.SetActive(false);
	}
	
}
