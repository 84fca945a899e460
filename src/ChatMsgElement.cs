/*
 * Fills one chat bubble with a sender name, the message text and the head icon from the
 * conversation's friend info.
 */
using UnityEngine;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;
using EVBEZA;

public class ChatMsgElement : MonoBehaviour
{
    
    public UISprite spritHead;
    public UISprite spritRanking;
    public UILabel LabelName;
    public UILabel LabelChatStr;


    public bool isSelf;

    public CsFriendChatInfo info;
    public void InitChatMsg(CsFriendChatInfo info, string msgInfo)
    {
        // isSelf chooses the name source: the player's own role name when set, otherwise the
        // friend's name from info.
        if (isSelf)
        {

            LabelName.text = GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName;
        }
        else
        {
            LabelName.text = info.name;
        }


        LabelChatStr.text = msgInfo;
        UISystem.Instance.SetHeadIcon(spritHead, info.headIconId);
    }
}
