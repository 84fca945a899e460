/*
 * Builds the ordered tutorial steps for the stored guide type and hands them to a newly created
 * UILead panel, which points the player at menu buttons. A caller first stores the type with
 * SetEnumGuideType and then calls InitStep. Initialize and UnInitialize do nothing, so the guide
 * type is the only state kept between calls. Each step finds its button by a hierarchy path under
 * the instantiated main menu (Unity adds "(Clone)" to instantiated objects), so renaming or moving
 * those objects breaks the matching step.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 引导系统
/// </summary>
public class GuideSystem : JALTEVIO.Framework.Iinitializeable,IGuidesys
{
    /// <summary>
    /// Starts at the enum's default value. InitStep reads it, and a value with no case below yields
    /// an empty step queue.
    /// </summary>
    private EnumGuideType m_guidetype;

    public GuideSystem()
    {
    }
    public EnumGuideType GetEnumGuideType()
    {
       return  m_guidetype;
    }
    public void SetEnumGuideType(EnumGuideType Value)
    {
        m_guidetype = Value;
    }
    public void Initialize()
    {
    }

    public void UnInitialize()
    {
    }
    
    public void InitStep() {

        // Steps are enqueued in the order they are meant to be shown, and the queue keeps that
        // first-in first-out order when UILead receives it.
        Queue<LeadStepInfo> StepQueue = new Queue<LeadStepInfo>();

        switch (m_guidetype)
        {
            
            case EnumGuideType.EnumGuideType_jingdianmoshi: //首次登陆提示
                // Each LeadStepInfo gets the target object's path, the hint text with its
                // bracketed markup left in place, a Vector3 position and a float. That float is
                // 0.2 here and in most steps, but the talent steps use 0.8, 0, 0.3 and 0.5.
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/RoomContainer/jingdianmoshi", "欢迎来到枪手大作战的世界！让我们去学习一些基础的战斗知识吧！", new Vector3(-94f, -193f, 0.0f), 0.2f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/MatchContainer/RoomPanel/RoomGrid/0/ReturnBtn", "首先让我们开启一场训练战斗！", new Vector3(10f, -6f, 0.0f), 0.2f));
                break;
            case EnumGuideType.EnumGuideType_duihuan:
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/DownBtn/Exchange", "拿到点券后赶紧让我们尝试一次[fccf32]兑换奖励[-]吧", new Vector3(-112f, -210f, 0.0f), 0.2f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/ExchangeContainer/BG/Grid/0", "点击[00ff00]物品图标[-]进行兑换！", new Vector3(-59f, -94f, 0.0f), 0.2f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/ExchangeContainer/ExchangeCheck/OKBtn", "点击[fccf32]确定[-]按钮即可获得[00ff00]10000金币[-],实物兑换需要查收邮件的兑换码!", new Vector3(-145f, 70f, 0.0f), 0.2f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/LeftUp/ReturnBtn", "点击返回游戏主界面!", new Vector3(266, 98, 0f), 0.2f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/RoomContainer/jingjimoshi", "[00ff00]点券[-]的主要来源就是参加[00ff00]百万夺宝[-]比赛！让我们参加一场比赛获得更多的[00ff00]点券[-]吧！！!", new Vector3(-174f, 101f, 0.0f), 0.2f));
                break;
            
            case EnumGuideType.EnumGuideType_RoleLevelUp: //角色升级提示
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/DownBtn/juese", "让我们赶紧[00ff00]升级[-]一下角色吧！", new Vector3(-64f, -89f, 0.0f), 0.2f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/RoleAbout/StatusContainer/UpdateBtn", "点击升级按钮进入[00ff00]升级预览[-]界面", new Vector3(-69f, -78f, 0.0f), 0.2f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/RoleAbout/RoleUpdateContainer/UpdateBtn", "点击升级按钮[00ff00]升级[-]角色", new Vector3(6f, -6f, 0.0f), 0.2f));
                break;
            case EnumGuideType.EnumGuideType_Talent:
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/RoleAbout/RoleContainer/TalentContainer/TalentBtn", "勇士，赶紧去查看一下有哪些可解锁的[ff0000]天赋[-]吧！", new Vector3(-134f, -240f, 0.0f),0.8f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/RoleAbout/TalentContainer/AllTalent/Grid/B227", "点击技能图标查看技能详情", new Vector3(66, 161, 0f),0f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/RoleAbout/TalentContainer/Unlock", "点击[00ff00]解锁[-]按钮解锁该技能", new Vector3(243f, -210f, 0.0f),0.3f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/RoleAbout/TalentContainer/EquipBtn", "只能[ff0000]出战[-]的技能才能发挥效果哟！点击出战按钮上阵该技能", new Vector3(-112f, -210f, 0.0f),0.5f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/RoleAbout/TalentContainer/Equiptalent/Grid/tongyong1/TalentElement(Clone)", "选中[00ff00]同类型技能[-]替换该技能", new Vector3(-82f, -27f, 0.0f),0.5f));
                StepQueue.Enqueue(new LeadStepInfo("UIMainMenu(Clone)/LeftUp/ReturnBtn", "做的真棒！让我们在战斗中体验一下新技能吧！!", new Vector3(266, 98, 0f),0.2f));
                // Only the talent guide clears a guide type, on the IGuidesys registered in
                // GameKernel. This happens while its queue is still being built, so the steps
                // already enqueued are still shown.
                JALTEVIO.Framework.GameKernel.Get<IGuidesys>().SetEnumGuideType(EnumGuideType.NONE);
                break;
        }
        // An existing UILead is destroyed before the new one is created, so a guide started while
        // another runs replaces it instead of stacking a second panel.
        if (UIComponent<UILead>.HasInstance)
        {
            UISystem.Instance.DestroyTheUIByName("UILead");
        }
        UISystem.Instance.CreateTheUIByName("UILead", true);
        // This must follow CreateTheUIByName, because Instance must refer to the panel just
        // created. An unmatched guide type passes an empty queue here.
        UIComponent<UILead>.Instance.InitLeadStep(StepQueue);

    }
}
