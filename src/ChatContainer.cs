/*
 * Runs the friend chat view: a list of conversations on one grid and the messages of the selected
 * conversation on another. RefreshChatUI rebuilds both grids and maps each created friend element
 * to its CsFriendChatInfo in m_dicChatInfo2Element. OnSelectChatFriend and SendMsg look chats up
 * through that map. OnNewMsg appends a message only when it belongs to the open conversation held
 * in curTalkId. SelectedId, set by OnOpen, picks which friend to open after the next rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;
using EVBEZA;
using Random = System.Random;

	public class ChatContainer : MonoBehaviour {

    public UIGrid ChatFriendGrid;
    public UIGrid ChatMsgGrid;

    public UILabel chatMsgLabel;

    public UIInput MsgInputLabel;

    public ChatFriendElement chatfriendElement;
    public ChatMsgElement chatmsgOthersElement;
    public ChatMsgElement chatmsgSelfElement;

    /// <summary>
    /// Keys are the spawned list elements, so entries are recreated on every RefreshChatUI; lookups
    /// by friend uid scan the values.
    /// </summary>
    public Dictionary<ChatFriendElement,CsFriendChatInfo> m_dicChatInfo2Element;

    private ChatFriendElement curTalkFriend;
    private int curTalkId;

    private bool Initialed = false;
	private int SelectedId = 0;

	/// <summary>
	/// Stores the friend to preselect, where 0 means no preference, and asks the friend system for
	/// the chat list while Initialed is false.
	/// </summary>
	public void OnOpen(int id = 0)
	{
	    SelectedId = id;
		if (!Initialed)
		{
			GameKernel.Get<IFriendSys>().ReqFriendChatList();
		}

	}


    public void RefreshChatUI(List<CsFriendChatInfo> ChatList)
    {
        ChatFriendElement SelectElement = null;
        // Resetting curTalkId makes the following OnSelectChatFriend rebuild the just-emptied
        // message grid, even when the same friend is selected again.
        curTalkId = 0;
        while (ChatMsgGrid.transform.childCount > 0)
        {
            DestroyImmediate(ChatMsgGrid.transform.GetChild(0).gameObject);
        }


        while (ChatFriendGrid.transform.childCount > 0)
        {
            DestroyImmediate(ChatFriendGrid.transform.GetChild(0).gameObject);
        }

        if (m_dicChatInfo2Element == null)
        {
            m_dicChatInfo2Element = new Dictionary<ChatFriendElement, CsFriendChatInfo>();
        }
        else
        {
            m_dicChatInfo2Element.Clear();
        }
        for (int i = 0,imax = ChatList.Count; i < imax; i++)
        {
            var item = NGUITools.AddChild(ChatFriendGrid.gameObject, chatfriendElement.gameObject);
            // Items are named 1..n and the preselected friend is renamed "0", so it comes first
            // when the grid orders children by name.
            item.name = (i + 1).ToString();
            ChatFriendElement element = item.GetComponent<ChatFriendElement>();
            element.RefreshUI(ChatList[i]);
            m_dicChatInfo2Element.Add(element,ChatList[i]);

	        if (SelectedId != 0 && SelectedId == ChatList[i].uid)
	        {
                item.name = 0.ToString();
	            SelectElement = element;
	        }
            //添加到记录表
        }

	    // Without a match, the first created child is chosen; an empty list selects nothing and
	    // leaves both grids empty.
	    if (SelectElement == null && ChatList.Count > 0)
	    {
		    SelectElement = ChatFriendGrid.transform.GetChild(0).GetComponent<ChatFriendElement>();
	    }

        ChatFriendGrid.Reposition();

		if (SelectElement != null)
		{
			OnSelectChatFriend(SelectElement);
		}
    }

    /// <summary>
    /// Unknown elements are ignored. Otherwise the highlight moves by scaling HighT to zero on the
    /// old element and to one on the new. The message grid is rebuilt only when the friend's uid
    /// differs from curTalkId, and each message uses the self prefab when its uid equals the
    /// player's UID.
    /// </summary>
    public void OnSelectChatFriend(ChatFriendElement element)
    {
        CsFriendChatInfo selectTarget;
        int selfid = (int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        if (m_dicChatInfo2Element.TryGetValue(element, out selectTarget))
        {
            if (curTalkFriend != null)
            {
                curTalkFriend.HighT.localScale = Vector3.zero;
            }
            curTalkFriend = element;
            curTalkFriend.HighT.localScale = Vector3.one;
            if (curTalkId == selectTarget.uid)
            {
                return;
            }
            curTalkId = selectTarget.uid;
            //清除当前聊天
            while (ChatMsgGrid.transform.childCount > 0)
            {
                DestroyImmediate(ChatMsgGrid.transform.GetChild(0).gameObject);
            }

            for (int i = 0, imax = selectTarget.chatMsgList.Count; i < imax; i++)
            {

                GameObject item;
                if (selectTarget.chatMsgList[i].uid == selfid)
                {
                    item = NGUITools.AddChild(ChatMsgGrid.gameObject, chatmsgSelfElement.gameObject);
                }
                else
                {
                    item = NGUITools.AddChild(ChatMsgGrid.gameObject, chatmsgOthersElement.gameObject);
                }

                ChatMsgElement msgele = item.GetComponent<ChatMsgElement>();
                msgele.InitChatMsg(selectTarget, selectTarget.chatMsgList[i].msgInfo);
                
            }

            ChatMsgGrid.Reposition();
        }
    }

    public void SendMsg(string msg)
    {
        CsFriendChatInfo selectTarget;
        int selfid = (int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        if (curTalkFriend == null || m_dicChatInfo2Element == null)
        {
            return;
        }
        if (m_dicChatInfo2Element.TryGetValue(curTalkFriend, out selectTarget))
        {
            var _test = new JsonData();
            _test["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            _test["receiver_id"] = selectTarget.uid;
            _test["msginfo"] = msg;
	        // The conversation id is captured now, so a reply that arrives after the player
	        // switches friends is still recorded against the friend it was sent to.
	        int chachedid = curTalkId;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_SEND_CHAT_MSG, _test, (obj) =>
            {
                if ((int)obj["errno"] == 0)
                {
                    MsgInputLabel.text = string.Empty;

                    CsREQ_SEND_CHAT_MSG info = LitJson.JsonMapper.ToObject<CsREQ_SEND_CHAT_MSG>(obj["data"].ToJson());

                    // The sent message is stored in the friend system and then passed to OnNewMsg,
                    // which shows it only if that conversation is still open.
                    GameKernel.Get<IFriendSys>().AddChstMsg(info.msginfo, chachedid);
                    OnNewMsg(info.msginfo, chachedid);
                    chatMsgLabel.text = string.Empty;
                }
                else
                {
                    UISystem.Instance.showTip((string)obj["errstr"]);
                }
            });

        }
        

    }

    /// <summary>
    /// Finds the chat whose uid equals id and, when it is the open conversation, appends one
    /// message item with the prefab chosen by sender. Other conversations and unknown ids change
    /// nothing on screen.
    /// </summary>
    public void OnNewMsg(CsP2PMsgInfo msg,int id)
    {
        int selfid = (int)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        foreach (var pair in m_dicChatInfo2Element)
        {
            if (pair.Value.uid == id)
            {
                
                CsFriendChatInfo info = pair.Value;
                if (id == curTalkId)
                {

                    GameObject item;
                    if (msg.uid == selfid)
                    {
                        item = NGUITools.AddChild(ChatMsgGrid.gameObject, chatmsgSelfElement.gameObject);
                    }
                    else
                    {
                        item = NGUITools.AddChild(ChatMsgGrid.gameObject, chatmsgOthersElement.gameObject);
                    }

                    ChatMsgElement msgele = item.GetComponent<ChatMsgElement>();

                    if (msg.uid == selfid)
                    {
                        msgele.InitChatMsg(info, msg.msgInfo);
                    }else
                    {
                        msgele.InitChatMsg(info, msg.msgInfo);
                    }


                    ChatMsgGrid.Reposition();
                }
    
                break;
            }
        }
    }

    public void OnClose()
    {
        // Clearing curTalkId means the next selection always rebuilds the message grid.
        curTalkId = 0;
        gameObject.SetActive(false);
    }
}
