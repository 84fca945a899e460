/*
 * Shows a popup with a scale tween and stores a close callback. On close it asks IActSys whether
 * another UI should show, runs the callback, then destroys the popup.
 */
using UnityEngine;
using JALTEVIO.Framework;

public class UIshouchong : UIComponent<UIshouchong>
{
	public TweenScale ts;

	EventDelegate CloseCallBack;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickClose(){
		GameKernel.Get<IActSys>().CheckIfNeedShowOtherUI();
		if (CloseCallBack != null) CloseCallBack.Execute();
		UISystem.Instance.DestroyTheUIByName("UIshouchong");
	}

	public void ShowUI(EventDelegate actionCallBack){
		ts.from = new Vector3(0,0,0);
		ts.to = new Vector3(1,1,1);
		ts.duration = 1f;
		// Resetting first makes the tween replay from zero scale each time.
		ts.ResetToBeginning();
		ts.PlayForward();
		// OnClickClose runs the callback.
		this.CloseCallBack = actionCallBack;
	}

	public void OnClickShouchong(){
		// Requests shop item 100 through IShopSys.
		GameKernel.Get<IShopSys>().ReqBuyShopItem(100);
	}
}
