/*
 * Shows the player's ranking tier and its award list, and pages left and right through the tier
 * icons. RefreshUI asks the server for award info and, on success, calls InitPaiweiInfo. That
 * method reads the tier from the role data, places the RankingSprite icons across the five
 * AwardTransformArray slots with slot 2 in the centre, and sets curIndex to the tier. OnClickRight
 * and OnClickLeft then shift every nearby icon by one slot through PaiweiScroll and step curIndex,
 * so InitPaiweiInfo must run before either of them.
 */
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;
using XX_cont;
using SocketIO;
using LitJson;
public class RankingPrePanel : MonoBehaviour
{
	public UIGrid AwardGrid;
	public UILabel schedualLabel;
	CompetitionRanking selfRanking;

	public Transform[] AwardTransformArray;
	public GameObject[] RankingSprite;
	public GameObject[] StarContainer;
	/// <summary>
	/// One-based tier now centred in the carousel. It starts at the player's own tier, and the
	/// buttons are hidden at 1 and 6 so paging stops at the ends.
	/// </summary>
	int curIndex;
	public UILabel RaningLabel;
	public GameObject LeftButton;
	public GameObject RightButton;
	public AwardItem[] awardItems;
	public GameObject HelpGo;

	public void OnOpenHelpGo()
	{
		HelpGo.SetActive (true);
	}

	public void OnCloseHelpGo()
	{
		HelpGo.SetActive (false);
	}

	//刷新界面
	public void RefreshUI()
	{
		gameObject.SetActive (true);
		JsonData user_data = new JsonData ();
		user_data ["user_id"] = GameKernel.Get<IDatacenter> ().GetTheRoleData ().UID;
		// The callback runs on the server reply. An errno of 0 is success, and any other value
		// shows the server's errstr as a tip.
		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_RANKING_AWARD_INFO, user_data, (JsonData obj) => {
			if ((int)obj["errno"] == 0)
			{
				InitPaiweiInfo();
				CsREQ_RANKING_AWARD_INFO  award_info = JsonMapper.ToObject< CsREQ_RANKING_AWARD_INFO> (obj ["data"].ToJson ());
				// The label counts down, so a cur_schedule of 3 shows "7/10".
				schedualLabel.text = (10 - award_info.cur_schedule) + "/10";

				// Stops at the shorter of the two lists. Extra award items are not turned off
				// here, and extra server awards are not shown.
				for(int i = 0; i < awardItems.Length && i < award_info.award_list.Count; i++)
				{
					awardItems[i].Init(award_info.award_list[i],false);
					awardItems[i].gameObject.SetActive(true);
				}

			}else
			{
				UISystem.Instance.showTip((string)obj["errstr"]);
			}
		});
	}

	//点击开始比赛（暂定匹配界面）
	public void OnClickStartGame()
	{
		if (UIMainMenu.HasInstance)
		{
			UIMainMenu.Instance.OnClickTeamUI();
		}
	}


	//初始化选中信息
	public void InitPaiweiInfo(){
		selfRanking = GameKernel.Get<IDatacenter> ().GetTheRoleData ().m_CompetitionRanking;
		RightButton.SetActive (true);
		LeftButton.SetActive (true);
		RankingConfig config = GameKernel.Get<IResBindata>().GetRankingConfig(selfRanking.rankingType);
		RaningLabel.text = "当前段位：" + StringUtility.UTF8BytesToString(ref config.Desc);
		// Only the player's tier container stays visible, at index rankingType - 1, so rankingType
		// must lie between 1 and StarContainer.Length.
		for (int i = 0;i < StarContainer.Length;i++) {
			StarContainer[i].gameObject.SetActive(false);
		}

		StarContainer [selfRanking.rankingType - 1].gameObject.SetActive (true);
		if (selfRanking.rankingType == 6) {
			// Tier 6 shows its level as text instead of star icons, so level 4 shows "X4".
			StarContainer [selfRanking.rankingType - 1].gameObject.transform.FindChild ("Sprite/Label").GetComponent<UILabel> ().text = "X" + selfRanking.rankinglevel;
		} else
		{
			// Other tiers scale one star child to full size per level, capped at the container's
			// child count.
			for (int i = 0; i < StarContainer[selfRanking.rankingType-1].transform.childCount && i < selfRanking.rankinglevel; i++) {
				Transform t = StarContainer[selfRanking.rankingType-1].gameObject.transform.GetChild (i);
				t.FindChild ("Sprite").localScale = Vector3.one;
			}
		}

		// Icon i stands for tier i + 1. The player's tier goes to centre slot 2 at full size, the
		// tier below to slot 1 and the tier above to slot 3, and tiers further off go to slot 0 or
		// slot 4. With rankingType 3, icons 0 to 4 land in slots 0, 1, 2, 3 and 4.
		for (int i =0;i < RankingSprite.Length; i++) {
			if(selfRanking.rankingType == i + 1)
			{
				RankingSprite[i].transform.localScale = Vector3.one;
				RankingSprite[i].transform.localPosition = AwardTransformArray[2].localPosition;
			}
			else if(selfRanking.rankingType == i)
			{
				RankingSprite[i].transform.localScale = new Vector3(0.75f,0.75f,0.75f);
				RankingSprite[i].transform.localPosition = AwardTransformArray[3].localPosition;
			}else if(selfRanking.rankingType == i + 2)
			{
				RankingSprite[i].transform.localScale = new Vector3(0.75f,0.75f,0.75f);
				RankingSprite[i].transform.localPosition = AwardTransformArray[1].localPosition;
			}else
			{
				if(i+2 <selfRanking.rankingType)
				{
					RankingSprite[i].transform.localScale = new Vector3(0.75f,0.75f,0.75f);
					RankingSprite[i].transform.localPosition = AwardTransformArray[0].localPosition;
				}else if(i > selfRanking.rankingType)
				{
					RankingSprite[i].transform.localScale = new Vector3(0.75f,0.75f,0.75f);
					RankingSprite[i].transform.localPosition = AwardTransformArray[4].localPosition;
				}
			}
		}
		curIndex = selfRanking.rankingType;
		// Both buttons were switched on above, so the one pointing past tier 1 or tier 6 is
		// switched off again.
		if (curIndex == 6) {
			RightButton.SetActive (false);
		}
		if (curIndex == 1) {
			LeftButton.SetActive (false);
		}
	}

	//点击向右滑
	public void OnClickRight()
	{
		// Shifts icons one slot left. The centred tier shrinks into slot 1, the next tier grows
		// into the centre, the previous tier moves to slot 0, and the tier after next comes in at
		// slot 3.
		if (curIndex <= 6) {
			if(curIndex == 1)
			{
				LeftButton.SetActive(true);
			}
			for (int i =0;i < RankingSprite.Length; i++) {
				if(curIndex == i + 1)
				{
					RankingSprite[i].GetComponent<PaiweiScroll>().SetIndex(AwardTransformArray[1].localPosition,new Vector3(0.7f,0.7f,0.7f));
				}
				else if(curIndex == i)
				{
					RankingSprite[i].GetComponent<PaiweiScroll>().SetIndex(AwardTransformArray[2].localPosition,Vector3.one);
				}else if(curIndex == i + 2)
				{
					RankingSprite[i].GetComponent<PaiweiScroll>().SetIndex(AwardTransformArray[0].localPosition,new Vector3(0.7f,0.7f,0.7f));
				}else if(curIndex == i - 1)
				{
					RankingSprite[i].GetComponent<PaiweiScroll>().SetIndex(AwardTransformArray[3].localPosition,new Vector3(0.7f,0.7f,0.7f));
				}
			}
			curIndex ++;
			// The player's star container shows only while the carousel is centred on the player's
			// own tier.
			if (curIndex == selfRanking.rankingType)
			{
				StarContainer[selfRanking.rankingType - 1].gameObject.SetActive(true);
			}else{
				StarContainer[selfRanking.rankingType - 1].gameObject.SetActive(false);
			}
			if (curIndex == 6) {
				RightButton.SetActive(false);
			}
		}
	}

	//点击向左滑
	public void OnClickLeft()
	{
		// Mirror of OnClickRight. The centred tier goes to slot 3, the next to slot 4, the
		// previous grows into the centre, and the one before it moves to slot 1.
		if (curIndex > 1) {
			if(curIndex == 6)
			{
				RightButton.SetActive(true);
			}
			for (int i =0;i < RankingSprite.Length; i++) {
				if(curIndex == i + 1)
				{
					RankingSprite[i].GetComponent<PaiweiScroll>().SetIndex(AwardTransformArray[3].localPosition,new Vector3(0.7f,0.7f,0.7f));
				}
				else if(curIndex == i)
				{
					RankingSprite[i].GetComponent<PaiweiScroll>().SetIndex(AwardTransformArray[4].localPosition,new Vector3(0.7f,0.7f,0.7f));
				}else if(curIndex == i + 2)
				{
					RankingSprite[i].GetComponent<PaiweiScroll>().SetIndex(AwardTransformArray[2].localPosition,Vector3.one);
				}else if(curIndex == i + 3)
				{
					RankingSprite[i].GetComponent<PaiweiScroll>().SetIndex(AwardTransformArray[1].localPosition,new Vector3(0.7f,0.7f,0.7f));
				}
			}
			curIndex --;
			if (curIndex == selfRanking.rankingType)
			{
				StarContainer[selfRanking.rankingType - 1].gameObject.SetActive(true);
			}else{
				StarContainer[selfRanking.rankingType - 1].gameObject.SetActive(false);
			}
			if (curIndex == 1) {
				LeftButton.SetActive(false);
			}
		}
	}
}
