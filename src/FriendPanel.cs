/*
 * The social screen. It lists the friends in its own grid and holds the sub-panels that FriendSystem and
 * the rows reach through it: requests (m_ShenqingUI), a profile (m_chakanUI), private chat (m_chatUI),
 * recommended players and search. It draws the cached friend list when it opens, because FriendSystem
 * hands a cached list back without pushing it, and it closes itself, since nothing else does.
 */
using System.Collections.Generic;
using UnityEngine;
using JALTEVIO.Framework;

public class FriendPanel : UIComponent<FriendPanel>
{
    public ChatContainer m_chatUI;
    public FriendInfoContainer m_chakanUI;
    public FriendApproveContainer m_ShenqingUI;
    public RecommendFriendContainer m_tuijianUI;
    public SerchFriendContainer m_serchUI;

    public UIGrid FriendGrid;
    public FriendElement FriendElement;

    void Start()
    {
        RefreshFriendUI(GameKernel.Get<IFriendSys>().GetFriendList());
        // The chat tab starts with no conversation drawn, so a chat push that comes before it opens
        // (FriendSystem hands it to m_chatUI.OnNewMsg) finds none to draw into.
        m_chatUI.RefreshChatUI(new List<CsFriendChatInfo>());
    }

    /// <summary>
    /// A null list (not loaded yet, or a push before the first load) leaves the grid empty.
    /// </summary>
    public void RefreshFriendUI(List<CsFriendBaseInfo> infoList)
    {
        while (FriendGrid.transform.childCount > 0)
        {
            DestroyImmediate(FriendGrid.transform.GetChild(0).gameObject);
        }
        if (infoList != null)
        {
            for (int i = 0; i < infoList.Count; i++)
            {
                NGUITools.AddChild(FriendGrid.gameObject, FriendElement.gameObject).GetComponent<FriendElement>().Refresh(infoList[i]);
            }
        }
        FriendGrid.Reposition();
    }

    public void RefreshChatUI(List<CsFriendChatInfo> chatList)
    {
        m_chatUI.RefreshChatUI(chatList);
    }

    public void OnClickChat(int uid)
    {
        m_chatUI.gameObject.SetActive(true);
        m_chatUI.OnOpen(uid);
    }

    public void OnClickChatTab()
    {
        OnClickChat(0);
    }

    public void OnClickShenqing()
    {
        m_ShenqingUI.gameObject.SetActive(true);
        GameKernel.Get<IFriendSys>().ReqFriendApproveInfoList();
    }

    public void OnClickTuijian()
    {
        m_tuijianUI.gameObject.SetActive(true);
        m_tuijianUI.GetReCommendInfo();
    }

    public void OnClickSerch()
    {
        m_serchUI.gameObject.SetActive(true);
    }

    public void OnClose()
    {
        UISystem.Instance.DestroyTheUIByName("FriendPanel");
    }
}
