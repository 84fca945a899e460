/*
 * Fills one conversation row with the friend's name, an online or offline label taken from
 * if_login, and the head icon.
 */
using UnityEngine;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;
using EVBEZA;

public class ChatFriendElement : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LastLogin;

    public UISprite SpritHead;

    public Transform HighT;
    public void RefreshUI(CsFriendChatInfo info)
    {
        NameLabel.text = info.name;
        // Only the value 1 counts as online; every other value shows offline.
        if (info.if_login == 1)
        {
            LastLogin.text = "在线";
        }
        else
        {
            LastLogin.text = "离线";
        }

        UISystem.Instance.SetHeadIcon(SpritHead, info.headIconId);
    }
	
}
