/*
 * Keeps the client's view of the chiji match: status, queue membership, two countdown end stamps,
 * up to three item ids and a coin cap. GetChijiInfo overwrites all of these from the server and
 * refreshes the main menu's m_chijiUI. The getters, setters and AddDaoju let other code read and
 * adjust the same state. Initialize must run first, because it creates the item list that
 * GetChijiInfo, AddDaoju and UnInitialize use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JALTEVIO.Framework;
using SocketIO;
using LitJson;
using EVBEZA;

public class ChijiSystem : IChijiSys, Iinitializeable
{
    /// <summary>
    /// Starts at Baoming, so CheckIfNeedPopChijiAlarm returns true before any server reply.
    /// </summary>
    private ChijiGameStatus curChijiStatus = ChijiGameStatus.ChijiGameStatus_Baoming;
    private bool ifInChijiQueue;
    /// <summary>
    /// This stamp and ChijiPreBattleStamp are end times on the StringUtility timestamp scale, so
    /// they compare directly with GetTimeStampint.
    /// </summary>
    private long ChijiQueueStamp;
    private long ChijiPreBattleStamp;
    private int MaxChijiGold;
    public List<int> chuzhandaojuList;

    public void Initialize()
    {
        chuzhandaojuList = new List<int>();
    }

    public void UnInitialize()
    {
        chuzhandaojuList.Clear();
    }

    public bool GetIfInChijiQueue()
    {
        return ifInChijiQueue;
    }

    public void SetIfInChijiQueue(bool value)
    {
        ifInChijiQueue = value;
    }

    public long GetChijiQueueStamp()
    {
        return ChijiQueueStamp;
    }

    public void SetChijiQueueStamp(long value)
    {
        ChijiQueueStamp = value;
    }

    public long GetChijiPreBattleStamp()
    {
        return ChijiPreBattleStamp;
    }

    public void SetChijiPreBattleStamp(long value)
    {
        ChijiPreBattleStamp = value;
    }

    public ChijiGameStatus GetcurChijiStatus()
    {
        return curChijiStatus;
    }

    public void SetcurChijiStatus(ChijiGameStatus value)
    {
        curChijiStatus = value;
    }

    public void GetChijiInfo()
    {
        JsonData json = new JsonData();
        json["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIO.SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHIJI_INFO, json, (JsonData obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                CsREQ_CHIJI_INFO msg = JsonMapper.ToObject<CsREQ_CHIJI_INFO>(obj["data"].ToJson());
                ifInChijiQueue = msg.if_in_chiji_queue;
                curChijiStatus = (ChijiGameStatus)msg.chiji_game_status;
                // Only the stamp matching the reported status is rewritten; the other keeps its
                // earlier value. Example: a wait of 60 at timestamp 1000 gives 1060.
                if (curChijiStatus == ChijiGameStatus.ChijiGameStatus_Baoming)
                {
                    ChijiQueueStamp = StringUtility.GetTimeStampint() + msg.chiji_wait_time;
                }
                if (curChijiStatus == ChijiGameStatus.ChijiGameStatus_PRE_GAME)
                {
                    ChijiPreBattleStamp = StringUtility.GetTimeStampint() + msg.chiji_wait_time;
                }
                chuzhandaojuList.Clear();
                // Copies at most the first three items and drops any extra ids from the server,
                // the same cap AddDaoju keeps.
                for (int i = 0; i < msg.item_list.Count && i < 3; i++)
                {
                    chuzhandaojuList.Add(msg.item_list[i]);
                }
                MaxChijiGold = msg.coin_got_max;
                if (UIComponent<UIMainMenu>.HasInstance)
                    UIComponent<UIMainMenu>.Instance.m_chijiUI.RefreshUI();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    /// <summary>
    /// 其他玩家进入赤鸡大赛匹配队列
    /// </summary>
    public void OnEnterPreChijiNotify(SocketIO.SocketIOEvent e)
    {
        CsNOTIFY_OTHER_ENTER_RANDOM_MATCH EnterChijiNotify = JsonMapper.ToObject<CsNOTIFY_OTHER_ENTER_RANDOM_MATCH>(e.jsondata.ToJson());
    }

    /// <summary>
    /// 其他玩家进入赤鸡大赛
    /// </summary>
    public void OnEnterChijiNotify(SocketIO.SocketIOEvent e)
    {
        CsNOTIFY_OTHER_ENTER_RANDOM_MATCH EnterChijiNotify = JsonMapper.ToObject<CsNOTIFY_OTHER_ENTER_RANDOM_MATCH>(e.jsondata.ToJson());
    }

    public bool CheckIfNeedPopChijiAlarm()
    {
        if (curChijiStatus == ChijiGameStatus.ChijiGameStatus_Baoming)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 从上往下取
    /// </summary>
    public List<int> GetChijidaojuList()
    {
        // Returns the live list, so changes made by the caller change this system's state.
        return chuzhandaojuList;
    }

    /// <summary>
    /// Returns the new count, 1 to 3, or -1 when three items are already held, leaving the list
    /// unchanged. Example: with two items, the next call returns 3 and the one after returns -1.
    /// </summary>
    public int AddDaoju(int i)
    {
        if (chuzhandaojuList.Count < 3)
        {
            chuzhandaojuList.Add(i);
            return chuzhandaojuList.Count;
        }
        return -1;
    }

    public void ClearDaojuList()
    {
        chuzhandaojuList.Clear();
    }

    public int getCoinChijiMax()
    {
        return MaxChijiGold;
    }
}
