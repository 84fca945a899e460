/*
 * Contract for friends and teams: friend and chat lists, friend applications, and team requests
 * keyed by team id, with invite replies passed as an int if_agree flag.
 */
using System.Collections.Generic;

public interface IFriendSys
{
    void AddChstMsg(CsP2PMsgInfo msg, int frinedId);
    void ReqFriendChatList();
    void DeleteFriend(int id);
    void DealwithFriend(int operType, int id);
    List<CsFriendBaseInfo> GetFriendList();
    List<CsFriendChatInfo> GetFriendChatList();
    void ReqFriendApproveInfoList();
    void CreateNewTeam();
    void ApplyTeamInvite(int if_agree, int id);
    void ReqInviteToTeam(int id, int teamId);
    void ReqInviteAllToTeam(int teamId);
    void ReqRefreshTeamTuijian(int teamId);
    void ReqLevelTeam(int teamId);
    void ReqStartTeamGame(int teamId);
    void ReqFriendList();
}
