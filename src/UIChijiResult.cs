/*
 * Shows a chiji match result screen. InitReslutUI first destroys UIZhezhao, UIFight and
 * UIThreeDManager if they exist, then fills the role name, a result line chosen by rank, the rank,
 * gold, kills and survival time. OnClickBackToHome destroys this UI and then calls QuitRoom.
 */
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;
public class UIChijiResult : UIComponent<UIChijiResult>
{
    public UILabel NameLable;
    public UILabel ResultLabel;
    public UILabel RankingLabel;
    public UILabel AwardGoldLabel;
    public UILabel KillLabel;
    public UILabel TimeLabel;
    public void InitReslutUI(CsREQ_CHIJI_BATTLE_AWARD msg ,int time)
    {
        if (UIComponent<UIZhezhao>.HasInstance)
        {
            UISystem.Instance.DestroyTheUIByName("UIZhezhao");
        }
        if (UIComponent<UIFight>.HasInstance)
        {
            UISystem.Instance.DestroyTheUIByName("UIFight");
        }
        if (UIComponent<UIThreeDManager>.HasInstance)
        {
            UISystem.Instance.DestroyTheUIByName("UIThreeDManager");
        }

        NameLable.text = GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName;
        // Rank 1 selects the first result line; every other rank gets the second.
        if (msg.ranking == 1)
        {
            ResultLabel.text = "大吉大利，今晚吃鸡！";
        }
        else
        {
            ResultLabel.text = "鸡呢？鸡去哪了？";
        }
        RankingLabel.text = "个人排名:" + msg.ranking;
        AwardGoldLabel.text = msg.gold_num.ToString();
        KillLabel.text = "击杀玩家:" + msg.kill_num;
        KillLabel.text = "击杀玩家:" + msg.kill_num;
        // time is a count of seconds, formatted to hours, minutes and seconds by SecondsToHMS.
        TimeLabel.text = "存活时间:"+ StringUtility.SecondsToHMS(time);
 
	}
    public void OnClickBackToHome()
    {
        // This UI is destroyed before QuitRoom is called.
        UISystem.Instance.DestroyTheUIByName("UIChijiResult"); 
        GameKernel.Get<IBattlesys>().QuitRoom();
    }
}
