/*
 * One friend row used in several places. Refresh fills a friend-list entry, RefreshApproveUI fills
 * only the name and head icon for a request, OnRefreshTeamInviteUI fills an invite-list entry, and
 * OnRefreshTeamUI with ClearData manages a team slot. Every fill stores the record in m_CfgInfo,
 * and the click handlers pass its uid to FriendPanel or IFriendSys, so a fill must come before any
 * click.
 */
using EVBEZA;
using JALTEVIO.Framework;
using XX_cont;
using UnityEngine;

public class FriendElement : MonoBehaviour {

	public CsFriendBaseInfo m_CfgInfo;
	
	public UILabel LabelName;

	public UILabel LabelLastLogin;

	public UILabel LabelRanking;


    public UISprite SpritRanking;

	public UISprite SpritHeadIcon;

	/// <summary>
	/// 有成员时的UI
	/// </summary>
	public GameObject GoHasMember;

	public GameObject GoNoMember;
	/// <summary>
	/// 队长标志
	/// </summary>
	public GameObject LeaderFlag;


	/// <summary>
	/// UI刷新
	/// </summary>
	/// <param name="info">Info.</param>
	public void Refresh(CsFriendBaseInfo info)
	{
		m_CfgInfo = info;

		LabelName.text = info.name;

		RankingConfig conf = GameKernel.Get<IResBindata>().GetRankingConfig(info.rankinfo.rankingType);
	
		LabelRanking.text = StringUtility.UTF8BytesToString(ref conf.Desc) + StringUtility.GetLoumaNumber(info.rankinfo.rankinglevel);

		SpritRanking.spriteName = StringUtility.UTF8BytesToString(ref conf.PicDesc);

        // Not every prefab using this component has a last-login label, so the label is set only
        // when it is assigned.
        if(LabelLastLogin != null)
        {
            LabelLastLogin.text = info.LastLogin;
        }

		UISystem.Instance.SetHeadIcon(SpritHeadIcon, info.headIconId);


	}
	
	public void RefreshApproveUI(CsFriendBaseInfo info)
	{
		m_CfgInfo = info;
		LabelName.text = info.name;
		UISystem.Instance.SetHeadIcon(SpritHeadIcon, info.headIconId);
	}
	/// <summary>
	/// 点击查看
	/// </summary>
	public void OnClickChakan()
	{
		// FriendPanel is a single UI instance that may not be open; without it, viewing and
		// chatting do nothing.
		if(UIComponent<FriendPanel>.HasInstance)
		{
			UIComponent<FriendPanel>.Instance.m_chakanUI.OnOpen(m_CfgInfo.uid);
		}
	}


    public void OnClickChat()
    {
        if(UIComponent<FriendPanel>.HasInstance)
        {
            UIComponent<FriendPanel>.Instance.OnClickChat(m_CfgInfo.uid);
        }
    }
    /// <summary>
    /// 点击删除
    /// </summary>
    public void OnClickDelete()
    {
        GameKernel.Get<IFriendSys>().DeleteFriend(m_CfgInfo.uid);
    }

    /// <summary>
    /// 点击同意
    /// </summary>
    public void OnClickYESWithFriendApprove()
    {
        // DealwithFriend is given 0 for accepting the request and 1 for refusing it.
        GameKernel.Get<IFriendSys>().DealwithFriend(0,m_CfgInfo.uid);
    }

    /// <summary>
    /// 点击拒绝
    /// </summary>
    public void OnClickNoWithFriendApprove()
    {
        GameKernel.Get<IFriendSys>().DealwithFriend(1,m_CfgInfo.uid);
    }


    /// <summary>
    /// 内部成员点击邀请
    /// </summary>
	public void OnClickInviteToTeam()
	{
		// The team id is read from the main menu's team UI, so UIMainMenu must have an instance
		// when this is clicked.
		GameKernel.Get<IFriendSys>().ReqInviteToTeam(m_CfgInfo.uid,UIComponent<UIMainMenu>.Instance.m_teamUI.teamId);
	}

	public void OnRefreshTeamInviteUI(CsFriendBaseInfo info)
	{
		m_CfgInfo = info;
		LabelName.text = info.name;

		// This variant sets LabelLastLogin without a null check, so any prefab that uses it needs
		// the label assigned.
		LabelLastLogin.text = info.LastLogin;

		RankingConfig conf = GameKernel.Get<IResBindata>().GetRankingConfig(info.rankinfo.rankingType);
		
		LabelRanking.text = StringUtility.UTF8BytesToString(ref conf.Desc) + StringUtility.GetLoumaNumber(info.rankinfo.rankinglevel);

		SpritRanking.spriteName = StringUtility.UTF8BytesToString(ref conf.PicDesc);
		
		UISystem.Instance.SetHeadIcon(SpritHeadIcon, info.headIconId);

	}

	/// <summary>
	/// 队伍UI界面刷新
	/// </summary>
	/// <param name="info">Info.</param>
	public void OnRefreshTeamUI(CsFriendBaseInfo info , bool IfLeader)
	{
		m_CfgInfo = info;
		LabelName.text = info.name;
		// A filled slot shows the member view, and the leader flag only when IfLeader is true;
		// rank goes through UISystem.SetRankingInfo rather than the config lookup used above.
		GoNoMember.SetActive(false);
		GoHasMember.SetActive(true);
		LeaderFlag.SetActive (IfLeader );


		UISystem.Instance.SetHeadIcon(SpritHeadIcon, info.headIconId);
		UISystem.Instance.SetRankingInfo(info.rankinfo, SpritRanking, LabelRanking);
		UISystem.Instance.SetHeadIcon(SpritHeadIcon, info.headIconId);
	}

	/// <summary>
	/// 队伍UI界面清数据
	/// </summary>
	public void ClearData()
	{
		// Empties the slot: m_CfgInfo becomes null, so the uid-based click handlers must not be
		// used until the slot is filled again.
		m_CfgInfo = null;
		GoNoMember.SetActive(true);
		GoHasMember.SetActive(false);
		LeaderFlag.SetActive (false );
	}
}
