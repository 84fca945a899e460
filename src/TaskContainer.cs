/*
 * Shows the task list and the activity progress. RefreshUI sends the task list request, and the
 * reply rebuilds one TaskElement per task, fills the activity bar and updates the reward boxes.
 * Along the way it records whether any task or box is ready to claim, and clears the main menu's
 * task red point when none is.
 */
using UnityEngine;
using JALTEVIO.Framework;
using SocketIO;
using LitJson;
using XX_cont;
using EVBEZA;

/// <summary>
/// 任务容器
/// </summary>
public class TaskContainer : MonoBehaviour
{
    public Transform[] ActiveBox;
    public UIGrid TaskGrid;
    public GameObject TaskElement;

    public UILabel CurActivePointLabel;
    public UISprite CurActivePointSprit;
    /// <summary>
    /// Reset only on a successful reply, so after an error it keeps the previous reply's value.
    /// </summary>
    bool ifNeedRedPoint = false;

    public UISlider m_slider;
    /// <summary>
    /// Thumb's original scale, captured on the first reply so it can be restored after the thumb
    /// has been hidden.
    /// </summary>
    Vector3? m_thumbScale;
    public void RefreshUI()
    {
        OnReqGetTaskList();
    }

    /// <summary>
    /// 请求获取任务列表
    /// </summary>
    public void OnReqGetTaskList()
    {
        JsonData ttt = new JsonData();
        ttt["user_id"] = JALTEVIO.Framework.GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_TASK_LIST, ttt, OnGetTaskListBack, false);
    }

	/// <summary>
	/// 任务列表返回
	/// </summary>
	/// <param name="obj">Object.</param>
	public void OnGetTaskListBack(JsonData obj)
    {
        if ((int)obj["errno"] == 0)
        {
            ifNeedRedPoint = false;
            CsREQ_TASK_LIST cs_info = JsonMapper.ToObject<CsREQ_TASK_LIST>(obj["data"].ToJson());
            // DestroyImmediate makes childCount drop at once, so this loop ends.
            while (TaskGrid.transform.childCount > 0)
            {
                GameObject.DestroyImmediate(TaskGrid.transform.GetChild(0).gameObject);
            }
            
            for (int i = 0; i < cs_info.task_list.Count;i++ )
            {
                GameObject go = NGUITools.AddChild(TaskGrid.gameObject, TaskElement);
                go.GetComponent<TaskElement>().RefreshUI(cs_info.task_list[i]);
                if (cs_info.task_list[i].taskStatus == 1)
                {                   
                    ifNeedRedPoint = true;
                }
            }
            TaskGrid.Reposition();

            CurActivePointLabel.text = StringUtility.BuildString(string.Empty, cs_info.cur_active_point.ToString());
            // Activity points are out of 100: 45 points gives a 0.45 fill. At 100 or more the
            // slider thumb is hidden.
            CurActivePointSprit.fillAmount = cs_info.cur_active_point / 100.0f;
            m_slider.value = cs_info.cur_active_point / 100.0f;
            Transform thumb = m_slider.transform.FindChild("Tumb");
            if (m_thumbScale == null)
                m_thumbScale = thumb.localScale;
            thumb.localScale = m_slider.value >= 1.0f ? Vector3.zero : m_thumbScale.Value;

            for (int i = 0; i < cs_info.active_box_list.Count;i++ )
            {
                // boxId is 1-based, so box 1 maps to ActiveBox[0]. Every id must fall within the
                // array.
                Transform boxTrans = ActiveBox[cs_info.active_box_list[i].boxId - 1];
                boxTrans.GetComponent<BoxElement>().Refresh(cs_info.active_box_list[i]);
                if (cs_info.active_box_list[i].boxStatus == 1)
                {                   
                    ifNeedRedPoint = true;
                }
            }
        }
        else
        {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }

        // This only ever closes the red point; nothing in this method turns it on.
        if (!ifNeedRedPoint)
        {
            UIComponent<UIMainMenu>.Instance.OnCloseRedPoint(RedPointType.RED_TASK);
        }
    }
}
