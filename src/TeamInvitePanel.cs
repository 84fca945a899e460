/*
 * Shows an incoming team invite and answers it. OnInit stores the notice, fills the inviter
 * element and unchecks refuseInviteToggle. The handlers send ApplyTeamInvite with the stored
 * team_id and code 0 for yes, 1 for no, or 2 for no while the toggle is checked. OnInit has to run
 * first because both handlers read m_info.
 */
using UnityEngine;
using JALTEVIO.Framework;
public class TeamInvitePanel : UIComponent<TeamInvitePanel>
{

    public FriendElement inviter;
    public UILabel ContenLabel;

    public UIToggle refuseInviteToggle;
    private CsNOTIFY_TEAM_INVITE m_info;
    public void OnInit(CsNOTIFY_TEAM_INVITE friendInfo)
    {
        m_info = friendInfo;
        inviter.Refresh(friendInfo.inviter_info);
      
        refuseInviteToggle.value = false;
    }
    public void OnClickYes()
    {
        GameKernel.Get<IFriendSys>().ApplyTeamInvite(0, m_info.team_id);
        
	}
    public void OnCloseNo()
    {
        // A checked toggle turns the refusal into code 2 instead of 1.
        if (refuseInviteToggle.value == true)
        {
            GameKernel.Get<IFriendSys>().ApplyTeamInvite(2, m_info.team_id);
        }
        else 
        {
            GameKernel.Get<IFriendSys>().ApplyTeamInvite(1, m_info.team_id);
		
        }

    }
}
