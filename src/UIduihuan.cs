/*
 * Runs an exchange panel whose amount moves in steps of 100. The upper limit is the player's
 * yuanbao when exchangeType is 1 and zuanshi otherwise, and the amount is shown multiplied by
 * DUIHUAN_SCALE. OnClickStartDuihuan sends the amount and type to the server and clears it on
 * success. OnClickYuanbaoDuihuan does not open this panel; it creates AdPanel when UIMainMenu
 * exists.
 */
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;
using SocketIO;
using LitJson;
using XX_cont;

public class UIduihuan : MonoBehaviour {
	//兑换比例
	public const float DUIHUAN_SCALE = 10.0f;
	public int curDuihuanYuanbao;
	public UILabel duihuanYuanbaoLabel;
	public UILabel duihuanZuanshiLabel;
	public UILabel TiTleLabel;
	public UISprite ExchangeBefore1;
	public UISprite ExchangeBefore2;
	public UISprite ExchangeAfter1;
	public UISprite ExchangeAfter2;
	public UILabel labelBefore;
	public UILabel labelAfter;

	public int exchangeType;


	public void OnClickYuanbaoDuihuan(){
		if (UIMainMenu.HasInstance) {
			if (!AdPanel.HasInstance) {
				UISystem.Instance.CreateTheUIByName("AdPanel",false);
			}
		}
	}

	public void OnClickZuanshiDuihuan(){
		// The only place in this class that assigns exchangeType; the value 1 has to come from the
		// inspector or other code.
		exchangeType = 2;
		this.gameObject.SetActive(true);
		TiTleLabel.text = "兑换金币";
		labelBefore.text = "钻石";
		labelAfter.text = "大量金币";
		ExchangeBefore1.spriteName = "huobi-zuanshi";
		ExchangeBefore2.spriteName = "huobi-zuanshi";
		ExchangeAfter1.spriteName = "jinbi";
		ExchangeAfter2.spriteName = "jinbi";
		ExchangeAfter1.width = 41;
		ExchangeAfter1.height = 41;
		ExchangeAfter2.width = 41;
		ExchangeAfter2.height = 41;
		ExchangeBefore1.width = 49;
		ExchangeBefore1.height = 42;
		ExchangeBefore2.width = 49;
		ExchangeBefore2.height = 42;


	}

	public void OnCloseDuihuan(){
		this.gameObject.SetActive(false);
		curDuihuanYuanbao = 0;
		duihuanYuanbaoLabel.text = "0";
		duihuanZuanshiLabel.text = "0";
	}

	public void OnClickDuihuanSubBtn(){
		// Only a positive amount is reduced; steps of 100 keep a multiple of 100 from going below
		// zero.
		if(curDuihuanYuanbao > 0){
			curDuihuanYuanbao -= 100;
			duihuanYuanbaoLabel.text = curDuihuanYuanbao.ToString();
			// With an amount of 300, the second label shows 3000.
			duihuanZuanshiLabel.text = (curDuihuanYuanbao * DUIHUAN_SCALE).ToString();
		}
	}

	public void OnClickDuihuanAddBtn(){

		if(exchangeType == 1){
			// An amount of 200 with a balance of 250 stops at 200, because 300 would exceed it.
			if(curDuihuanYuanbao + 100 <= (long)GameKernel.Get<IDatacenter>().GetTheRoleData().yuanbao){
				curDuihuanYuanbao += 100;
				duihuanYuanbaoLabel.text = curDuihuanYuanbao.ToString();
				duihuanZuanshiLabel.text = (curDuihuanYuanbao * DUIHUAN_SCALE).ToString();
			}
			else{ 
				UISystem.Instance.showTip("元宝不足");		
			}
		}
		else{
			if(curDuihuanYuanbao + 100 <= (long)GameKernel.Get<IDatacenter>().GetTheRoleData().zuanshi){
				curDuihuanYuanbao += 100;
				duihuanYuanbaoLabel.text = curDuihuanYuanbao.ToString();
				duihuanZuanshiLabel.text = (curDuihuanYuanbao * DUIHUAN_SCALE).ToString();
			}
			else{
				UISystem.Instance.showTip("钻石不足");	
			}
		}

	}

	public void OnClickStartDuihuan(){
		// A zero amount is refused locally, and nothing is sent.
		if(curDuihuanYuanbao <= 0){
			UISystem.Instance.showTip("当前兑换金额为0");
			return;
		}
		
		JsonData param = new JsonData();
		param["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		param["exchange_num"] = curDuihuanYuanbao;
		param["exchange_type"] = exchangeType;
		SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_YUANBAO_DUIHUAN,param,(JsonData obj)=>{
			// Only errno 0 resets the amount; otherwise the server's errstr is shown and the
			// amount is kept.
			if((int)obj["errno"] == 0){
				curDuihuanYuanbao = 0;
				duihuanYuanbaoLabel.text = "0";
				duihuanZuanshiLabel.text = "0";
				UISystem.Instance.showTip("兑换成功");
			}
			else{
				UISystem.Instance.showTip((string)obj["errstr"]);
			}
		});
	}
}
