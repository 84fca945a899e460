/*
 * Looks up a player by ID over the socket connection, shows the match in a FriendAddElement, and
 * lets the user send an add-friend request for that match. The search reply stores the found info,
 * which OnClickAddFriend then reads, so adding works only after a successful search. OnClose hides
 * the result and the panel and clears the ID label.
 */
using UnityEngine;
using LitJson;
using System;
using SocketIO;
using JALTEVIO.Framework;
using EVBEZA;

public class SerchFriendContainer : MonoBehaviour
{
    public UILabel ReserchIdLabel;
    public FriendAddElement m_element;

    CsFriendBaseInfo mFriendInfo;


    static Action<JsonData> mf;

    public void OnClose()
    {
        m_element.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        ReserchIdLabel.text = string.Empty;
    }

    public void OnSerchFriend(string ID)
    {
        // Cleared before each search and set by a found player; the add request below is sent only
        // while this is non-null.
        mFriendInfo = null;

        JsonData jd = new JsonData();
        jd["friend_id"] = ID;
        // The handler runs later, when the server answers. An errno of 0 means success; any other
        // value shows errstr as a tip.
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_SERCHFRIEND_BY_ID, jd, (obj) =>
        {

            if ((int)obj["errno"] == 0)
            {
                CsREQ_SERCHFRIEND_BY_ID cs = JsonMapper.ToObject<CsREQ_SERCHFRIEND_BY_ID>(obj["data"].ToJson());

                mFriendInfo = cs.friend_info;
                m_element.Refresh(cs.friend_info);
                m_element.gameObject.SetActive(true);

            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }

        }, false);
    }

    public void OnClickAddFriend()
    {
        if (mFriendInfo == null)
            return;

        JsonData jd = new JsonData();
        jd["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        jd["friend_id_list"] = new JsonData();

        // The uid is wrapped as JsonData and appended, so friend_id_list is sent as an array
        // holding one id.
        JsonData fd = mFriendInfo.uid;
        jd["friend_id_list"].Add(fd);

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ADD_FRIEND, jd, (obj) =>
        {
            // A successful add changes nothing on screen here; only a failure gives feedback.
            if ((int)obj["errno"] == 0)
            {
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }

        }, false);
    }


}
