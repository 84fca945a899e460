/*
 * Fetches recommended friends and rebuilds the grid with one FriendAddElement per entry. It keeps
 * the same entries in m_friendList so OnClickAddAll can request all of them in one message.
 * OnClose empties both the grid and the list, then hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using SocketIO;
using LitJson;
using JALTEVIO.Framework;
using EVBEZA;

public class RecommendFriendContainer : MonoBehaviour {

	public UIGrid FriendGrid;
	public FriendAddElement FriendElement;
	/// <summary>
	/// Mirrors the rows in FriendGrid. It is cleared and refilled together with them.
	/// </summary>
	public List<CsFriendBaseInfo> m_friendList = new List<CsFriendBaseInfo>();
	//获取推荐好友
	public void GetReCommendInfo()
	{
		JsonData user_data = new JsonData ();
		user_data ["user_id"] = GameKernel.Get<IDatacenter> ().GetTheRoleData ().UID;
		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_RECOMMEND_FRIEND, user_data, (JsonData obj) => {
			if((int)obj["errno"] == 0)
			{
				CsREQ_RECOMMEND_FRIEND list = JsonMapper.ToObject<CsREQ_RECOMMEND_FRIEND>(obj["data"].ToJson());
				// DestroyImmediate removes the child at once, so childCount drops. With a deferred
				// Destroy, this loop's condition would not change within the frame.
				while (FriendGrid.transform.childCount > 0) {
					GameObject.DestroyImmediate(FriendGrid.transform.GetChild(0).gameObject);
				}
				m_friendList.Clear();
				for (int i = 0, imax = list.friend_info_list.Count; i < imax; i++) {
					GameObject go = NGUITools.AddChild(FriendGrid.gameObject, FriendElement.gameObject);
					FriendAddElement ele = go.GetComponent<FriendAddElement>();
					ele.Refresh(list.friend_info_list[i]);
					m_friendList.Add(list.friend_info_list[i]);
				}
				
				FriendGrid.Reposition();
			}else
			{
				UISystem.Instance.showTip((string)obj["errstr"]);
			}
		});
	}

	//点击刷新按钮
	public void OnClickRefreshBtn()
	{
		GetReCommendInfo ();
	}

	//全部添加
	public void OnClickAddAll()
	{
		JsonData all_friend = new JsonData ();
		all_friend ["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		all_friend ["friend_id_list"] = new JsonData ();
		for (int i = 0; i < m_friendList.Count; i++) {
			// With no recommendations, the request still goes out with an empty friend_id_list.
			JsonData data = m_friendList[i].uid;
			all_friend["friend_id_list"].Add (data);
		}
		SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ADD_FRIEND, all_friend, (JsonData obj) =>
		                                           {
			// On success nothing is shown. Only errors raise a tip.
			if ((int)obj["errno"] == 0)
			{
	
			}else
			{
				UISystem.Instance.showTip((string)obj["errstr"]);
			}
		});
	}

	//关闭
	public void OnClose()
	{
		while (FriendGrid.transform.childCount > 0) {
					GameObject.DestroyImmediate(FriendGrid.transform.GetChild(0).gameObject);
		}
		m_friendList.Clear ();
		this.gameObject.SetActive (false);
	}
}
