/*
 * Shows a seven-day login reward panel. Start requests the day info from the server. The reply
 * either closes the panel when whichDay is 8 or more, or passes the data to RefreshUI, which
 * styles the seven entries of DayInfos as past, today and future. selfInfo holds that reply, and a
 * claim sends its whichDay and, on success, shows today's award from it, so a claim needs an
 * earlier info reply. ShowUI plays the scale-in tween and stores a callback for closing.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;
using EVBEZA;

public class SevenDayPanel : UIComponent<SevenDayPanel> {
    public List<GameObject> DayInfos;
    CsREQ_SEVEN_DAY_INFO selfInfo;
    public GameObject huanrao;
    public TweenScale ts;
    /// <summary>
    /// Set by ShowUI and run on both close paths: the close button, and the server reporting that
    /// whichDay is past seven.
    /// </summary>
    EventDelegate CloseCallBack;

    void Start()
    {
        ReqGetSevendayInfo();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickClose()
    {
        GameKernel.Get<IActSys>().CheckIfNeedShowOtherUI();
        if (CloseCallBack != null) CloseCallBack.Execute();
        UISystem.Instance.DestroyTheUIByName("SevenDayPanel");
    }

    public void ShowUI(EventDelegate actionCallBack)
    {
        ts.from = new Vector3(0, 0, 0);
        ts.to = new Vector3(1, 1, 1);
        ts.duration = 1;
        ts.ResetToBeginning();
        ts.PlayForward();
        CloseCallBack = actionCallBack;
    }

    void RefreshUI(CsREQ_SEVEN_DAY_INFO msg)
    {
        selfInfo = msg;

        // whichDay counts from 1, so index whichDay - 1 is today. With whichDay 3, indices 0 and 1
        // are past days, 2 is today and 3 to 6 are future.
        for (int i = 0; i < msg.whichDay - 1; i++)
        {
            DayInfos[i].GetComponentInChildren<AwardItem>().Init(msg.award_list[i], false);
            DayInfos[i].GetComponentInChildren<AwardItem>().ItemSprit.color = new Color(1, 1, 1, 1);
            DayInfos[i].transform.FindChild("zhezhao").localScale = Vector3.one;
        }

        DayInfos[msg.whichDay - 1].GetComponentInChildren<AwardItem>().Init(msg.award_list[msg.whichDay - 1], false);
        // Only today's item gets its collider enabled here, so it is the one set up to take
        // clicks.
        DayInfos[msg.whichDay - 1].GetComponentInChildren<AwardItem>().GetComponent<BoxCollider>().enabled = true;
        // If today's login is already recorded, today's zhezhao is shown at full scale like the
        // past days and huanrao is hidden. Otherwise huanrao is moved under today's entry,
        // enlarged, and zhezhao is collapsed to zero scale.
        if (msg.today_login == true)
        {
            DayInfos[msg.whichDay - 1].transform.FindChild("zhezhao").localScale = Vector3.one;
            huanrao.gameObject.SetActive(false);
        }
        else
        {
            huanrao.gameObject.SetActive(true);
            huanrao.transform.SetParent(DayInfos[msg.whichDay - 1].transform);
            huanrao.transform.localPosition = Vector3.one;
            huanrao.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            DayInfos[msg.whichDay - 1].transform.FindChild("zhezhao").localScale = Vector3.zero;
        }
        // Future days run up to index 6, so DayInfos and award_list both need at least seven
        // entries.
        for (int i = msg.whichDay; i < 7; i++)
        {
            DayInfos[i].GetComponentInChildren<AwardItem>().Init(msg.award_list[i], false);
            DayInfos[i].GetComponentInChildren<AwardItem>().ItemSprit.color = new Color(0, 1, 1, 1);
            DayInfos[i].transform.FindChild("zhezhao").localScale = Vector3.zero;
        }

    }

    public void OnClickLingqu()
    {
        JsonData jd = new JsonData();
        jd["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jd["whichDay"] = selfInfo.whichDay;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_GET_SEVEN_DAY_AWARD, jd, ResSevenAward, false);
    }

    public void ResSevenAward(JsonData obj)
    {
        if ((int)obj["errno"] == 0)
        {
            // On success today's entry is put into the same state RefreshUI gives an already
            // recorded day, and only today's award is passed to the award panel.
            DayInfos[selfInfo.whichDay - 1].transform.FindChild("zhezhao").localScale = Vector3.one;
            huanrao.gameObject.SetActive(false);
            List<AwardInfo> reward = new List<AwardInfo>();
            reward.Add(selfInfo.award_list[selfInfo.whichDay - 1]);
            UISystem.Instance.showAwardPanel(reward);
        }
        else
        {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

    public void OnClickLingquDown()
    {
        OnClickLingqu();
    }
    public void ReqGetSevendayInfo()
    {
        JsonData jd = new JsonData();
        jd["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_SEVEN_DAY_INFO, jd, ResSevenDayInfo, false);
    }

    public void ResSevenDayInfo(JsonData obj)
    {
        if ((int)obj["errno"] == 0)
        {
            CsREQ_SEVEN_DAY_INFO msg = JsonMapper.ToObject<CsREQ_SEVEN_DAY_INFO>(obj["data"].ToJson());

            // A whichDay past seven closes the panel, hides qiri on the main menu when that menu
            // exists, and reports SetQiri(false) to IActSys before running the close callback.
            if (msg.whichDay >= 8)
            {
                if (UIMainMenu.HasInstance)
                    UIMainMenu.Instance.qiri.gameObject.SetActive(false);
                GameKernel.Get<IActSys>().SetQiri(false);
                if (CloseCallBack != null) CloseCallBack.Execute();
                UISystem.Instance.DestroyTheUIByName("SevenDayPanel");
            }
            else
            {
                RefreshUI(msg);
            }
        }
        else
        {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

}
