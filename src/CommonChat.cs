/*
 * Keeps the world chat: it loads the default pinned message and the loudspeaker count from the
 * server, listens for new-message pushes, and buys loudspeakers. Pushed messages are split into
 * system, pinned and normal. Pinned ones queue and each shows for 15 seconds before the default
 * returns. Normal and system messages are cached, up to 50, and forwarded to the full ChatUI when
 * it exists, which gets the cache, count and pinned message when opened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EVBEZA;
using SocketIO;
using JALTEVIO.Framework;
using LitJson;

public class CommonChat : MonoBehaviour {
	public UILabel labetInput;
	public UIInput input;
	public UILabel hornNumLabel;

	public GameObject LabelTop1;
	public GameObject LabelTop2;
	public UIGrid msgGrid;
	public GameObject msgElement;
	public GameObject SystemmsgElement;


	/// <summary>
	/// True while a pinned message is on show; it stops the next queued one from replacing it.
	/// </summary>
	private bool changeFlag1 = false;
	private bool changeFlag2 = false;
	private float WaitTime1 = 0;
	private float WaitTime2 = 0;
	private CSCommonMsg TopCachedMsg;

	/// <summary>
	/// Pinned messages waiting their turn, shown one at a time in arrival order.
	/// </summary>
	private Queue<NOTIFY_COMMON_MSG> msgTopQueue = new Queue<NOTIFY_COMMON_MSG>();

	public const int HornPrice = 100;
	public int hornNum;

	public GameObject GoBuyHoen;
	public UILabel hornBuyNumLabel;
	public UILabel hornBuyCoinLabel;
	private int hornBuyNum = 1;

	public CSCommonMsg DefaltMsg1;

	/// <summary>
	/// The most recent 50 non-pinned messages, oldest first, handed to ChatUI when it opens.
	/// </summary>
	List<NOTIFY_COMMON_MSG>  CachedMsg = new List<NOTIFY_COMMON_MSG>();
	// Use this for initialization
	void Start () {
		// Unsubscribed with the same handler in OnDestroy, so pushes don't reach a destroyed
		// object.
		SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_COMMON_MSG).ToString(),OnNoticeNewCommonMsg); 
	
		RefreshUI();
	}
	
	// Update is called once per frame
	void Update () {

		if(msgTopQueue.Count  > 0  && !changeFlag1)
		{
			changeFlag1 = true;
			NOTIFY_COMMON_MSG info = msgTopQueue.Dequeue();
			TopCachedMsg = info.chat_msg;

			if( UIComponent<ChatUI>.HasInstance)
				UIComponent<ChatUI>.Instance.RefreshTop(TopCachedMsg);

			LabelTop1.GetComponent<CommonMsgElement>().InitCommon(info.chat_msg);
			// Each pinned message stays 15 seconds, counted down with deltaTime below.
			WaitTime1 = 15;
		}

		if(changeFlag1)
		{
			WaitTime1 -=Time.deltaTime;
			if(WaitTime1 <= 0)
			{
				changeFlag1 = false;
				WaitTime1 =0;
				// When time runs out the default message comes back, and the next queued message
				// can take over on the next frame.
				TopCachedMsg = DefaltMsg1;

				if( UIComponent<ChatUI>.HasInstance)
					UIComponent<ChatUI>.Instance.RefreshTop(TopCachedMsg);
				
				LabelTop1.GetComponent<CommonMsgElement>().InitCommon(DefaltMsg1);
			}
		}

	}

	void OnDestroy()
	{
		SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_COMMON_MSG).ToString(),OnNoticeNewCommonMsg); 
	}

	public void RefreshUI()
	{
		JsonData msgdata = new JsonData ();
		msgdata 		["user_id"]	  	= 	GameKernel.Get<IDatacenter>().GetTheRoleData().UID;

		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_GET_COMMON_MSG_INFO, msgdata, (obj)=> 
			{
				int errno = (int)obj["errno"];

				if(errno == 0)
				{
					CsREQ_SEND_COMMON_MSG	sendmsg=	LitJson.JsonMapper.ToObject<CsREQ_SEND_COMMON_MSG>(obj["data"].ToJson());
					DefaltMsg1 = sendmsg.chat_msg1;
					


					// The cached pinned message is shared with ChatUI so it shows the same top
					// line.
					TopCachedMsg = DefaltMsg1;
					
					if( UIComponent<ChatUI>.HasInstance)
						UIComponent<ChatUI>.Instance.RefreshTop(TopCachedMsg);
					
					LabelTop1.GetComponent<CommonMsgElement>().InitCommon(DefaltMsg1);

					hornNum = sendmsg.horn_num;
					
					hornNumLabel.text = sendmsg.horn_num.ToString();
					
				}
				else
				{
					UISystem.Instance.showTip("" + (string)obj["errstr"]);
				}
			}, false);
	}

	void OnNoticeNewCommonMsg(SocketIOEvent e)
	{
		string str = e.jsondata.ToJson();
		NOTIFY_COMMON_MSG msg = JsonMapper.ToObject<NOTIFY_COMMON_MSG>(str);

		// System messages also go to the main-menu notice and use their own row prefab; this takes
		// priority over the pinned flag.
		if(msg.if_system)
		{
			if(UIComponent<UIMainMenu>.HasInstance)
				UIComponent<UIMainMenu>.Instance.AddNoticMsg(msg.chat_msg.msgStr);
			
			var go = NGUITools.AddChild(msgGrid.gameObject, SystemmsgElement);
			go.GetComponent<CommonMsgElement>().InitCommon(msg.chat_msg);
			
			msgGrid.Reposition();
		}
		else if(msg.if_top)
		{
			msgTopQueue.Enqueue(msg);
		}
		else
		{
			var go = NGUITools.AddChild(msgGrid.gameObject, msgElement);		
			
			go.GetComponent<CommonMsgElement>().InitCommon(msg.chat_msg);
			
			msgGrid.Reposition();
		}


		if(msg.if_top == false)
		{

			CachedMsg.Add(msg);
			
			// Keeps the cache at 50 by dropping the oldest entry.
			if(CachedMsg.Count > 50)
			{
				CachedMsg.RemoveAt(0);
			}
            if (UIComponent<ChatUI>.HasInstance)
                UIComponent<ChatUI>.Instance.OnNewMsg(msg);
		}

	}

	public void OnClickCloseLababuy()
	{
		hornBuyNum = 1;
		hornBuyNumLabel.text = "1";
		hornBuyCoinLabel.text = HornPrice.ToString();
		GoBuyHoen.SetActive(false);
	}

	public void OnAddHornNuy()
	{
		// The quantity rises only while the next value is below HornPrice, so it stays between 1
		// and 99. The cost shown is 100 per horn, so 3 horns cost 300.
		if(hornBuyNum+1 <(int) HornPrice  && (hornBuyNum+1 >0) )
		{
			hornBuyNum += 1;
			hornBuyNumLabel.text = hornBuyNum.ToString();
			hornBuyCoinLabel.text = (HornPrice*hornBuyNum).ToString();
		}
	}

	public void OnDeleteHornNuy()
	{
		if(hornBuyNum - 1<(int) HornPrice  && (hornBuyNum-1 >0) )
		{
			hornBuyNum -= 1;
			hornBuyNumLabel.text = hornBuyNum.ToString();
			hornBuyCoinLabel.text = (HornPrice*hornBuyNum).ToString();
		}
	}

	public void OnClickBuyHorn()
	{
		int boughtNum = hornBuyNum;
		JsonData msgdata = new JsonData ();
		msgdata 		["user_id"]	  	= 	GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		msgdata 		["horn_buy_num"]	  	= 	hornBuyNum;


		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_BUY_HORN, msgdata, (obj)=> 
			{
				int errno = (int)obj["errno"];
				if(errno == 0)
				{
					// The count is raised locally by the amount bought, not re-read from the
					// server.
					hornNum += boughtNum;
					hornNumLabel.text = hornNum.ToString();
				}
				else
				{
					UISystem.Instance.showTip("" + (string)obj["errstr"]);
				}
			}, false);
	}

	public void OnClickBigChat()
	{

		// Creates ChatUI on demand, then passes in the cache, the horn count and this panel.
		if(!UIComponent<ChatUI>.HasInstance)
			UISystem.Instance.CreateTheUIByName("ChatUI", true);

		UIComponent<ChatUI>.Instance.InitUi(CachedMsg,hornNum,this);
		UIComponent<ChatUI>.Instance.RefreshTop(TopCachedMsg);
	}
}
