/*
 * Entry panel for a tower battle. Refresh shows the maximum coin gain and either the remaining
 * free attempts or the diamond cost, and records whether the next attempt is free.
 * OnClickEnterTowerBattle starts at once when it is free, otherwise it first asks for confirmation
 * through a choose panel. SendStart sends REQ_TOWER_BATTLE_BEGIN with the role UID; errno 0
 * switches the game state to GS_LOAD_TOWER, and any other reply shows errstr as a tip.
 */
using UnityEngine;
using SocketIO;
using EVBEZA;
using LitJson;
using JALTEVIO.Framework;
public class TowerReadyPanel : MonoBehaviour
{
    public UILabel GoldMaxCoin;
    public UILabel FreeNum;
    public UILabel DiamondNeed;
    int diamondNum = 0;
    bool Free = true;
    public void Refresh (CsREQ_TOWER_BATTLE_INFO msg )
    {
        // Zero or negative free attempts switch to the diamond display and mark the attempt as
        // paid. The [00ff00]...[-] pairs are NGUI color tags around the number.
        if (msg.free_num <= 0)
        {
            DiamondNeed.text = "需要[00ff00]" + msg.diamond_cost + "[-]钻石";
            FreeNum.text = string.Empty;
            Free = false;
        }
        else
        {
            DiamondNeed.text = string.Empty;
            FreeNum.text = "今日免费挑战次数[00ff00]" + msg.free_num.ToString() + "[-]";
            Free = true;
        }
        // The diamond cost is stored in both branches for the confirmation dialog.
        diamondNum = msg.diamond_cost;
        GoldMaxCoin.text = msg.coin_got_max.ToString();
	}

    public void OnClickEnterTowerBattle()
    {
        if (Free)
        {
            SendStart();
        }
        else
        {
            ChoosePanel.ChooseOkHandle realOkCB = new ChoosePanel.ChooseOkHandle(() =>
            {
                SendStart();
            }
                );
            // Cancelling does nothing, so the panel stays open.
            ChoosePanel.ChooseCancelHandle realCancleCB = new ChoosePanel.ChooseCancelHandle(() =>
            {
            }
                );
            UISystem.Instance.showChoosePanel(realOkCB, realCancleCB, "是否花费", new Vector3(-70f, 17f, 0.0f), StringUtility.TransferNumber((uint)diamondNum) + string.Empty, "购买一次挑战资格", "提示", "anniu", "确认", "取消", "huobi-zuanshi");
        }
    }
    public void SendStart()
    {
        JsonData data1 = new JsonData();
        data1["user_id"] = (double)GameKernel.Get<IDatacenter> ().GetTheRoleData ().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_TOWER_BATTLE_BEGIN, data1, (JsonData obj) =>
        {
            // Only errno 0 moves on to loading; any other value shows errstr.
            if ((int)obj["errno"] == 0)
            {
                GameKernel.Get<IGameState>().SetGameState(EnmGameState.GS_LOAD_TOWER, true, true);
			}
			else
			{
				UISystem.Instance.showTip((string)obj["errstr"]);


			}

		});   
	}

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
