/*
 * Fills one task row from the server state and the static config. It sets the labels, the progress
 * text, which action button is visible and the reward icons, and its buttons pass the task's jump
 * page or id to the task system.
 */
using UnityEngine;
using XX_cont;
using System.Collections.Generic;
using JALTEVIO.Framework;
using EVBEZA;

public class TaskElement : MonoBehaviour
{
    public UILabel NameLabel;

    public UILabel DescLabel;

    public UILabel JinduLabel;

    public Transform GotoBtn;

    public Transform PickBtn;

    public Transform DoneBtn;
    public Transform GoDoing;

    public AwardItem[] awards;

    TaskConfigInfo m_info = null;
	  
    public void RefreshUI(CsTaskInfo info)
    {
        m_info = GameKernel.Get<IResBindata>().GetTaskConfigInfo(info.taskId);
        NameLabel.text = StringUtility.UTF8BytesToString(ref m_info.Name);
        DescLabel.text = StringUtility.UTF8BytesToString(ref m_info.Desc);
        // Progress is shown as current/total, e.g. 3/5.
        JinduLabel.text = StringUtility.BuildString(new string[]{info.curSchedule.ToString(), "/", info.totalSchedule.ToString()});
        // Rows are named by a status letter plus the task id: B unfinished, A claimable, C
        // claimed. A claimable task 12 becomes A12.
        string unlock = string.Empty;
        //未完成
        if (info.taskStatus == 0)
        {
            unlock = "B";
            // With JumpPage 0 the in-progress marker shows instead of the goto button.
            if (m_info.JumpPage == 0)
            {
                GoDoing.localScale = Vector3.one;
            }
            else
            {
                GotoBtn.localScale = Vector3.one;
            }
        }
        //未领取奖励
        else if (info.taskStatus == 1)
        {
            PickBtn.localScale = Vector3.one;
            unlock = "A";
            JinduLabel.color = Color.green;
        }
        //已经领取奖励
        else if (info.taskStatus == 2)
        {
            DoneBtn.localScale = Vector3.one;
            unlock = "C";
            JinduLabel.color = Color.green;
        }

        // The reward count must not exceed awards.Length. Slots past the list keep their prefab
        // scale.
        List<AwardInfo> itemList = StringUtility.ParseAwardInfoListString(StringUtility.UTF8BytesToString(ref m_info.Award));
        for (int i = 0; i < itemList.Count; i++)
        {
            awards[i].Init(itemList[i], false);
            awards[i].transform.localScale = Vector3.one;
        }
        
        gameObject.name = unlock + info.taskId;
    }

    public void OnClickBtnGoto()
    {
        // m_info is null until RefreshUI runs, so a click before that does nothing.
        if (m_info != null)
        {
            GameKernel.Get<ITaskSys>().Tiaozhuan(m_info.JumpPage);
        }
    }

    public void OnClickBtnGetAward()
    {
        if (m_info != null)
        {
            GameKernel.Get<ITaskSys>().GetTaskAward(m_info.ID);
        }
    }
}
