/*
 * Fills the costume detail panel from a FashionElement's server state and config. Inityongjiu, the
 * permanent view, sets the equip or unequip object. InitFeiyongjiu, the paid view, also shows the
 * 7-day, 30-day and permanent prices, the buy object and the remaining days. OnClickBuyBtn passes
 * the chosen duration back to FatherUI. Both Init methods read the element's csInfo and
 * configInfo, so the element's RefreshUI must have filled them first.
 */
using XX_cont;
using JALTEVIO.Framework;
using EVBEZA;
using UnityEngine;

public class FashionInfoPanel : MonoBehaviour {

	#region var
		public FashionContainer FatherUI;
		public UILabel price7Label;
		public UILabel price30Label;
		public UILabel priceAllLabel;
		public UILabel DescLabel;
		public UILabel AttrDescLabel;
        /// <summary>
        /// 已拥有的装备栏位
        /// </summary>
		public GameObject EquipGo;
        /// <summary>
        /// 卸下装备
        /// </summary>
        public GameObject UnQeuipGo;
        /// <summary>
        /// 购买显示
        /// </summary>
        public GameObject BuyGo;
		public UIToggle toggle_7;
		public UIToggle toggle_30;
		public UIToggle AllToggle;
		public UILabel infotimeLabel;
	#endregion

	#region 初始化永久界面
		public void Inityongjiu(FashionElement element){
			// Status 2 offers unequip and status 3 offers equip; status 1 or any other value
			// leaves both objects as they were.
			if(element.csInfo.fashionStatus==2){
                EquipGo.SetActive(false);
                UnQeuipGo.SetActive(true);
			}else if(element.csInfo.fashionStatus==3){
                EquipGo.SetActive(true);
                UnQeuipGo.SetActive(false);
			}
			DescLabel.text=StringUtility.UTF8BytesToString(ref element.configInfo.Desc);
			AttrDescLabel.text=StringUtility.UTF8BytesToString(ref element.configInfo.AttrDesc);
		}
	#endregion
	

	#region 初始化收费界面
		public void InitFeiyongjiu(FashionElement element){
			price7Label.text=element.configInfo.price_7.ToString();
			price30Label.text=element.configInfo.price_30.ToString();
			priceAllLabel.text=element.configInfo.price_forever.ToString();
			DescLabel.text=StringUtility.UTF8BytesToString(ref element.configInfo.Desc);
			AttrDescLabel.text=StringUtility.UTF8BytesToString(ref element.configInfo.AttrDesc);
			// BuyGo is shown for all three statuses, so buying stays offered for an owned costume
			// too; only the equip and unequip objects differ.
			if(element.csInfo.fashionStatus==1){
                BuyGo.SetActive(true);
                EquipGo.SetActive(false);
                UnQeuipGo.SetActive(false);
			}else if(element.csInfo.fashionStatus==2){
                BuyGo.SetActive(true);
                EquipGo.SetActive(false);
                UnQeuipGo.SetActive(true);
			}else if(element.csInfo.fashionStatus==3){
                BuyGo.SetActive(true);
                EquipGo.SetActive(true);
                UnQeuipGo.SetActive(false);
			}
			// Whole days from seconds, e.g. 2678400 / 86400 gives 31 and shows "31天"; any value
			// below 86400 shows the less-than-a-day text.
			int dayNum=(int)(element.csInfo.LastTime/86400);
			if(dayNum<=0){
				infotimeLabel.text="小于一天";
			}else{
				infotimeLabel.text=dayNum.ToString()+"天";
			}	
		}
	#endregion

	#region 点击购买按钮
		public void OnClickBuyBtn(){
			// The toggles are checked in the order 7 days, 30 days, permanent, and the first one
			// that is on decides the purchase; if none is on, the click does nothing.
			if(toggle_7.value){
				FatherUI.OnClickBuy7();
			}else if(toggle_30.value){
				FatherUI.OnClickBuy30();
			}else if(AllToggle.value){
				FatherUI.OnClickBuyforever();
			}
		}
	#endregion
	
}
