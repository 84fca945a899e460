/*
 * Runs the random-match screen. Start subscribes OnMatchPersonNumNotify to the
 * matched-person-count event, and OnDestroy removes that handler. Starting a match shows the
 * zhezhao mask and sends the user id; the reply swaps the start and quit buttons. Quitting asks
 * for confirmation first, and ClickQuitMatch restores the starting state.
 */
using UnityEngine;
using System.Collections.Generic;
using SocketIO;
using JALTEVIO.Framework;
using LitJson;

public class UIjingdian : UIComponent<UIjingdian>
{
	public GameObject StartMatchBtn;
	public GameObject QuitmatchBtn;
	public GameObject zhezhao;
	public UILabel MatchedNumLabel;
	public GameObject shijianxiangqing;
	public GameObject guizexiangqing;
	public GameObject jianglixiangqing;
	public UISlider m_slider;
	// Use this for initialization
	void Start () {
		// The socket event name is the enum's integer value as a string.
		SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_MATCHED_PERSON_NUM).ToString(),OnMatchPersonNumNotify);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnDestroy(){
		// Off gets the same name and handler as Start, so the handler is removed.
		SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_MATCHED_PERSON_NUM).ToString(),OnMatchPersonNumNotify);

	}

	public void OnclickStartMatch(){
		// The mask stays up until OnClickPVEBack hides it on either outcome.
		zhezhao.SetActive(true);
		Dictionary<string,JSONObject> infoDic = new Dictionary<string,JSONObject>();
		infoDic.Add("user_id",JSONObject.Create((long)GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData().UID));
		JSONObject data = new JSONObject(infoDic);
		SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ENTER_RANDOM_MATCH, data, OnClickPVEBack);
	}

	public void OnClickshijianxiangqing(){
		shijianxiangqing.gameObject.SetActive(true);
	}

	public void OnClickguizexiangqing(){
		guizexiangqing.gameObject.SetActive(true);
	}

	public void OnClickjiangliXiangqing(){
		jianglixiangqing.gameObject.SetActive(true);
	}

	public void OnCloseshijianxiangqing(){
		shijianxiangqing.gameObject.SetActive(false);
	}

	public void OnCloseguizexiangqing(){
		guizexiangqing.gameObject.SetActive(false);
	}

	public void OnClosejiangliXiangqing(){
		jianglixiangqing.gameObject.SetActive(false);
	}

	public void OnClickPVEBack(JSONObject obj){
		if(obj["errno"].n == 0)
		{
			// Only touches the buttons if this screen still exists when the reply arrives.
			if(UIjingdian.HasInstance){
				QuitmatchBtn.SetActive(true);
				StartMatchBtn.SetActive(false);
				zhezhao.SetActive(false);
			
				
			}
		}
		else
		{
			// On failure the mask set in OnclickStartMatch is hidden again.
			if(UIjingdian.HasInstance){
				zhezhao.SetActive(false);
			}
			Debug.LogError(obj["errstr"].str);
		}
	}

	public void OnMatchPersonNumNotify(SocketIOEvent e){
		m_slider.gameObject.SetActive(true);
		int num = (int)e.data["person_num"].n;
		// The slider is filled by matched count over 2: one player gives 0.5, two give 1.0.
		m_slider.value = num/2.0f;
		MatchedNumLabel.text = num.ToString();
	}

	public void OnclickQuitMatch(){
		// Runs only when the player confirms; it shows the mask and sends the quit request with
		// the user id.
		ChoosePanel.ChooseOkHandle onOk = delegate() {
			zhezhao.SetActive(true);
			Dictionary<string,JSONObject> infoDic = new Dictionary<string,JSONObject>();
			infoDic.Add("user_id",JSONObject.Create((long)GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData().UID));
			JSONObject data = new JSONObject(infoDic);
			SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_QUIT_RANDOM_MATCH, data, ClickQuitMatch);			
		};
		
		ChoosePanel.ChooseCancelHandle onCancel  = delegate() {
			return;
		};
		UISystem.Instance.showChoosePanel(onOk,onCancel,"是否决定退出匹配？",Vector3.zero,string.Empty, string.Empty,"提示","anniu","确认","取消","jinbi");

	}

	/// <summary>
	/// On success, clears the slider and count label and restores the start button; on failure,
	/// only hides the mask.
	/// </summary>
	public void ClickQuitMatch(JSONObject obj){
		if(obj["errno"].n == 0)
		{
			QuitmatchBtn.SetActive(false);
			StartMatchBtn.SetActive(true);
			m_slider.gameObject.SetActive(false);
			zhezhao.SetActive(false);
			MatchedNumLabel.text = string.Empty;
			UISystem.Instance.showTip("您已经退出匹配金币会退回您的帐户");

		}
		else
		{
			zhezhao.SetActive(false);
			Debug.LogError(obj["errstr"].str);
		}
	}


	public void OnclickBackToMainmenu(){
		// Creates the main menu before destroying this screen.
		UISystem.Instance.CreateTheUIByName("UIMainMenu",false);
		UISystem.Instance.DestroyTheUIByName("UIjingdian");
	}

	public void OnClickQuitMatch(){

	}

}
