/*
 * Client side of the shop and prize exchange. Each Req method sends a JSON request over the
 * Socket.IO connection with the local user's id. Its paired ...Back callback treats errno 0 as
 * success, maps data onto a typed message and hands it to the main menu; otherwise it shows errstr
 * as a tip. Buying takes three steps: ReqBuyShopItem asks for payment parameters,
 * OnBuyShopItemBack saves the prepayid and starts native payment through SdkManager, and CheckBuy
 * asks the server to confirm that prepayid. Initialize subscribes to two push notifications that
 * update money and ranking in the shared role data, and UnInitialize removes them.
 */
using System;
using System.Security.Cryptography;
using LitJson;
using SocketIO;
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;

public class ShopSystem : Iinitializeable, IShopSys
{
	/// <summary>
	/// Set by OnBuyShopItemBack and read by CheckBuy; it holds only the latest order, so a purchase
	/// started before the previous one is confirmed replaces its id.
	/// </summary>
	private string preBuyId;
	private bool isShouchong;

	#region Event
	public event Action<uint, uint> OnGoldChange; 
	#endregion

	#region Required

	public void Initialize()
	{
		// Handlers are keyed by the numeric enum value as a string; UnInitialize removes the same
		// two so they stop running after shutdown.
		SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_MONEY_CHANGE).ToString(), OnMoneyChange);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_RANKING_CHANGE).ToString(), OnRankingScoreChange);
    }

	public void UnInitialize()
	{
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_MONEY_CHANGE).ToString(), OnMoneyChange);
        SocketIOComponent.Instance.Off (((int)NetWorkTypeEnm.NOTIFY_RANKING_CHANGE).ToString(), OnRankingScoreChange);
    }
    #endregion

    #region Call Back

    public void ReqExchangeItemList()
    {
        JsonData msg = new JsonData();

        // JsonData takes the ulong UID as a double; every request below repeats this cast.
        msg ["user_id"] = (double)GameKernel.Get<IDatacenter> ().GetTheRoleData ().UID;

        // if_lead tells the server whether the request is made during the exchange guide step.
        if (GameKernel.Get<IGuidesys> ().GetEnumGuideType () == EnumGuideType.EnumGuideType_duihuan) {
            msg["if_lead"] = true;
        } else {
            msg ["if_lead"] = false;
        }

        SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_EXCHANGE_LIST, msg, OnExchangeItemListBack);
    }

    public void OnExchangeItemListBack(JsonData obj)
    {
        int errno = (int)obj ["errno"];

        if (errno == 0) {
            // data is re-serialized and mapped onto the typed message, so its field names must
            // match the JSON keys.
            CsREQ_EXCHANGE_LIST m_msg = JsonMapper.ToObject<CsREQ_EXCHANGE_LIST> (obj ["data"].ToJson ());

            if (UIMainMenu.HasInstance) {
                UIMainMenu.Instance.OnExchangeBack (m_msg.exchange_info_list);
            }
        } else {
            UISystem.Instance.showTip ((string)obj ["errstr"]);
        }
    }


    public void ReqExchangeRemainInfo(int exchangeId)
    {
        JsonData msg = new JsonData();

        msg ["user_id"] = (double)GameKernel.Get<IDatacenter> ().GetTheRoleData ().UID;

        msg ["exchange_id"] = exchangeId;

        SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_EXCHANGE_REMAIN_INFO, msg, OnExchangeRemainInfoBack);
    }

    public void OnExchangeRemainInfoBack(JsonData obj)
    {
        int errno = (int)obj ["errno"];

        if (errno == 0) {
            CsREQ_EXCHANGE_REMAIN_INFO m_msg = JsonMapper.ToObject<CsREQ_EXCHANGE_REMAIN_INFO> (obj ["data"].ToJson ());

            if (UIMainMenu.HasInstance) {
                UIMainMenu.Instance.OnExchangeRemainInfoBack (m_msg.exchange_remain_info);
            }
        } else {
            UISystem.Instance.showTip ((string)obj ["errstr"]);
        }
    }


    public void ReqDoExchange(int exchangeId)
    {
        JsonData msg = new JsonData();

        msg ["user_id"] = (double)GameKernel.Get<IDatacenter> ().GetTheRoleData ().UID;

        msg ["exchange_id"] = exchangeId;

        SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_DO_EXCHANGE, msg, OnDoExchangeBack);
    }

    public void OnDoExchangeBack(JsonData obj)
    {
        int errno = (int)obj ["errno"];

        if (errno == 0) {
            // Success only shows a tip; the reply returns no item data.
            UISystem.Instance.showTip ("恭喜兑换成功 请在邮箱收取兑换码");
        } else {
            UISystem.Instance.showTip ((string)obj ["errstr"]);
        }
    }


    public void ReqShopItemList()
    {
        JsonData msg = new JsonData();

        msg ["user_id"] = (double)GameKernel.Get<IDatacenter> ().GetTheRoleData ().UID;

        SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_SHOP_ITEM_LIST, msg, OnShopItemListBack);
    }

    public void OnShopItemListBack(JsonData obj)
    {
        int errno = (int)obj ["errno"];

        if (errno == 0) {
            CsREQ_SHOP_ITEM_LIST m_msg = JsonMapper.ToObject<CsREQ_SHOP_ITEM_LIST> (obj ["data"].ToJson ());

            if (UIMainMenu.HasInstance) {
                UIMainMenu.Instance.OnShopListBack (m_msg.shop_info_list);
            }
        } else {
            UISystem.Instance.showTip ((string)obj ["errstr"]);
        }
    }

    public void ReqBuyShopItem(int SgopItemId)
    {
        JsonData msg = new JsonData();
        msg ["user_id"] = (double)GameKernel.Get<IDatacenter> ().GetTheRoleData ().UID;

        msg ["shop_item_id"] = SgopItemId;

        if (SgopItemId == 100) {
            isShouchong = true;
        }

        // Shows the blocking overlay by scaling it to one; OnBuyShopItemBack scales it back to
        // zero before looking at errno, so a failed reply also unblocks the screen.
        UIMainMenu.Instance.zhezhao.transform.localScale= Vector3.one;

        SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_BUY_SHOP_ITEM, msg, OnBuyShopItemBack);
    }

    public void OnBuyShopItemBack(JsonData obj)
    {
        UIMainMenu.Instance.zhezhao.transform.localScale = Vector3.zero;

        int errno = (int)obj ["errno"];

        if (errno == 0) {
            CsREQ_BUY_SHOP_ITEM m_msg = JsonMapper.ToObject<CsREQ_BUY_SHOP_ITEM> (obj ["data"].ToJson ());

            // Saved for CheckBuy, which sends it back for confirmation after the native payment.
            preBuyId = m_msg.prepayid;

            // timestamp is turned into a string because the bridge passes all seven values as
            // strings, in this fixed order.
            SdkManager.Instance.StartBuyWx (m_msg.appid, m_msg.partnerid, m_msg.prepayid, m_msg.package, m_msg.noncestr, m_msg.timestamp.ToString(), m_msg.sign);
        } else {
            UISystem.Instance.showTip ((string)obj ["errstr"]);
        }
    }

    public void CheckBuy()
    {
        JsonData msg = new JsonData();

        msg ["user_id"] = (double)GameKernel.Get<IDatacenter> ().GetTheRoleData ().UID;

        // Sends the prepayid saved by the last OnBuyShopItemBack; before any purchase reply has
        // arrived, it is still null.
        msg ["prepayid"] = preBuyId;

        SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_CHECK_BUY_SHOP_ITEM, msg, OnCheckBuyShopItemBack);
    }

    public void OnCheckBuyShopItemBack(JsonData obj)
    {
		System.Collections.Generic.Dictionary<string, object> m_pram = new System.Collections.Generic.Dictionary<string, object> ();
		m_pram.Add ("uid", GameKernel.Get<IDatacenter>().GetTheRoleData().UID);
		m_pram.Add ("Result", (int)obj["errno"]);

		// The analytics event is logged before errno is checked, so failed confirmations are
		// counted too, with errno as Result.
		TalkingDataGA.OnEvent ("微信支付回来", m_pram);

        int errno = (int)obj ["errno"];

        if (errno == 0) {
            // errno 0 only means the request itself succeeded; data.if_success says whether the
            // payment went through.
            if ((bool)obj ["data"] ["if_success"]) {
                UISystem.Instance.showTip ("购买成功");
				UnityEngine.Debug.LogError ("OnCheckBuyShopItemBack1");

                // Any confirmed purchase, whatever the item, sets the SetShouchong flag, hides its
                // menu entry and the UIshouchong window, then reloads the shop list.
                GameKernel.Get<IActSys>().SetShouchong(true);

				if (UIMainMenu.HasInstance) {
					UIMainMenu.Instance.OnShouchongDisAppear ();
				}
				UnityEngine.Debug.LogError ("OnCheckBuyShopItemBack2");
				if (UIshouchong.HasInstance) {
					UnityEngine.Debug.LogError ("OnCheckBuyShopItemBack3");
					UISystem.Instance.DestroyTheUIByName ("UIshouchong");
				}
				UnityEngine.Debug.LogError ("OnCheckBuyShopItemBack4");
				ReqShopItemList ();
            } else {
                UISystem.Instance.showTip ("购买失败");
            }
        } else {
            UISystem.Instance.showTip ((string)obj ["errstr"]);
        }
    }

    #endregion

    #region Net Event

    public void OnMoneyChange(SocketIOEvent e)
    {
        // Each value is read as int and then cast to uint, so it must fit in int in the JSON; for
        // example, -1 would become 4294967295.
        uint gold = (uint)(int)e.jsondata ["gold"];
        uint diamond = (uint)(int)e.jsondata ["diamond"];
		uint zuanshi = (uint)(int)e.jsondata ["zuanshi"];
		uint yuanbao = (uint)(int)e.jsondata ["yuanbao"];

        GameKernel.Get<IDatacenter> ().GetTheRoleData ().gold = gold;
        GameKernel.Get<IDatacenter> ().GetTheRoleData ().diamond = diamond;
		GameKernel.Get<IDatacenter> ().GetTheRoleData ().yuanbao = yuanbao;
		GameKernel.Get<IDatacenter> ().GetTheRoleData ().zuanshi = zuanshi;

        // Listeners receive only gold and diamond; zuanshi and yuanbao go into role data but are
        // not passed on.
        if (OnGoldChange != null) {
            OnGoldChange (gold, diamond);
        }
    }
    public void OnRankingScoreChange(SocketIOEvent e)
    {
        string jsoninfo = e.jsondata.ToJson();
        // The whole notification is mapped, but only new_rankinfo is used, replacing the ranking
        // in role data.
        CsNOTIFY_RANKING_CHANGE data = JsonMapper.ToObject<CsNOTIFY_RANKING_CHANGE>(jsoninfo);
        GameKernel.Get<IDatacenter>().GetTheRoleData().m_CompetitionRanking = data.new_rankinfo;
    }

    #endregion
}
