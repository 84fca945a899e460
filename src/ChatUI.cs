/*
 * Drives the public chat window: a message grid, a pinned top message, a horn counter, an
 * add-friend popup and a horn purchase panel. InitUi loads cached messages and keeps the horn
 * count and a CommonChat reference. Every later change to the horn count is copied into that
 * CommonChat, so both views agree. Incoming messages arrive through OnNewMsg, while SendCommonMsg
 * only sends and, for horn messages, spends one horn on success.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;
using EVBEZA;


public class ChatUI : UIComponent<ChatUI>
{
    /// <summary>
    /// Multiplier for the purchase panel's second label: each counted unit is shown as 100 there,
    /// so a count of 3 displays 300.
    /// </summary>
    public const float DUIHUAN_SCALE = 100f;
    public CommonMsgElement TopMsg;

    public GameObject SystemElement;

    public GameObject SelfEmement;

    public GameObject OthersElement;

    public UIGrid MsgGrid;

    public UILabel hornNumLabel;

    public GameObject BuyHorn;

    /// <summary>
    /// Horn count, mirrored into smallchat; SendCommonMsg refuses horn messages while it is zero or
    /// below.
    /// </summary>
    private int hornNum;
    private CommonChat smallchat;

    public UILabel labetInput;
    public UIInput input;


    private CommonMsgElement selectMsg;
    public GameObject AddFreiendGo;
    public Transform SuitAddfreiend;
    public UILabel AddfriendNameLabel;
    public UILabel AddfriendRankingLabel;

    public UISprite addfriendHeadIcon;
    public UISprite AddfriendspritHeadIcon;
    public UISprite AddfriendRanking;

    /// <summary>
    /// Purchase counter. The add and subtract buttons keep it between 0 and the role's yuanbao
    /// value, and it is sent as horn_buy_num.
    /// </summary>
    private int curDuihuanYuanbao;
    public UILabel duihuanYuanbaoLabel;
    public UILabel duihuanZuanshiLabel;


    public void InitUi(List<NOTIFY_COMMON_MSG> CachedMsg,int _hornNum,CommonChat chatSmall)
    {
        while (MsgGrid.transform.childCount > 0)
        {
            DestroyImmediate(MsgGrid.transform.GetChild(0).gameObject);
        }
        smallchat = chatSmall;
        hornNum = _hornNum;
        hornNumLabel.text = "X" + _hornNum;
        int selfid = (int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        // Each message uses one of three prefabs: system when if_system is set, self when the
        // sender id equals the player's UID, and others otherwise.
        for (int i = 0; i < CachedMsg.Count; i++)
        {
            //System
            if (CachedMsg[i].if_system)
            {
                GameObject item = NGUITools.AddChild(MsgGrid.gameObject, SystemElement);
                item.GetComponent<CommonMsgElement>().InitCommon(CachedMsg[i].chat_msg);
            }
            else if (CachedMsg[i].chat_msg.id == selfid)
            {
                GameObject item = NGUITools.AddChild(MsgGrid.gameObject, SelfEmement);
                item.GetComponent<CommonMsgElement>().InitCommon(CachedMsg[i].chat_msg);
            }
            else
            {
                GameObject item = NGUITools.AddChild(MsgGrid.gameObject, OthersElement);
                item.GetComponent<CommonMsgElement>().InitCommon(CachedMsg[i].chat_msg);
            }

            MsgGrid.Reposition();
        }
    }

    public void OnNewMsg(NOTIFY_COMMON_MSG msg)
    {
        int selfid = (int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        if (msg.if_system)
        {
            GameObject item = NGUITools.AddChild(MsgGrid.gameObject, SystemElement);
            item.GetComponent<CommonMsgElement>().InitCommon(msg.chat_msg);
        }
        else if (msg.chat_msg.id == selfid)
        {
            GameObject item = NGUITools.AddChild(MsgGrid.gameObject, SelfEmement);
            item.GetComponent<CommonMsgElement>().InitCommon(msg.chat_msg);
        }
        else
        {
            GameObject item = NGUITools.AddChild(MsgGrid.gameObject, OthersElement);
            item.GetComponent<CommonMsgElement>().InitCommon(msg.chat_msg);
        }
        MsgGrid.Reposition();
    }

    public void RefreshTop(CSCommonMsg msg)
    {
        TopMsg.InitCommon(msg);
    }


    public void OnClickClose()
    {
        UISystem.Instance.DestroyTheUIByName("ChatUI");
    }
    /// <summary>
    /// type 0 is a normal message and type 1 a horn message. The horn check runs before the
    /// empty-text check, so with no horns the purchase panel opens even for empty input.
    /// </summary>
    private void SendCommonMsg(int type, string msgstr)
    {
        
        if (type == 1 && hornNum <= 0)
        {
            BuyHorn.SetActive(true);
            return;
        }

        if (msgstr == string.Empty || msgstr == null)
        {
            UISystem.Instance.showTip("输入为空，请重新输入");
            return;
        }

        var _test = new JsonData();
        _test["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        _test["chat_type"] = type;
        _test["chat_msg"] = msgstr;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_SEND_COMMON_MSG, _test, (obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                labetInput.text = string.Empty;
                input.value = string.Empty;
                // The horn count is lowered only after the server accepts the message, and the
                // same value is written into smallchat.
                if (type == 1)
                {
                    hornNum--;
                    hornNumLabel.text = hornNum.ToString();
                    smallchat.hornNum = hornNum;
                    smallchat.hornNumLabel.text = hornNum.ToString();
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    public void OnSendCommonMsg(string msgstr)
    {
        SendCommonMsg(0,msgstr);
    }
    public void OnSendLabaMsg(string msgstr)
    {
        SendCommonMsg(1, msgstr);
    }

    /// <summary>
    /// Opens the add-friend popup for a clicked message. For the pinned element named "TopMsg",
    /// clicks on the player's own message are ignored and the popup sits at a fixed spot. For a
    /// list message the popup goes 200 units below it, so a message at y = 50 puts the popup at y =
    /// -150.
    /// </summary>
    public void OnClickOpenAddFriend(CommonMsgElement info)
    {
        if (info.gameObject.name == "TopMsg")
        {
            if (info.msgInfo.id == (int) GameKernel.Get<IDatacenter>().GetTheRoleData().UID)
            {
                return;
            }
            selectMsg = info;
            AddFreiendGo.SetActive(true);
            SuitAddfreiend.transform.localPosition = new Vector3(-124f,101f,0f);
        }
        else
        {
            selectMsg = info;
            AddFreiendGo.SetActive(true);
            SuitAddfreiend.transform.localPosition = new Vector3(SuitAddfreiend.transform.localPosition.x, info.gameObject.transform.localPosition.y - 200, SuitAddfreiend.transform.localPosition.z);

        }
        AddfriendNameLabel.text = info.msgInfo.nameStr;
        UISystem.Instance.SetRankingInfo(info.msgInfo.rankinfo, AddfriendRanking, AddfriendRankingLabel);
        UISystem.Instance.SetHeadIcon(addfriendHeadIcon, info.msgInfo.headIconId);
    }

    public void OnCloseAddFriend()
    {
        selectMsg = null;
        AddFreiendGo.SetActive(false);
    }

    public void OnclickAddFriend()
    {
        // Relies on selectMsg having been set by OnClickOpenAddFriend. Add turns friend_id_list
        // into a JSON array holding only this sender's id.
        CommonMsgElement info = selectMsg;
        var _test = new JsonData();
        _test["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        _test["friend_id_list"] = new JsonData();
        JsonData tmp = info.msgInfo.id;
        _test["friend_id_list"].Add(tmp);
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ADD_FRIEND, _test, (obj) =>
        {
            if ((int) obj["errno"] == 0)
            {
                UISystem.Instance.showTip("请求好友消息已经发送");
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }
    public void OnClickOpenLaba()
    {
        BuyHorn.SetActive(true);
    }
    /// <summary>
    /// Closing the purchase panel also resets the counter and both labels to zero.
    /// </summary>
    public void OnCloseDuihuan()
    {
        BuyHorn.SetActive(false);
        curDuihuanYuanbao = 0;
        duihuanYuanbaoLabel.text = 0.ToString();
        duihuanZuanshiLabel.text = 0.ToString();
    }

    public void OnClickDuihuanSubBtn()
    {
        if (curDuihuanYuanbao > 0)
        {

            curDuihuanYuanbao--;
            duihuanYuanbaoLabel.text = curDuihuanYuanbao.ToString();
            duihuanZuanshiLabel.text = (curDuihuanYuanbao * DUIHUAN_SCALE).ToString();
        }
    }
    public void OnClickDuihuanAddBtn()
    {
        // Adding stops once the next count would exceed the role's yuanbao value; with yuanbao 2
        // and a count of 2, the press is refused with a tip.
        if (curDuihuanYuanbao + 1 <= (long) GameKernel.Get<IDatacenter>().GetTheRoleData().yuanbao)
        {
            curDuihuanYuanbao++;
            duihuanYuanbaoLabel.text = curDuihuanYuanbao.ToString();
            duihuanZuanshiLabel.text = (curDuihuanYuanbao * DUIHUAN_SCALE).ToString();
        }
        else
        {
            UISystem.Instance.showTip("购买数量最少为1");
        }
    }

    public void OnClickStartDuihuan()
    {
        if (curDuihuanYuanbao <= 0)
        {
            UISystem.Instance.showTip("您最少需要购买一个喇叭");
            return;
        }
        // The count is copied before sending, so the success handler adds the amount actually
        // requested even if the counter changes meanwhile.
        int boughtNum = curDuihuanYuanbao;
        var _test = new JsonData();
        _test["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        _test["horn_buy_num"] = boughtNum;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_BUY_HORN, _test, (obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                UISystem.Instance.showTip("喇叭购买成功");
                hornNum = hornNum + boughtNum;
                hornNumLabel.text = hornNum.ToString();
                smallchat.hornNum = hornNum;
                smallchat.hornNumLabel.text = hornNum.ToString();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }
}
