/*
 * List entry for a promoted app. Each OnRefresh overload stores its record, fills the name and
 * description labels, and loads the icon from IconUrl into iconTex. The task variant hides the
 * check box and the plain ad variant shows it; the other record field keeps whatever an earlier
 * call left in it.
 */
using LitJson;
using UnityEngine;

public class AdElement : MonoBehaviour
{
	public UILabel LabelName;
	public UILabel LabelDesc;
	public UITexture iconTex;
	public GameObject checkBoxGo;
	public UIToggle CheckToggle;
	public GameObject HighGo;

	public WeixinAdTaskInfo WxTaskInfo;
	public WeixinAdInfo WxAdInfo;
	public void OnRefresh(WeixinAdTaskInfo exTaskInfo)
    {
        WxTaskInfo = exTaskInfo;
        LabelName.text = exTaskInfo.Name; 
        LabelDesc.text = exTaskInfo.Desc; 
		ResourceSystem.Instance.LoadPic (WxTaskInfo.IconUrl, this.iconTex, false);
		checkBoxGo.SetActive (false);
    }
	public void OnRefresh(WeixinAdInfo exTaskInfo)
    {
        WxAdInfo = exTaskInfo; 
        LabelName.text = exTaskInfo.Name; 
        LabelDesc.text = exTaskInfo.Desc; 
        ResourceSystem.Instance.LoadPic (WxAdInfo.IconUrl, this.iconTex, false);
		checkBoxGo.SetActive (true);
    }
}
