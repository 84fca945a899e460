/*
 * Runs a step-by-step UI guide. InitLeadStep stores a queue of LeadStepInfo, and StartDoLead takes
 * one step at a time: it moves the step's target object under TargetTransform to highlight it,
 * puts a click handler at the front of its UIButton, and places the text and effect. A click on
 * that button runs OnclickLeadCtrl, which returns the object to its old parent and removes the
 * handler. waitForUi then waits WaitUITime and any frames needed for the next target to exist
 * before starting the next step. InitFirstBattle is a separate timed run of three hints that sets
 * the next guide type and closes the UI.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;
using Framework = JALTEVIO.Framework;

public class UILead : UIComponent<UILead> {

	public Transform TargetTransform;

	/// <summary>
	/// Object highlighted in the current step. HighLightUI sets it, and AddClickEvent, SetTexiao
	/// and OnclickLeadCtrl read it, so HighLightUI must run before them.
	/// </summary>
	public Transform curTargetTransform;
	/// <summary>
	/// 临时存放着上个TargetTransform;
	/// </summary>
	public Transform OldTargetTransform;

	/// <summary>
	///  总引导集合
	/// </summary>
	public Queue <LeadStepInfo> curLeadSetpList;
	/// <summary>
	/// 当前的一步
	/// </summary>
	private LeadStepInfo curStep;

	/// <summary>
	/// 动画
	/// </summary>
	public Transform LeadTexiao;
	/// <summary>
	/// 文字
	/// </summary>
	public Transform LeadContent;
	public UILabel LeadString;

	public Transform SmallContent;
	public UILabel SmallLeadString;
	private float CyurWaitTime;

	
	void Start() {
	}
	
    void Update() {


    }
	/// <summary>
	/// 开始引导
	/// </summary>
	/// <param name="listInfo">listInfo.</param>
	public void InitLeadStep(Queue <LeadStepInfo> listInfo){
			curLeadSetpList		= listInfo;
			StartDoLead();
	}

	public void StartDoLead(){

			// Peek checks the next step's target by name without removing it. An empty queue or a
			// target missing from the scene ends the guide at once instead of waiting.
			if(curLeadSetpList.Count <= 0 || GameObject.Find(curLeadSetpList.Peek().TargetTransformPanrent) == null){

				UISystem.Instance.DestroyTheUIByName("UILead");
				return;
			}
			//出list顺序
			this.curStep		= curLeadSetpList.Dequeue();
			//进行该 高亮
			HighLightUI();
			//替换高亮按钮的ONCLICK事件  ,OnClick是最简单的，其他的请依照格式添加
			AddClickEvent();
			//设置文字显示 
			SetLeadString();
			//设置提示动画
			SetTexiao();
	}

	//设置高亮元素
	public void HighLightUI(){
		Transform g =GameObject.Find(curStep.TargetTransformPanrent).transform;

			if(g!=null){
				// The old parent is kept so OnclickLeadCtrl can put the target back where it was
				// after the click.
				OldTargetTransform = g.parent;
				g.SetParent(TargetTransform);
				curTargetTransform=g;
			}
	}

	public void AddClickEvent(){
		UIButton btn    = curTargetTransform.gameObject.GetComponent<UIButton>();

		// A target without a UIButton gets no handler, so nothing in this class moves on to the
		// next step.
		if(btn){
			//添加原界面关闭该界面的事件
			btn.onClick.Insert(0,new EventDelegate(this,"OnclickLeadCtrl"));
		}
	}	


	//设置 文字标签
	public void SetLeadString(){
  
		LeadString.text						= curStep.LeadString;

		LeadContent.transform.localPosition = curStep.ContentPos;
}
	//根据所在位置来设置 播放动画
	public void SetTexiao(){
			LeadTexiao.localPosition 						= curTargetTransform.localPosition;
			// Depths of +2 and +1 keep the effect sprites above the target; a target at depth 10
			// puts Sprite at 12 and Sprite1 at 11.
			LeadTexiao.FindChild("Sprite").gameObject.GetComponent<UIWidget>().depth 		= curTargetTransform.GetComponent<UIWidget>().depth+2;
			LeadTexiao.FindChild("Sprite1").gameObject.GetComponent<UIWidget>().depth		= curTargetTransform.GetComponent<UIWidget>().depth+1;
            //强制刷新帧动画
            curTargetTransform.gameObject.SetActive(false);
            curTargetTransform.gameObject.SetActive(true);
	}

	private void OnclickLeadCtrl(){
			// The handler at index 0 is the one inserted in AddClickEvent, so the button's own
			// handlers stay in place.
			curTargetTransform.SetParent(OldTargetTransform);
			curTargetTransform.gameObject.GetComponent<UIButton>().onClick.RemoveAt(0);
            //强制刷新帧动画
            curTargetTransform.gameObject.SetActive(false);
            curTargetTransform.gameObject.SetActive(true);
			StartCoroutine(waitForUi());
	}

	IEnumerator waitForUi()
	{
		// After the step's delay, this polls once per frame until the next target exists. If the
		// queue is empty the loop exits and StartDoLead destroys the UI.
		yield return new WaitForSeconds(curStep.WaitUITime);
		while(curLeadSetpList.Count > 0 && GameObject.Find(curLeadSetpList.Peek().TargetTransformPanrent) == null) yield return null;
		StartDoLead();
	}

	
	//初始化第一次打仗的引导提示
	public void InitFirstBattle()
	{
		transform.FindChild("BG").gameObject.SetActive(false);
		StartCoroutine(FirstBattle());
	}

	IEnumerator FirstBattle()
	{
		// Each of the three hints moves the effect and the small text box and stays up for 4
		// seconds, so the sequence lasts about 12 seconds.
		LeadTexiao.localPosition = new Vector3(-496f, -244f, 0f);
		LeadContent.gameObject.SetActive(false);
		SmallContent.gameObject.SetActive(true);
		SmallContent.localPosition = new Vector3(-404.91f, 124f, 0f);
		SmallLeadString.text = "控制左侧摇杆可以移动角色";
		yield return new WaitForSeconds(4f);
		LeadTexiao.localPosition = new Vector3(487f, -228f, 0f);
		SmallContent.localPosition = new Vector3(398f, 124f, 0f);
		SmallLeadString.text = "按住右侧摇杆可以发射子弹";
		yield return new WaitForSeconds(4f);
		LeadTexiao.localPosition = new Vector3(332f, -87f, 0f);
		SmallContent.localPosition = new Vector3(-7f, 5f, 0f);
		SmallLeadString.text = "点击或者拖动道具按钮可以使用道具";
		yield return new WaitForSeconds(4f);
		// Once the last hint is done, the guide type is set to RoleLevelUp and then this UI is
		// destroyed.
		Framework.GameKernel.Get<IGuidesys>().SetEnumGuideType(EnumGuideType.EnumGuideType_RoleLevelUp);
		UISystem.Instance.DestroyTheUIByName("UILead");
	}

	public void OnclickBg()
	{
		UISystem.Instance.showTip("请先完成简短的新手引导吧，完成之后会有金币奖励哦！");
	}



}
