/*
 * Caches the player's friend list, per-friend chat records and pending team invites, and connects
 * them to socket pushes and to the friend, team and waiting UIs. Initialize subscribes one handler
 * per push event, and UnInitialize unsubscribes the same ten. Request methods send a JSON payload
 * carrying the local role's UID through SocketIOComponent. On a SUCCESS errno the reply updates
 * the caches or refreshes whichever panel currently exists; otherwise most of them show errstr as
 * a tip. The friend and chat caches stay null until their first successful reply, and the local
 * add helpers do nothing while they are null. Team invites that arrive while the player is not in
 * a team are queued, shown one at a time in TeamInvitePanel and consumed by ApplyTeamInvite.
 */
using UnityEngine;
using System.Collections.Generic;
using JALTEVIO.Framework;
using EVBEZA;
using LitJson;
using System;
using SocketIO;

/// <summary>
/// All state sits in the fields below and changes only in socket callbacks and the public helpers;
/// Update has an empty body, so nothing here runs per frame.
/// </summary>
public class FriendSystem : Iinitializeable, iUpdateable, IFriendSys
{
    /// <summary>
    /// Null means not loaded yet. GetFriendList uses null as its cue to fetch, and AddFriendInfo
    /// discards pushed friends while the list is null.
    /// </summary>
    List<CsFriendBaseInfo> m_FriendList;
    /// <summary>
    /// Holds chat records, one per friend uid, with the same null convention; AddChstMsg drops
    /// incoming messages while this is null.
    /// </summary>
    List<CsFriendChatInfo> m_FriendChatList;
    /// <summary>
    /// Holds pending team invites in arrival order, at most one per inviter uid. ApplyTeamInvite
    /// treats index 0 as the invite on screen and removes entries from the front or clears them
    /// all.
    /// </summary>
    List<CsNOTIFY_TEAM_INVITE> cachedTeamInvite = new List<CsNOTIFY_TEAM_INVITE>();
    /// <summary>
    /// Holds the StringUtility.GetTimeStampint value at which the last server-wide invite was sent.
    /// It starts at 0, so the first call is not throttled as long as the stamp exceeds 60.
    /// </summary>
    long timestampLastQuanfuyaoqing;
    public void Update()
    {
    }

    /// <summary>
    /// Only subscribes to pushes; the lists are fetched lazily when a getter first finds them null.
    /// </summary>
    public void Initialize()
    {
        RegistNetMsg();
    }

    public void UnInitialize()
    {
        UnRegistNetMsg();
    }

    /// <summary>
    /// Each event name is the decimal integer value of a NetWorkTypeEnm member, so those enum
    /// values must equal the server's event ids. The handler passed here must be the same method
    /// that is given to Off in UnRegistNetMsg.
    /// </summary>
    public void RegistNetMsg()
    {
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_NEW_CHAT_MSG).ToString(), OnNotifyNewChatMsg);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_DELETE_FRIEND).ToString(), OnNotifyDeleteFriend);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_ADD_FRIEND).ToString(), OnNotifyNewFriend);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_NEW_FRIEND_APPLY).ToString(), OnNotifyNewFriendApprove);

        //队伍消息
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_TEAM_INVITE).ToString(), OnNotifyTeamInvite);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_REFUSE_TEAM).ToString(), OnNotifyRefuseTeamInvite);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_NEW_TEAM_MEMBER).ToString(), OnNotifyNewTeamMember);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_TEAM_MEMBER_LEAVE).ToString(), OnNotifyLeaveTeamMember);
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_NEW_TEAM_LEADER).ToString(), OnNotifyTeamLeaderChange);

        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_START_RANKING_MATCH).ToString(), OnNotifyRankingmatchBegin);
    }
    /// <summary>
    /// Mirrors RegistNetMsg entry for entry; a push subscribed there needs its matching Off here so
    /// that UnInitialize fully detaches.
    /// </summary>
    public void UnRegistNetMsg()
    {
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_NEW_CHAT_MSG).ToString(), OnNotifyNewChatMsg);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_DELETE_FRIEND).ToString(), OnNotifyDeleteFriend);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_ADD_FRIEND).ToString(), OnNotifyNewFriend);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_NEW_FRIEND_APPLY).ToString(), OnNotifyNewFriendApprove);

        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_TEAM_INVITE).ToString(), OnNotifyTeamInvite);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_REFUSE_TEAM).ToString(), OnNotifyRefuseTeamInvite);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_NEW_TEAM_MEMBER).ToString(), OnNotifyNewTeamMember);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_TEAM_MEMBER_LEAVE).ToString(), OnNotifyLeaveTeamMember);
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_NEW_TEAM_LEADER).ToString(), OnNotifyTeamLeaderChange);

        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_START_RANKING_MATCH).ToString(), OnNotifyRankingmatchBegin);
    }

    /// <summary>
    /// Returns the cache once it is loaded. Otherwise it starts a fetch and returns null, and the
    /// data later reaches FriendPanel.RefreshFriendUI. Every call made while the cache is still
    /// null sends another request, so callers must handle null rather than poll.
    /// </summary>
    public List<CsFriendBaseInfo> GetFriendList()
    {
        if (m_FriendList != null)
            return m_FriendList;

        ReqFriendList();
        return null;
    }

    /// <summary>
    /// Uses the same lazy pattern as GetFriendList: it returns null and starts a fetch while the
    /// cache is empty, and the result is delivered later through FriendPanel.RefreshChatUI.
    /// </summary>
    public List<CsFriendChatInfo> GetFriendChatList()
    {
        if (m_FriendChatList != null)
            return m_FriendChatList;

        ReqFriendChatList();
        return null;
    }
    /// <summary>
    /// 请求好友列表
    /// </summary>
	public void ReqFriendList()
    {
        JsonData jsonData = new JsonData();
        // The UID is cast to double before it goes into JsonData; every payload in this class
        // builds user_id the same way.
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_FRIEND_LIST, jsonData, (JsonData obj) =>
        {
            // Replies carry errno and errstr at the top level. Any errno other than SUCCESS skips
            // the cache update and shows errstr as a tip.
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                // The typed body sits under "data", so it is serialized back to JSON and then
                // mapped onto the reply class.
                CsREQ_FRIEND_LIST msg = LitJson.JsonMapper.ToObject<CsREQ_FRIEND_LIST>(obj["data"].ToJson());
                if (m_FriendList == null)
                {
                    m_FriendList = new List<CsFriendBaseInfo>();
                }
                else
                {
                    m_FriendList.Clear();
                }
                m_FriendList = msg.friend_info_list;
                // The panel is refreshed only if it currently exists; otherwise the cached list
                // waits for the next GetFriendList.
                if (UIComponent<FriendPanel>.HasInstance)
                {
                    UIComponent<FriendPanel>.Instance.RefreshFriendUI(m_FriendList);
                }

            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    public void ReqFriendChatList()
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHAT_INFO_LIST, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                CsREQ_CHAT_INFO_LIST msg = LitJson.JsonMapper.ToObject<CsREQ_CHAT_INFO_LIST>(obj["data"].ToJson());
                if (m_FriendChatList == null)
                {
                    m_FriendChatList = new List<CsFriendChatInfo>();
                }
                else
                {
                    // Clearing and refilling keeps the same list instance, so a reference returned
                    // earlier by GetFriendChatList sees the new records.
                    m_FriendChatList.Clear();
                }
                for (int i = 0, max = msg.friend_chat_info_list.Count; i < max; ++i)
                {
                    m_FriendChatList.Add(msg.friend_chat_info_list[i]);
                }
                //通知UI 刷新
                if (UIComponent<FriendPanel>.HasInstance)
                {
                    UIComponent<FriendPanel>.Instance.RefreshChatUI(m_FriendChatList);
                }

            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    /// <summary>
    /// 添加聊天记录
    /// </summary>
    /// <param name="msg"></param>
    public void AddChstMsg(CsP2PMsgInfo msg, int frinedId)
    {
        if (m_FriendChatList == null)
            return;
        for (int i = 0; i < m_FriendChatList.Count; i++)
        {
            if (m_FriendChatList[i].uid == frinedId)
            {
                m_FriendChatList[i].chatMsgList.Add(msg);
                break;
            }
        }
    }

    /// <summary>
    /// 收到聊天消息推送
    /// </summary>
    /// <param name="e"></param>
    public void OnNotifyNewChatMsg(SocketIOEvent e)
    {
        // Pushes carry their fields at the top level of jsondata, unlike replies, which are mapped
        // from obj["data"].
        string str = e.jsondata.ToJson();
        CsNOTIFY_NEW_CHAT_MSG notify = LitJson.JsonMapper.ToObject<CsNOTIFY_NEW_CHAT_MSG>(str);

        // The chat record is chosen by the uid inside the message itself.
        AddChstMsg(notify.msginfo, notify.msginfo.uid);

        //刷新UI
        if (UIComponent<FriendPanel>.HasInstance)
        {
            // The open chat view receives the message even when the cache did not store it.
            UIComponent<FriendPanel>.Instance.m_chatUI.OnNewMsg(notify.msginfo, notify.msginfo.uid);
        }
    }
    /// <summary>
    /// 推送删除好友消息
    /// </summary>
    /// <param name="e"></param>
    public void OnNotifyDeleteFriend(SocketIOEvent e)
    {
        string str = e.jsondata.ToJson();
        CsNOTIFY_DELETE_FRIEND notify = LitJson.JsonMapper.ToObject<CsNOTIFY_DELETE_FRIEND>(str);
        // Removes the friend's chat record and list entry before the panel redraws from
        // m_FriendList.
        DeleteFriendInfo(notify.friend_id);

        //刷新UI
        if (UIComponent<FriendPanel>.HasInstance)
        {
            UIComponent<FriendPanel>.Instance.RefreshFriendUI(m_FriendList);
        }
    }

    /// <summary>
    /// （客户端）收到新的好友通知 
    /// </summary>
    /// <param name="e"></param>
    public void OnNotifyNewFriend(SocketIOEvent e)
    {
        // A pushed friend joins the cache only when the cache is already loaded; the panel is
        // redrawn either way.
        string str = e.jsondata.ToJson();
        CsNOTIFY_ADD_FRIEND notify = LitJson.JsonMapper.ToObject<CsNOTIFY_ADD_FRIEND>(str);

        //增加好友
        AddFriendInfo(notify.friend_info);

        //刷新UI
        if (UIComponent<FriendPanel>.HasInstance)
        {
            UIComponent<FriendPanel>.Instance.RefreshFriendUI(m_FriendList);
        }
    }

    /// <summary>
    /// （客户端）请求添加好友 已经发送了 等待对方确认
    /// </summary>
    /// <param name="e"></param>
    public void OnNotifyNewFriendApprove(SocketIOEvent e)
    {
        string str = e.jsondata.ToJson();
        CsNOTIFY_NEW_FRIEND_APPLY notify = LitJson.JsonMapper.ToObject<CsNOTIFY_NEW_FRIEND_APPLY>(str);
    }
    /// <summary>
    /// 删除好友
    /// </summary>
    /// <param name="id"></param>
	public void DeleteFriend(int id)
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jsonData["friend_id"] = id;
        // Local removal waits for the server's SUCCESS, so a failed delete leaves both caches
        // unchanged. The id is captured by the callback.
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_DELETE_FRIEND, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                DeleteFriendInfo(id);
                if (UIComponent<FriendPanel>.HasInstance)
                {
                    UIComponent<FriendPanel>.Instance.RefreshFriendUI(m_FriendList);
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }
    /// <summary>
    /// 删除好友信息 聊天记录+列表
    /// </summary>
    /// <param name="frinedId"></param>
    public void DeleteFriendInfo(int frinedId)
    {
        // Removes at most one matching entry from each cache and skips any cache that is null.
        // With chat records for uids 3, 3 and 8, deleting 3 leaves 3 and 8. The friend list is
        // searched independently, so a friend present in only one cache is still removed from it.
        if (m_FriendChatList != null)
        {
            for (int i = 0; i < m_FriendChatList.Count; i++)
            {
                if (m_FriendChatList[i].uid == frinedId)
                {
                    m_FriendChatList.RemoveAt(i);
                    break;
                }
            }
        }
        if (m_FriendList != null)
        {
            for (int i = 0; i < m_FriendList.Count; i++)
            {
                if (m_FriendList[i].uid == frinedId)
                {
                    m_FriendList.RemoveAt(i);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 添加一条好友列表信息
    /// </summary>
    /// <param name="info"></param>
    public void AddFriendInfo(CsFriendBaseInfo info)
    {
        // There is no duplicate check: a friend pushed twice is listed twice, and DeleteFriendInfo
        // later removes only the first copy.
        if (m_FriendList == null)
            return;
        m_FriendList.Add(info);
    }



    /// <summary>
    /// 处理好友请求
    /// </summary>
    /// <param name="operType">1:同意  2:拒绝</param>
    /// <param name="id"></param>
	public void DealwithFriend(int operType, int id)
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jsonData["target_id"] = id;
        // The operType value is passed through unchanged as operation_type, with the meanings
        // given in the summary.
        jsonData["operation_type"] = operType;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_DEAL_WITH_FRIEND_APPLY, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                // Instead of editing anything locally, the apply list is fetched again so the
                // request view shows the server's state after accepting or refusing.
                ReqFriendApproveInfoList();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    /// <summary>
    /// 刷新 好友添加列表
    /// </summary>
    public void ReqFriendApproveInfoList()
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_FRIEND_APPLY_LIST, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                CsREQ_FRIEND_APPLY_LIST msg = LitJson.JsonMapper.ToObject<CsREQ_FRIEND_APPLY_LIST>(obj["data"].ToJson());
                // The apply list is not cached; it reaches the screen through m_ShenqingUI only if
                // FriendPanel exists when the reply arrives.
                if (UIComponent<FriendPanel>.HasInstance)
                {
                    UIComponent<FriendPanel>.Instance.m_ShenqingUI.RefreshUI(msg.friend_info_list);
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    public void CreateNewTeam()
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_BUILD_NEW_TEAM, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                // On success, WaitingUI is closed if present before the reply is parsed.
                if (UIComponent<WaitingUI>.HasInstance)
                    UISystem.Instance.DestroyTheUIByName("WaitingUI");
                CsREQ_BUILD_NEW_TEAM responedata = LitJson.JsonMapper.ToObject<CsREQ_BUILD_NEW_TEAM>(obj["data"].ToJson());
                // A newly built team is drawn with an empty member list and the local UID in the
                // slot where ReqEnterTeam passes the server's team_leader_id.
                List<CsFriendBaseInfo> mteammateList = new List<CsFriendBaseInfo>();

                if (UIComponent<UIMainMenu>.HasInstance)
                {
                    UIComponent<UIMainMenu>.Instance.m_teamUI.RefreshTeamUI(responedata.tuijian_team_member_list, responedata.friend_team_list, responedata.team_id, mteammateList, (int)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID);
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, true);//请求加载
    }

    /// <summary>
    /// 邀请组队（好友）
    /// </summary>
    /// <param name="id"></param>
    public void InviteTeamMember(int id)
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jsonData["target_id"] = id;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_DEAL_WITH_FRIEND_APPLY, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                ReqFriendApproveInfoList();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    //推送队伍邀请
    public void OnNotifyTeamInvite(SocketIOEvent e)
    {
        // Invites are dropped when the main menu is absent or the team UI already holds a nonzero
        // teamId, that is, while the player is in a team.
        if (!UIComponent<UIMainMenu>.HasInstance) return;
        if (UIComponent<UIMainMenu>.Instance.m_teamUI.teamId != 0) return;
        string str = e.jsondata.ToJson();
        CsNOTIFY_TEAM_INVITE notify = LitJson.JsonMapper.ToObject<CsNOTIFY_TEAM_INVITE>(str);
        // A second invite from an inviter who is already queued is ignored, even if it is for a
        // different team.
        for (int i = 0; i < cachedTeamInvite.Count; i++)
        {
            if (cachedTeamInvite[i].inviter_info.uid == notify.inviter_info.uid) return;
        }
        cachedTeamInvite.Add(notify);
        // The panel opens for this invite only if none is showing; otherwise the invite stays
        // queued until ApplyTeamInvite advances to it.
        if (!UIComponent<TeamInvitePanel>.HasInstance)
        {
            UISystem.Instance.CreateTheUIByName("TeamInvitePanel", false);
            UIComponent<TeamInvitePanel>.Instance.OnInit(notify);
        }
    }

    /// <summary>
    /// 确认或拒绝组队邀请
    /// </summary>
    /// <param name="if_agree">0：同意 1：拒绝</param>
    /// <param name="id">{user_id:玩家id, team_id:队伍id}</param>
    public void ApplyTeamInvite(int if_agree, int id)
    {
        // If the player is already in a team, the queue is emptied and the panel closed without
        // contacting the server.
        if (UIComponent<UIMainMenu>.Instance.m_teamUI.teamId != 0)
        {
            cachedTeamInvite.Clear();
            UISystem.Instance.DestroyTheUIByName("TeamInvitePanel");
            return;
        }
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jsonData["team_id"] = id;
        jsonData["if_agree"] = if_agree;

        // Agreeing drops every queued invite before the send, while refusing removes only the
        // head, which is the invite on screen. With a queue of A then B, refusing leaves B and
        // agreeing leaves nothing. The head stays removed even when the reply fails.
        if (if_agree == 0)
        {
            cachedTeamInvite.Clear();
        }
        else
        {
            CsNOTIFY_TEAM_INVITE invite = cachedTeamInvite[0];
            cachedTeamInvite.Remove(invite);
        }
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_TEAM_INVATION_APPLY, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                if (if_agree == 0)
                {
                    UISystem.Instance.DestroyTheUIByName("TeamInvitePanel");
                    // The queue is cleared again because invites can still arrive while the reply
                    // is pending, since teamId is still 0 then. The team itself is joined through
                    // ReqEnterTeam with the same team id.
                    cachedTeamInvite.Clear();
                    ReqEnterTeam(id);
                }
                else
                {
                    // After a refusal, the panel either closes when the queue is now empty or
                    // re-initializes with the next invite; continuing the example, B is shown.
                    if (cachedTeamInvite.Count <= 0)
                    {
                        UISystem.Instance.DestroyTheUIByName("TeamInvitePanel");
                    }
                    else
                    {
                        CsNOTIFY_TEAM_INVITE invite = cachedTeamInvite[0];
                        UIComponent<TeamInvitePanel>.Instance.OnInit(invite);
                    }
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
                // The same advance-or-close step runs after an error tip, so the player moves on
                // to the next invite either way.
                if (cachedTeamInvite.Count <= 0)
                {
                    UISystem.Instance.DestroyTheUIByName("TeamInvitePanel");
                }
                else
                {
                    CsNOTIFY_TEAM_INVITE invite = cachedTeamInvite[0];
                    UIComponent<TeamInvitePanel>.Instance.OnInit(invite);
                }
            }
        });

    }
    /// <summary>
    /// 请求组队
    /// </summary>
    /// <param name="id"></param>
    public void ReqEnterTeam(int id)
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jsonData["team_id"] = id;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_JOIN_TEAM, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                // On success, the main menu switches to its team container and the team view is
                // redrawn with the server's members and leader. The team id shown is the argument,
                // not a field of the reply.
                CsREQ_JOIN_TEAM responedata = LitJson.JsonMapper.ToObject<CsREQ_JOIN_TEAM>(obj["data"].ToJson());
                if (UIComponent<UIMainMenu>.HasInstance)
                {
                    UIComponent<UIMainMenu>.Instance.OnSubUIClick(UIComponent<UIMainMenu>.Instance.teamContainer);
                    UIComponent<UIMainMenu>.Instance.m_teamUI.RefreshTeamUI(
                        responedata.tuijian_team_member_list,
                        responedata.friend_team_list,
                        id,
                        responedata.team_member_list,
                        responedata.team_leader_id
                    );
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    /// <summary>
    /// 邀请好友组队
    /// </summary>
    /// <param name="id"></param>
    /// <param name="teamId"></param>
    public void ReqInviteToTeam(int id,int teamId)
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jsonData["team_id"] = teamId;
        jsonData["invited_id"] = id;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_INVITE_TEAM_MEMBER, jsonData, (JsonData obj) =>
        {
            // Success needs no local change; only failures surface, as a tip.
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }



    public void ReqInviteAllToTeam(int teamId)
    {
        // Throttles server-wide invites. With the last send at stamp 1000, a call at 1060 gives a
        // difference of 60, which is not above the limit, so it shows a tip and returns. A call at
        // 1061 proceeds and records 1061.
        if (StringUtility.GetTimeStampint() - timestampLastQuanfuyaoqing <= 60)
        {
            UISystem.Instance.showTip("请不要频繁使用全服邀请功能");
            return;
        }
        // The stamp is recorded before sending, so a failed request also starts the wait.
        timestampLastQuanfuyaoqing = StringUtility.GetTimeStampint();
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jsonData["team_id"] = teamId;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_INVITE_TEAM_ALL, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                UISystem.Instance.showTip("成功全服邀请合适玩家进入您的队伍！");
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }



    /// <summary>
    /// 刷新 推荐队员列表
    /// </summary>
    public void ReqRefreshTeamTuijian(int teamId)
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_REFRESH_TUIJIAN_TEAM_MEMBER, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                CsREQ_REFRESH_TUIJIAN_TEAM_MEMBER responedata = LitJson.JsonMapper.ToObject<CsREQ_REFRESH_TUIJIAN_TEAM_MEMBER>(obj["data"].ToJson());
                // The recommended list is redrawn only while the team view object is active, so a
                // reply that lands after the view is hidden changes nothing.
                if (UIComponent<UIMainMenu>.HasInstance && UIComponent<UIMainMenu>.Instance.m_teamUI.gameObject.activeSelf)
                {
                    UIComponent<UIMainMenu>.Instance.m_teamUI.RefreshTeamTuijianUI(responedata.tuijian_team_member_list);
                }
                // WaitingUI is closed here only on a successful reply.
                if (UIComponent<WaitingUI>.HasInstance)
                    UISystem.Instance.DestroyTheUIByName("WaitingUI");
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, true);//请求加载
    }

    public void OnNotifyRefuseTeamInvite(SocketIOEvent e)
    {
        string str = e.jsondata.ToJson();
        CsNOTIFY_REFUSE_TEAM_INVITE notify = LitJson.JsonMapper.ToObject<CsNOTIFY_REFUSE_TEAM_INVITE>(str);
        // Only informs the inviter with a tip built from refuse_name; no invite or team state
        // changes.
        UISystem.Instance.showTip(notify.refuse_name + "拒绝了您的组队邀请");
    }

    public void ReqLevelTeam(int teamId)
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jsonData["team_id"] = teamId;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_LEAVE_TEAM, jsonData, (JsonData obj) =>
        {
            // WaitingUI is closed whatever the errno, and no team state change or tip follows in
            // this callback.
            if (UIComponent<WaitingUI>.HasInstance)
                UISystem.Instance.DestroyTheUIByName("WaitingUI");
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
            }
            else
            {
            }
        }, true);//请求加载
    }

    public void OnNotifyNewTeamMember(SocketIOEvent e)
    {
        string str = e.jsondata.ToJson();
        CsNOTIFY_NEW_TEAM_MEMBER notify = LitJson.JsonMapper.ToObject<CsNOTIFY_NEW_TEAM_MEMBER>(str);
        // Team pushes apply only while the main menu exists and the player is in a team with a
        // nonzero teamId; otherwise they are dropped and not retried.
        if (UIComponent<UIMainMenu>.HasInstance && UIComponent<UIMainMenu>.Instance.m_teamUI.teamId != 0)
        {
            UIComponent<UIMainMenu>.Instance.m_teamUI.OnNewTeamMember(notify.new_team_member);
        }
    }
    public void OnNotifyLeaveTeamMember(SocketIOEvent e)
    {
        string str = e.jsondata.ToJson();
        CsNOTIFY_TEAM_MEMBER_LEAVE notify = LitJson.JsonMapper.ToObject<CsNOTIFY_TEAM_MEMBER_LEAVE>(str);
        // Removes the member by the pushed user_id under the same in-team condition.
        if (UIComponent<UIMainMenu>.HasInstance && UIComponent<UIMainMenu>.Instance.m_teamUI.teamId != 0)
        {
            UIComponent<UIMainMenu>.Instance.m_teamUI.OnLeaveTeamMember(notify.user_id);
        }
    }
    public void OnNotifyTeamLeaderChange(SocketIOEvent e)
    {
        string str = e.jsondata.ToJson();
        CsNOTIFY_NEW_TEAM_LEADER notify = LitJson.JsonMapper.ToObject<CsNOTIFY_NEW_TEAM_LEADER>(str);
        // Passes the new leader id to the team view under the same in-team condition.
        if (UIComponent<UIMainMenu>.HasInstance && UIComponent<UIMainMenu>.Instance.m_teamUI.teamId != 0)
        {
            UIComponent<UIMainMenu>.Instance.m_teamUI.OnTeamLeaderIdChange(notify.team_new_leader_id);
        }
    }

    /// <summary>
    /// 请求队长队伍开始
    /// </summary>
    /// <param name="teamId"></param>
    public void ReqStartTeamGame(int teamId)
    {
        JsonData jsonData = new JsonData();
        jsonData["user_id"] = (double)JALTEVIO.Framework.GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jsonData["team_id"] = teamId;
        if (UIComponent<UIMainMenu>.HasInstance)
        {
            // The zhezhao overlay is shown by setting its scale to one, and it stays up until the
            // ranking-begin push hides it. The reply only closes the waiting screen, because entry is driven
            // by that push.
            UIComponent<UIMainMenu>.Instance.zhezhao.transform.localScale = Vector3.one;
        }
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_BEGIN_RANKING_GAME, jsonData, (JsonData obj) =>
        {
            if ((int)obj["errno"] == (int)EnmCommonErrorType.SUCCESS)
            {
                //进入排位 由服务器推送
                if (UIComponent<WaitingUI>.HasInstance)
                    UISystem.Instance.DestroyTheUIByName("WaitingUI");
            }
            else
            {
            }
        }, true);//请求加载
    }

    /// <summary>
    /// 推送排位赛开始
    /// </summary>
    /// <param name="e"></param>
    public void OnNotifyRankingmatchBegin(SocketIOEvent e)
    {
        if(UIComponent<UIMainMenu>.HasInstance)
        {
            // Hides the overlay raised by ReqStartTeamGame by setting its scale to zero.
            UIComponent<UIMainMenu>.Instance.zhezhao.transform.localScale = Vector3.zero;

        }
        // The wait panel's parts are found by child path. Renaming TimeLabel, PersonNum,
        // PersonNum/Label, MatchName or QuitMatchBtn in the prefab makes these lookups return null
        // and these lines fail.
        UIComponent<UIMainMenu>.Instance.WaitPanel.SetActive(true);
        UIComponent<UIMainMenu>.Instance.WaitPanel.transform.FindChild("TimeLabel").GetComponent<TimerLabel>().Begin();
        UIComponent<UIMainMenu>.Instance.WaitPanel.transform.FindChild("PersonNum/Label").GetComponent<UILabel>().text = "   等待中...";
        UIComponent<UIMainMenu>.Instance.WaitPanel.transform.FindChild("PersonNum").GetComponent<UILabel>().text = string.Empty;
        UIComponent<UIMainMenu>.Instance.WaitPanel.transform.FindChild("MatchName").GetComponent<UILabel>().text = "排位赛匹配";
        // The quit button is hidden by zero scale, so a ranking match started this way cannot be
        // left from this panel.
        UIComponent<UIMainMenu>.Instance.WaitPanel.transform.FindChild("QuitMatchBtn").localScale = Vector3.zero;
    }

}
