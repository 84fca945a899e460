/*
 * Fills one player's row in a match result table with stats, head icon and talent icons. It sends
 * a friend request for that row's uid when the button is clicked.
 */
using UnityEngine;
using XX_cont;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;
using EVBEZA;

public class RankingResultElement : MonoBehaviour {

	public UISprite HeadIcon;
	public UILabel NameLabel;
	public UILabel KillLabel;
	public UILabel HelpKillLabel;
	public UILabel DieLabel;
	public Transform [] TalentGoArray;
	public GameObject FriendBtn;
	public UILabel ScoreLabel;
	public ulong uid;
	public void RefreshUI(RankingRoomResultInfo info)
	{
		NameLabel.text = info.name;
		KillLabel.text = info.killNum.ToString ();
		HelpKillLabel.text = info.helpKillNum.ToString ();
		DieLabel.text = info.dieNum.ToString ();
		ScoreLabel.text = info.score.ToString ();
		uid = info.uid;
		UISystem.Instance.SetHeadIcon (HeadIcon, info.headIconId);
		// On the viewer's own row the friend button is hidden, since that uid matches the local
		// role.
		if (uid == GameKernel.Get<IDatacenter>().GetTheRoleData().UID) {
			FriendBtn.SetActive(false);
		}
		// Each skill in skillList fills the next TalentGoArray slot, so the array needs at least
		// as many entries. Skills are looked up at level 1.
		for (int i = 0; i < info.skillList.Count; i++) {
			SkillInfo skillInfo = GameKernel.Get<IResBindata>().GetSkillInfo(info.skillList[i],1);
			TalentGoArray[i].FindChild("InnerIcon").GetComponent<UISprite>().spriteName = StringUtility.UTF8BytesToString(ref skillInfo.PicResourcePath);
			// The outer frame sprite is chosen by IfZhuanshu 0, 1 or 2. Any other value leaves the
			// frame as it was.
			if(skillInfo.IfZhuanshu == 0)
			{
				TalentGoArray[i].FindChild("OuterIcon").GetComponent<UISprite>().spriteName = "tianfu-tongyong";
			}else if(skillInfo.IfZhuanshu == 1)
			{
				TalentGoArray[i].FindChild("OuterIcon").GetComponent<UISprite>().spriteName = "tianfu-teshu";
			}else if(skillInfo.IfZhuanshu == 2)
			{
				TalentGoArray[i].FindChild("OuterIcon").GetComponent<UISprite>().spriteName = "tianfu-zhuanshu";
			}

		}
	}

	//点击请求好友
	public void OnclickAddFriend()
	{
		JsonData req_friend = new JsonData ();
		req_friend ["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		req_friend ["friend_id_list"] = new JsonData ();
		// LitJson's JsonData has no conversion from ulong, so the uid goes into the list as a
		// double.
		JsonData id = (double)uid;
		req_friend["friend_id_list"].Add(id);
		SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ADD_FRIEND, req_friend, (JsonData obj) =>
		                                           {
			if ((int)obj["errno"] == 0)
			{
				UISystem.Instance.showTip("请求好友消息已经发送");
			}else
			{
				UISystem.Instance.showTip((string)obj["errstr"]);
			}
		});
	}
}
