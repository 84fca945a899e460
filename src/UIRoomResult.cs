/*
 * Builds the end-of-room result screen in one InitRoomResultInfo call. It adds one
 * ScoreResultElement per result under ScoreContainer and copies the local player's row into
 * selfScore. It then picks a layout from matchRanking and matchResult and shows gold or voucher
 * rows from the award list. Start closes any open UIZhezhao. WaitToStart only runs a five-second
 * countdown text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JALTEVIO.Framework;
using EVBEZA;

public class UIRoomResult : UIComponent<UIRoomResult> {

	public List<RoomResultInfo> m_roomResultInfoList;
	public GameObject ScoreElementPrefab;
	public UIGrid ScoreContainer;
	public UILabel waitLabel;
	public GameObject ReturnBtn;
	public GameObject MatchContainer;
	public UILabel matchRankingLabel;
	public UILabel matchScoreLabel;
	public UILabel ScoreLabel;
	public UILabel ContentLabel;
	public GameObject endlabel;
	public UILabel GoldNum;
	public UILabel QuanNum;
	public UILabel HuafeiNum;
	public GameObject selfScore;
	public UISprite ResultSprit;
	public GameObject awardAnim;

	// Use this for initialization
	void Start () {
		if(UIZhezhao.HasInstance){
			UISystem.Instance.DestroyTheUIByName("UIZhezhao");
		}
	}
	
	// Update is called once per frame

	void Update () {
	}

	public void InitRoomResultInfo(List<RoomResultInfo> ResultInfoList,int matchScore,int matchRanking,int matchResult,List<AwardInfo> awardlist){
		m_roomResultInfoList = ResultInfoList;
		// In the duihuan guide the voucher row is forced to 100; a type 2 award below can
		// overwrite it.
		if(GameKernel.Get<IGuidesys>().GetEnumGuideType() == EnumGuideType.EnumGuideType_duihuan){
			transform.FindChild("LeadContent").localScale = Vector3.one;
			QuanNum.text = "100";
			QuanNum.transform.parent.gameObject.SetActive(true);
			HuafeiNum.text = "(价值" + 1 + "元话费)";
		}
		for (int i = 0; i < m_roomResultInfoList.Count; i++) {
			GameObject Element = NGUITools.AddChild(ScoreContainer.gameObject,ScoreElementPrefab);
			// The second argument is true only for the local player's row, which is also mirrored
			// into selfScore.
			Element.GetComponent<ScoreResultElement>().InitScoreResult(m_roomResultInfoList[i],m_roomResultInfoList[i].uid == GameKernel.Get<IDatacenter>().GetTheRoleData().UID);
			if(m_roomResultInfoList[i].uid == GameKernel.Get<IDatacenter>().GetTheRoleData().UID){
				selfScore.GetComponent<ScoreResultElement>().InitScoreResult(m_roomResultInfoList[i],true);
				// ScoreLabel shows the player's ranking, not a score.
				ScoreLabel.text = m_roomResultInfoList[i].ranking.ToString();
			}
				
		}
		// Reposition lays the grid out again after all children have been added.
		ScoreContainer.Reposition();

		// A matchRanking of 0 hides MatchContainer and builds the text without a round number.
		if(matchRanking == 0){
			ReturnBtn.transform.localScale = Vector3.one;
			MatchContainer.transform.localScale = Vector3.zero;
			ContentLabel.text = "恭喜您在[05f5fe]"+GameKernel.Get<IBattlesys>().GetBattleName()+"[-]比赛中荣获了";
			ResultSprit.spriteName = "jieshu";
			endlabel.transform.localPosition = new Vector3(-154f,-136f,0f);
		}
		else{
			// The round counter is incremented before the text is built, so a stored round of 2 is
			// shown as 3; each call adds one.
			GameKernel.Get<IBattlesys>().SetBattleLunshu(GameKernel.Get<IBattlesys>().GetBattleLunshu() + 1);
			ContentLabel.text = "恭喜您在[05f5fe]"+GameKernel.Get<IBattlesys>().GetBattleName()+"[-]第[00ff00]"+GameKernel.Get<IBattlesys>().GetBattleLunshu()+"[-]轮比赛中荣获了";
			MatchContainer.transform.localScale = Vector3.one;
			matchRankingLabel.text = matchRanking.ToString();
			matchScoreLabel.text = matchScore.ToString();
			// A matchResult other than 1, 2 or 3 leaves ReturnBtn's scale and the result sprite as
			// they were.
			if(matchResult == 1){
				ReturnBtn.transform.localScale = Vector3.one;
				ResultSprit.spriteName = "shibai";
				awardAnim.SetActive(false);
			}
			else if(matchResult == 2){
				// Result 2 hides the return button and starts the countdown. The coroutine stops
				// if this object is disabled or destroyed.
				StartCoroutine(WaitToStart());
				ReturnBtn.transform.localScale = Vector3.zero;
				ResultSprit.spriteName = "chenggong";
			}
			else if(matchResult == 3){
				ReturnBtn.transform.localScale = Vector3.one;
				// Result 3 hides MatchContainer, which was shown just above.
				MatchContainer.transform.localScale = Vector3.zero;
				ResultSprit.spriteName = "jieshu";
			}
		}
		if(awardlist.Count>0){
			endlabel.gameObject.SetActive(true);
		}
		for (int i = 0; i < awardlist.Count; i++) {
			if(awardlist[i].m_awardType == 1){
				GoldNum.transform.parent.gameObject.SetActive(true);
				// The award number is cast to uint before formatting.
				GoldNum.text = StringUtility.TransferNumber((uint)awardlist[i].m_awardNum);
			}
			else if(awardlist[i].m_awardType == 2){
				QuanNum.text =StringUtility.TransferNumber((uint)awardlist[i].m_awardNum);
				QuanNum.transform.parent.gameObject.SetActive(true);
				// The value is m_awardNum divided by 100, so an award of 250 shows 2.5.
				HuafeiNum.text = "(价值" + awardlist[i].m_awardNum/100.0f + "元话费)";
			}
		}
	}

	public void  OnBacktoHall(){
		GameKernel.Get<IBattlesys>().QuitRoom();
	}

	/// <summary>
	/// Updates waitLabel once per second from 5 down to 1, then shows a final message after about
	/// five seconds.
	/// </summary>
	IEnumerator  WaitToStart(){
		waitLabel.gameObject.SetActive(true);
		waitLabel.text ="[00ff00]5[-]秒后进入下一轮";
		yield return new WaitForSeconds(1);
		waitLabel.text ="[00ff00]4[-]秒后进入下一轮";
		yield return new WaitForSeconds(1);
		waitLabel.text = "[00ff00]3[-]秒后进入下一轮";
		yield return new WaitForSeconds(1);
		waitLabel.text = "[00ff00]2[-]秒后进入下一轮";
		yield return new WaitForSeconds(1);
		waitLabel.text = "[00ff00]1[-]秒后进入下一轮";
		yield return new WaitForSeconds(1);
		waitLabel.text = "即将进入下一轮...";
	}



}
