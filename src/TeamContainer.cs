/*
 * Fills a team lobby UI from server-supplied lists. RefreshTeamUI rebuilds FriendGrid and
 * TuijianGrid by destroying their children and instantiating one friendElement prefab per entry,
 * fills the fixed m_teamMemberList slots, and shows StartBtn only when the local role's UID equals
 * the leader id. Later calls update parts of that state: RefreshTeamTuijianUI rebuilds only
 * TuijianGrid, the member callbacks find slots by GoNoMember's active state and m_CfgInfo.uid, and
 * OnTeamLeaderIdChange replaces the stored leader. teamId is set by RefreshTeamUI and sent with
 * every IFriendSys request; ClearData sets it back to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using JALTEVIO.Framework;
using EVBEZA;
public class TeamContainer : MonoBehaviour {

	/// <summary>
	/// Member slots are filled in list order, so slot i shows member i. The array needs as many
	/// slots as members, plus one when the local role is appended.
	/// </summary>
	public FriendElement[] m_teamMemberList;
	public UIGrid TuijianGrid;
	public UIGrid FriendGrid;
	public UILabel JiachengLabel;
	public GameObject friendElement;
	public GameObject StartBtn;
	public UILabel FindingLabel;
	public int teamId =0;
	/// <summary>
	/// Leader UID, compared with each member uid to set its leader flag and with the local role UID
	/// to toggle StartBtn.
	/// </summary>
	private int teamLeaderId =0;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public  void RefreshTeamUI(List<CsFriendBaseInfo> tuijianlist,List<CsFriendBaseInfo> friendList,int kteamId,List<CsFriendBaseInfo> teamMemberList,int k_teamLeaderId){
        FindingLabel.gameObject.SetActive(false);
		teamLeaderId = k_teamLeaderId;
		// DestroyImmediate removes the child at once, so childCount drops and the loop ends.
		// Destroy would defer removal to the end of the frame, leaving GetChild(0) returning the
		// same child forever.
		while (FriendGrid.transform.childCount > 0) {
			DestroyImmediate(FriendGrid.transform.GetChild(0).gameObject);		
		}
		while (TuijianGrid.transform.childCount > 0) {
			DestroyImmediate(TuijianGrid.transform.GetChild(0).gameObject);		
		}
		teamId = kteamId;
		for (int i=0,count = friendList.Count;i<count;i++) {
			GameObject child = NGUITools.AddChild(FriendGrid.gameObject,friendElement);
			FriendElement fe = child.GetComponent<FriendElement>();
			fe.OnRefreshTeamInviteUI(friendList[i]);
			// Points each entry's drag handler at the grid's scroll view so dragging an entry
			// scrolls the list. The prefab must contain memberContainer/BG with a
			// UIDragScrollView.
			child.transform.FindChild("memberContainer/BG").GetComponent<UIDragScrollView>().scrollView=FriendGrid.transform.GetComponent<UIScrollView>();
		}
		// Lays out all the new children in one pass after they are added.
		FriendGrid.Reposition();
		for (int i=0,count = tuijianlist.Count;i<count;i++) {
			GameObject child = NGUITools.AddChild(TuijianGrid.gameObject,friendElement);
			FriendElement fe = child.GetComponent<FriendElement>();
			fe.OnRefreshTeamInviteUI(tuijianlist[i]);
			child.transform.FindChild("memberContainer/BG").GetComponent<UIDragScrollView>().scrollView=TuijianGrid.transform.GetComponent<UIScrollView>();
		}
		TuijianGrid.Reposition();
		// Set to true if the local role's UID appears among the members.
		bool bone = false;
		for (int i=0;i<teamMemberList.Count;i++) {
			if((int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID==teamMemberList[i].uid){
				bone = true;
				
			}
			m_teamMemberList[i].OnRefreshTeamUI(teamMemberList[i],teamLeaderId == teamMemberList[i].uid);
		}
		// If the local role is not listed and fewer than five members exist, it is shown in the
		// next free slot. For example, with three other members the local role goes into slot 3.
		if(!bone && teamMemberList.Count<5){
			CsFriendBaseInfo info2 = new CsFriendBaseInfo();
			info2.InitSelfCsFriendInfo();
			m_teamMemberList[teamMemberList.Count].OnRefreshTeamUI(info2,teamLeaderId == info2.uid);		
		}
		gameObject.SetActive(true);
		if(k_teamLeaderId == (int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID){
			StartBtn.SetActive(true);		
		}
		else{
			StartBtn.SetActive(false);		
		}
	}
	public void RefreshTeamTuijianUI(List<CsFriendBaseInfo> tuijianlist){
		while (TuijianGrid.transform.childCount > 0) {
			DestroyImmediate(TuijianGrid.transform.GetChild(0).gameObject);		
		}
		for (int i=0,count = tuijianlist.Count;i<count;i++) {
			GameObject child = NGUITools.AddChild(TuijianGrid.gameObject,friendElement);
			FriendElement fe = child.GetComponent<FriendElement>();
			fe.OnRefreshTeamInviteUI(tuijianlist[i]);
			child.transform.FindChild("memberContainer/BG").GetComponent<UIDragScrollView>().scrollView=TuijianGrid.transform.GetComponent<UIScrollView>();
		}
		TuijianGrid.Reposition();   
	}
	public void OnClose(){
		// ReqLevelTeam must be sent before ClearData, because ClearData resets teamId to 0.
		GameKernel.Get<IFriendSys>().ReqLevelTeam(teamId);
		ClearData();
		gameObject.SetActive(false);
	}
	public void ClearData(){
		while (FriendGrid.transform.childCount > 0) {
			DestroyImmediate(FriendGrid.transform.GetChild(0).gameObject);		
		}
		while (TuijianGrid.transform.childCount > 0) {
			DestroyImmediate(TuijianGrid.transform.GetChild(0).gameObject);		
		}	
		for (int i=0;i<m_teamMemberList.Length;i++) {
			m_teamMemberList[i].ClearData();		
		}
		teamId=0;
    }
    public void OnClickQuanfuyaoqing()
    {
        // FindingLabel stays visible until the next RefreshTeamUI hides it.
        FindingLabel.gameObject.SetActive(true);
		GameKernel.Get<IFriendSys>().ReqInviteAllToTeam(teamId);
	
	}
    public void OnClickHuanyipi()
    {
		GameKernel.Get<IFriendSys>().ReqRefreshTeamTuijian(teamId);
	}

	/// <summary>
	/// Puts the new member into the first empty slot, where an active GoNoMember marks a slot as
	/// empty. If every slot is occupied, nothing changes.
	/// </summary>
	public void OnNewTeamMember(CsFriendBaseInfo info){
		for (int i=0;i<m_teamMemberList.Length;i++) {
			if(m_teamMemberList[i].GoNoMember.activeSelf==true){
				m_teamMemberList[i].OnRefreshTeamUI(info,teamLeaderId == info.uid);
				break;						
			}		
		}
	}
	public void OnTeamLeaderIdChange(int id){
		teamLeaderId = id;
		for (int i=0;i<m_teamMemberList.Length;i++) {
			// Only occupied slots are checked, and only a matching slot gets its LeaderFlag turned
			// on; flags on other slots are left as they are.
			if(m_teamMemberList[i].GoNoMember.activeSelf==false && m_teamMemberList[i].m_CfgInfo.uid == id){
				m_teamMemberList[i].LeaderFlag.gameObject.SetActive(true);	
				
			}		
		}
		if(teamLeaderId == (int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID){
			StartBtn.SetActive(true);		
		}
		else{
			StartBtn.SetActive(false);		
		}
	}
	public void OnNewTeamMember(int id){
		for (int i=0;i<m_teamMemberList.Length;i++) {
			if(m_teamMemberList[i].GoNoMember.activeSelf==false && m_teamMemberList[i].m_CfgInfo.uid == id){
				m_teamMemberList[i].ClearData();	
				
			}		
		}	
	}
	/// <summary>
	/// Clears every occupied slot whose m_CfgInfo.uid equals id; empty slots are skipped before
	/// their uid is read.
	/// </summary>
	public void OnLeaveTeamMember(int id){
		for (int i=0;i<m_teamMemberList.Length;i++) {
			if(m_teamMemberList[i].GoNoMember.activeSelf==false && m_teamMemberList[i].m_CfgInfo.uid == id){
				m_teamMemberList[i].ClearData();	
				
			}		
		}	
	}
	public void OnClickStartGame(){
		GameKernel.Get<IFriendSys>().ReqStartTeamGame(teamId);
		

	}
}
