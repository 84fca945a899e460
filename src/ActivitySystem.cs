/*
 * Keeps the client's copy of server activities and of lottery state, and drives the main-menu
 * elements tied to them. ReqCurActList sends the user id and hands the reply to ResCurActList.
 * That method replaces the activity list, builds one hidden pop-up per qualifying activity into a
 * queue, then reveals the head of the queue. GetChachedShilianchouInfo and ReqDoShilianchou both
 * store a reply in CachedInfo and call RefreshUI, which turns second counts into the absolute
 * times the getters return. SetShouchong keeps the shouchong flag, the UIshouchong panel and the
 * qiri element's position in step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JALTEVIO.Framework;
using LitJson;
using SocketIO;
using EVBEZA;

public class ActivitySystem : IActSys, Iinitializeable
{
    private List<ActivityInfo> m_actList = new List<ActivityInfo>();
    private bool firstenter = false;
    private bool Ifqiri = true;
    private bool shouchong = false;
    private CsREQ_LOTTERY_INFO CachedInfo = null;
    /// <summary>
    /// Local time reached free_coin_time seconds after the last RefreshUI run. DiamondTime does the
    /// same for free_diamond_time. Both hold DateTime's default until RefreshUI runs with data.
    /// </summary>
    private DateTime CoinTime;
    private DateTime DiamondTime;
    /// <summary>
    /// Hidden pop-up windows waiting to be shown. CheckIfNeedShowOtherUI reveals them one per call,
    /// in the order ShowPopWindow queued them.
    /// </summary>
    private Queue<GameObject> PopWinUi = new Queue<GameObject>();

    public void Initialize()
    {
        SetShouchong(true);
    }

    public void setFirstenter(bool value)
    {
        firstenter = value;
    }

    public bool getFirstenter()
    {
        return firstenter;
    }

    public void UnInitialize()
    {
    }
    //检查是否是首次进入游戏
    public void CheckIfFirstEnter()
    {

    }
    public List<ActivityInfo> GetActList()
    {
        return m_actList;
    }
    public void ReqCurActList()
    {
        JsonData json = new JsonData();
        json["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIO.SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ACT_LIST, json, ResCurActList);
    }
    public void ResCurActList(JsonData obj)
    {
        if ((int)obj["errno"] == 0)
        {
            CsREQ_ACT_LIST msg = JsonMapper.ToObject<CsREQ_ACT_LIST>(obj["data"].ToJson());
            // This only drops references left from an earlier reply, so the queue holds just this
            // list's windows. The GameObjects themselves are not destroyed here.
            PopWinUi.Clear();
            m_actList = msg.activity_list;
            for (int i = 0; i < msg.activity_list.Count; i++)
            {
                ShowPopWindow(msg.activity_list[i]);
            }
            CheckIfNeedShowOtherUI();
            if (UIComponent<UIMainMenu>.HasInstance)
                UIComponent<UIMainMenu>.Instance.SetActivityAppear();
        }
        else
        {
            // Any nonzero errno leaves the old list and queue untouched and shows the server's
            // error text.
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }
    public void ShowPopWindow(ActivityInfo mInfo)
    {
        if (mInfo.IfPopUpWindow == "0")
        {
            return;
        }
        // While any guide type is active, no window is built for any activity. Instead the
        // shouchong flag is cleared and the shouchog button is shown, for every activity in the
        // list.
        if (GameKernel.Get<IGuidesys>().GetEnumGuideType() != EnumGuideType.NONE)
        {
            SetShouchong(false);
            if (UIComponent<UIMainMenu>.HasInstance)
                UIComponent<UIMainMenu>.Instance.shouchog.SetActive(true);
            return;
        }
        GameObject go = null;
        // int.Parse throws on a non-numeric ActivityId. Ids other than 1, 2 and 3 build nothing
        // and leave go null, so nothing is queued.
        switch (int.Parse(mInfo.ActivityId))
        {
            case 1:
                SetShouchong(false);
                if (UIComponent<UIMainMenu>.HasInstance)
                    UIComponent<UIMainMenu>.Instance.shouchog.SetActive(true);
                UISystem.Instance.CreateTheUIByName("UIshouchong", false);
                go = UIComponent<UIshouchong>.Instance.gameObject;
                break;
            case 2:
                UISystem.Instance.CreateTheUIByName("ZhuanpanPanel", false);
                go = UIComponent<ZhuanpanPanel>.Instance.gameObject;
                break;
            case 3:
                UISystem.Instance.CreateTheUIByName("SevenDayPanel", true);
                go = UIComponent<SevenDayPanel>.Instance.gameObject;
                break;
        }
        if (go != null)
        {
            // Created windows start hidden and are only activated when CheckIfNeedShowOtherUI
            // dequeues them. ShowUI is later called on the PopUpWindow component added here.
            go.SetActive(false);
            PopWinUi.Enqueue(go);
            go.AddComponent<PopUpWindow>();
        }
    }
    public void CheckIfNeedShowOtherUI()
    {
        if (PopWinUi.Count <= 0)
        {
            return;
        }
        if (PopWinUi.Peek() != null)
        {
            GameObject go = PopWinUi.Dequeue();
            go.SetActive(true);
            go.GetComponent<PopUpWindow>().ShowUI();
        }
    }

    /// <summary>
    /// Example: SetShouchong(true) destroys an existing UIshouchong panel and puts qiri at x = 397.
    /// SetShouchong(false) keeps the panel and puts qiri at x = 498. Each step is skipped when its
    /// UI instance does not exist.
    /// </summary>
    public void SetShouchong(bool value)
    {
        shouchong = value;
        if (UIComponent<UIshouchong>.HasInstance && shouchong)
            UISystem.Instance.DestroyTheUIByName("UIshouchong");
        if (!shouchong && UIComponent<UIMainMenu>.HasInstance)
            UIComponent<UIMainMenu>.Instance.qiri.transform.localPosition = new Vector3(498.0f, 0.0f, 0.0f);
        if (shouchong && UIComponent<UIMainMenu>.HasInstance)
            UIComponent<UIMainMenu>.Instance.qiri.transform.localPosition = new Vector3(397.0f, 0.0f, 0.0f);
    }

    public void SetQiri(bool value)
    {
        Ifqiri = value;
    }

    public bool getqiri()
    {
        return Ifqiri;
    }

    public bool GetShouchong()
    {
        return shouchong;
    }

    public System.DateTime GetFreeCoinDatetime()
    {
        return CoinTime;
    }

    public System.DateTime GetFreeDiamondDatetime()
    {
        return DiamondTime;
    }

    public CsREQ_LOTTERY_INFO ChachedShilianchouInfo()
    {
        return CachedInfo;
    }

    public void GetChachedShilianchouInfo()
    {
        JsonData json = new JsonData();
        json["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIO.SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_LOTTERY_INFO, json, (JsonData obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                CachedInfo = JsonMapper.ToObject<CsREQ_LOTTERY_INFO>(obj["data"].ToJson());
                RefreshUI();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    public void RefreshUI()
    {
        if (CachedInfo != null)
        {
            // Times are counted from the moment this runs. Example: free_coin_time = 120 gives a
            // CoinTime two minutes after this call.
            CoinTime = System.DateTime.Now.AddSeconds(CachedInfo.free_coin_time);
            DiamondTime = System.DateTime.Now.AddSeconds(CachedInfo.free_diamond_time);
            if (UIComponent<UIMainMenu>.HasInstance)
            {
                UIComponent<UIMainMenu>.Instance.OnShilianchouRefresh(CachedInfo);
                UIComponent<UIMainMenu>.Instance.m_shilianchouUI.RefreshUI();
            }
        }

    }

    public void ReqDoShilianchou(LotteryType lotterytype, shilianchouType shilianchouType)
    {
        JsonData json = new JsonData();
        json["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        // Only lottery_type goes to the server; shilianchouType is only passed on to the award
        // panel.
        json["lottery_type"] = (int)lotterytype;
        SocketIO.SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_MAKE_LOTTERY, json, (JsonData obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                CsREQ_MAKE_LOTTERY msg = JsonMapper.ToObject<CsREQ_MAKE_LOTTERY>(obj["data"].ToJson());
                CachedInfo = new CsREQ_LOTTERY_INFO();
                CachedInfo.free_coin_time = msg.free_coin_time;
                CachedInfo.free_diamond_time = msg.free_diamond_time;
                CachedInfo.next_diamond_coin_num = msg.next_diamond_coin_num;
                CachedInfo.next_prize_coin_num = msg.next_prize_coin_num;

                RefreshUI();

                if (msg.award_list.Count > 0)
                    UISystem.Instance.showshilianchouAwardPanel(msg.award_list, shilianchouType);
            }
            else
            {
                // On failure the lottery info is refetched through the IActSys registered in
                // GameKernel. Then any open award panel is closed and the error text is shown.
                GameKernel.Get<IActSys>().GetChachedShilianchouInfo();
                if (UIComponent<shilianchouAwardPanel>.HasInstance)
                    UIComponent<shilianchouAwardPanel>.Instance.OnClose();
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }
}
