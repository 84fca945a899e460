/*
 * Shows one costume entry in a list. RefreshUI stores the server state and the config row, then
 * sets the name, icon, price or owned-state widgets and the remaining-time text from them. Refresh
 * redraws from the stored pair, so RefreshUI must have run once first. The detail panel that is
 * given this element reads the same csInfo and configInfo.
 */
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;

public class FashionElement : MonoBehaviour {

	/// <summary>
	/// 名字
	/// </summary>
	public UILabel NameLabel;
	/// <summary>
	/// 价格
	/// </summary>
	public UILabel priceLabel;
	/// <summary>
	/// 价格显示
	/// </summary>
	public GameObject PriceGo;
	/// <summary>
	/// 穿戴状态显示
	/// </summary>
	public GameObject InfoGo;
    /// <summary>
    /// 卸下
    /// </summary>
    public GameObject UnQquipGo;
	/// <summary>
	/// 时装的服务端信息
	/// </summary>
	public CSFashionInfo csInfo;
	/// <summary>
	/// 时装配置信息
	/// </summary>
	public XX_cont.FashionConfig configInfo;
	/// <summary>
	/// 剩余时间
	/// </summary>
	public UILabel timeLabel;
    /// <summary>
    /// 装备中
    /// </summary>
    public GameObject equipGo;
    /// <summary>
    /// 高亮显示
    /// </summary>
    public GameObject highGo;
    /// <summary>
    /// 图片
    /// </summary>
    public UISprite spritIcon;
	/// <summary>
	/// 初始化时装
	/// </summary>
	public void RefreshUI(CSFashionInfo csFashionInfo,XX_cont.FashionConfig config){
		csInfo=csFashionInfo;
		configInfo=config;
		NameLabel.text=StringUtility.UTF8BytesToString(ref config.Name);
		// The marker is cleared first so that only status 2 turns it on; a status other than 1, 2
		// or 3 leaves the price and info objects as they were.
		equipGo.SetActive(false);
		if(csFashionInfo.fashionStatus==1){
			priceLabel.text=config.price_forever.ToString();
			PriceGo.gameObject.SetActive(true);
			InfoGo.gameObject.SetActive(false);
		}else if(csFashionInfo.fashionStatus==2){
            PriceGo.gameObject.SetActive(false);
            InfoGo.gameObject.SetActive(true);
            equipGo.SetActive(true);
        }else if(csFashionInfo.fashionStatus==3){
            PriceGo.gameObject.SetActive(false);
            InfoGo.gameObject.SetActive(true);
		}
		// LastTime is in seconds and is cut to whole days, e.g. 200000 / 86400 gives 2 and shows
		// "2天"; anything under a day gives 0 and the less-than-a-day text.
		int dayNum=(int)(csFashionInfo.LastTime/86400);
		if(dayNum<=0){
			timeLabel.text="小于一天";
		}else{
			timeLabel.text=dayNum.ToString()+"天";
		}
		// This must come after the day text: -1 gives dayNum 0 above, and this line overwrites
		// that text with the permanent text.
		if(csFashionInfo.LastTime==-1){
			timeLabel.text="永久";
		}
        spritIcon.spriteName = "f-"+csInfo.fashionId;
	}

	/// <summary>
	/// 刷新
	/// </summary>
	public void Refresh () {
		RefreshUI(csInfo,configInfo);
	}
}
