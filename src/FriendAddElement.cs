/*
 * Shows a player who can be added as a friend and sends the add request when clicked. Refresh must
 * run first, because OnClickAdd reads the uid it stores.
 */
using UnityEngine;
using EVBEZA;
using XX_cont;
using SocketIO;
using LitJson;
using JALTEVIO.Framework;

public class FriendAddElement : MonoBehaviour 
{
	private CsFriendBaseInfo m_CfgInfo;
	public UILabel LabelName;

	public UILabel LabelLastLogin;

	public UILabel LabelRanking;

	public UISprite SpritHeadIcon;

	public UISprite SpritRanking;

	public GameObject AddGo;

	public GameObject DoneGo;

	public void Refresh(CsFriendBaseInfo info)
	{
		m_CfgInfo = info;
		LabelName.text = info.name;
		RankingConfig conf = GameKernel.Get<IResBindata>().GetRankingConfig(info.rankinfo.rankingType);
		// The rank text is the config's Desc followed by whatever GetLoumaNumber returns for the
		// rank level.
		LabelRanking.text = StringUtility.UTF8BytesToString(ref conf.Desc) + StringUtility.GetLoumaNumber(info.rankinfo.rankinglevel);
		SpritRanking.spriteName = StringUtility.UTF8BytesToString(ref conf.PicDesc);
		UISystem.Instance.SetHeadIcon(SpritHeadIcon, info.headIconId);
	}

	public void OnClickAdd()
	{
		// The request carries the current role's UID and a one-item friend_id_list, e.g. {user_id:
		// 10, friend_id_list: [25]}.
		JsonData _message = new JsonData();
		_message["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		_message["friend_id_list"] = new JsonData();
		JsonData _id = m_CfgInfo.uid;
		_message["friend_id_list"].Add(_id);

		SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ADD_FRIEND, _message, (obj)=>
        {
            // Success does nothing here; a nonzero errno shows the server's errstr as a tip.
            if((int)obj["errno"]== 0)
            {
            }
            else
			{
				UISystem.Instance.showTip((string)obj["errstr"]);
                            
			}
        }, false
        );

	}
}
