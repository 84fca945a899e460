/*
 * Asks the server for task and activity-box rewards and routes task jump codes to main-menu
 * screens. Both reward requests send the player's UID with the id over the socket component. The
 * reply handler shows the awarded items when the list is non-empty and refreshes the main menu's
 * task container when a menu exists, or shows the server's errstr when errno is nonzero. Tiaozhuan
 * does nothing unless a main menu exists; then it opens a sub-screen, sets its bottom-bar toggle
 * and, for some codes, requests room info for a game type.
 */
using LitJson;
using EVBEZA;
using SocketIO;
using JALTEVIO.Framework;

/// <summary>
/// 任务系统
/// </summary>
public class TaskSystem : ITaskSys
{

    public void GetTaskAward(int TaskId)
    {
        // The request carries user_id and task_id; the reply is handled later in the callback, so
        // nothing here waits for it.
        JsonData reqData = new JsonData();
        reqData["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        reqData["task_id"] = TaskId;
        SocketIO.SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_TASK_AWARD, reqData, (LitJson.JsonData obj) =>
        {
            // Zero errno means success; only then is data mapped to CsREQ_TASK_AWARD, whose
            // award_list decides whether the award panel appears.
            if ((int)obj["errno"] == 0)
            {
                CsREQ_TASK_AWARD req = JsonMapper.ToObject<CsREQ_TASK_AWARD>(obj["data"].ToJson());
                if (req.award_list.Count > 0)
                {
                    UISystem.Instance.showAwardPanel(req.award_list);

                }
                // The menu may not exist when the reply arrives; the refresh is then skipped while
                // the award panel still shows.
                if (UIComponent<UIMainMenu>.HasInstance)
                {
                    UIComponent<UIMainMenu>.Instance.m_taskContainer.RefreshUI();
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }
    public void GetBoxAward(int BoxId)
    {
        JsonData reqData = new JsonData();
        reqData["user_id"] = GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        reqData["box_id"] = BoxId;
        // Same flow as GetTaskAward, with box_id and CsREQ_ACTIVEBOX_AWARD in place of the task
        // fields.
        SocketIO.SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ACTIVEBOX_AWARD, reqData, (LitJson.JsonData obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                CsREQ_ACTIVEBOX_AWARD req = JsonMapper.ToObject<CsREQ_ACTIVEBOX_AWARD>(obj["data"].ToJson());
                if (req.award_list.Count > 0)
                {
                    UISystem.Instance.showAwardPanel(req.award_list);
                }
                if (UIComponent<UIMainMenu>.HasInstance)
                {
                    UIComponent<UIMainMenu>.Instance.m_taskContainer.RefreshUI();
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    /// <summary>
    /// 带编辑任务跳转
    /// </summary>
    /// <param name="jumpType"></param>
    public void Tiaozhuan(int jumpType)
    {
        // Every case except 3 reaches into the main menu's children, so without a menu no jump
        // runs, code 3 included.
        if (UIComponent<UIMainMenu>.HasInstance == false)
            return;
        switch (jumpType)
        {
            // Codes 1, 2 and 6 open the match screen with the room toggle on and differ only in
            // the game type sent to ReqRoomInfo: classic, competition and coin.
            case 1:
                {
                    // FindChild returns null for a missing path, so renaming any of these child
                    // objects makes the following .gameObject or GetComponent access throw.
                    UIComponent<UIMainMenu>.Instance.OnSubUIClick(UIComponent<UIMainMenu>.Instance.transform.FindChild("MatchContainer").gameObject);
                    UIComponent<UIMainMenu>.Instance.transform.FindChild("DownBtn/RoomToggle").GetComponent<UIToggle>().value = true;
                    UIComponent<UIMainMenu>.Instance.ReqRoomInfo(GAMETYPE.GAMETYPE_ENM_CLASSIC);
                }
                break;
            case 2:
                {
                    UIComponent<UIMainMenu>.Instance.OnSubUIClick(UIComponent<UIMainMenu>.Instance.transform.FindChild("MatchContainer").gameObject);
                    UIComponent<UIMainMenu>.Instance.transform.FindChild("DownBtn/RoomToggle").GetComponent<UIToggle>().value = true;
                    UIComponent<UIMainMenu>.Instance.ReqRoomInfo(GAMETYPE.GAMETYPE_ENM_COMPETETION);
                }
                break;
            case 3:
                {
                    // Only this case opens its panel through UISystem instead of a main-menu
                    // child.
                    UISystem.Instance.CreateTheUIByName("ZhuanpanPanel", true);
                }
                break;
            case 4:
                {
                    UIComponent<UIMainMenu>.Instance.OnSubUIClick(UIComponent<UIMainMenu>.Instance.transform.FindChild("ItemContainer").gameObject);
                    UIComponent<UIMainMenu>.Instance.transform.FindChild("DownBtn/Item").GetComponent<UIToggle>().value = true;
                }
                break;
            case 5:
                {
                    UIComponent<UIMainMenu>.Instance.OnSubUIClick(UIComponent<UIMainMenu>.Instance.transform.FindChild("RoleAbout/RoleContainer").gameObject);
                    UIComponent<UIMainMenu>.Instance.transform.FindChild("DownBtn/juese").GetComponent<UIToggle>().value = true;
                }
                break;
            case 6:
                {
                    UIComponent<UIMainMenu>.Instance.OnSubUIClick(UIComponent<UIMainMenu>.Instance.transform.FindChild("MatchContainer").gameObject);
                    UIComponent<UIMainMenu>.Instance.transform.FindChild("DownBtn/RoomToggle").GetComponent<UIToggle>().value = true;
                    UIComponent<UIMainMenu>.Instance.ReqRoomInfo(GAMETYPE.GAMETYPE_ENM_COIN);
                }
                break;
            case 7:
                {
                    // Code 7 switches the sub-screen without touching any bottom-bar toggle.
                    UIComponent<UIMainMenu>.Instance.OnSubUIClick(UIComponent<UIMainMenu>.Instance.transform.FindChild("NewBattle").gameObject);
                }
                break;
            case 8:
                {
                    // Code 8 opens the room list with the room toggle on but sends no room
                    // request.
                    UIComponent<UIMainMenu>.Instance.OnSubUIClick(UIComponent<UIMainMenu>.Instance.transform.FindChild("RoomContainer").gameObject);
                    UIComponent<UIMainMenu>.Instance.transform.FindChild("DownBtn/RoomToggle").GetComponent<UIToggle>().value = true;
                }
                break;
            case 9:
                {
                    UIComponent<UIMainMenu>.Instance.OnSubUIClick(UIComponent<UIMainMenu>.Instance.transform.FindChild("RankingPrePanel").gameObject);
                    // Code 9 also refreshes the ranking preview after showing it; unknown codes do
                    // nothing.
                    UIComponent<UIMainMenu>.Instance.m_rankingPreUI.RefreshUI();
                }
                break;
            default:
                break;
        }
    }
}
