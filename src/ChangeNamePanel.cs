/*
 * Shows the current rename terms and submits a new player name. Init fetches whether the next
 * rename is free or what it costs in diamonds. OnClickChangeName sends the name; on success it
 * updates the setting system's stored name and calls Init again, so the rule label matches the
 * server's current terms.
 */
using UnityEngine;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;
using EVBEZA;

	public class ChangeNamePanel : MonoBehaviour 
{
	    public UILabel ChangeRuile;
	    public UILabel NameLabel;

	    public void Init()
	{
	        var _test = new JsonData();
	        _test["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
	        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHANGE_NAME_INFO, _test, (obj) =>
	        {
	            if ((int)obj["errno"] == 0)
	            {
	                CsREQ_CHANGE_NAME_INFO info = LitJson.JsonMapper.ToObject<CsREQ_CHANGE_NAME_INFO>(obj["data"].ToJson());

	                // if_free takes precedence; cost_diamond is shown only when it is false.
	                if (info.if_free)
	                {
	                    ChangeRuile.text = "当前拥有免费改名的机会";
	                }
	                else
	                {
	                    ChangeRuile.text = "当前改名需要" + info.cost_diamond + "钻石";
	                }
	            }
	            else
	            {
	                UISystem.Instance.showTip((string)obj["errstr"]);
	            }
	        });
	}

	    public void OnClickChangeName(string str)
	{
	        // Null or empty input is rejected locally with a tip and no request is sent;
	        // whitespace-only text is sent as it is.
	        if (str == string.Empty || str == null)
	        {
	            UISystem.Instance.showTip("输入错误，请重新输入");
                return;
	        }

	        var _test = new JsonData();
	        _test["user_id"] = (double) GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
	        _test["name_str"] = str;
	        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHANGE_NAME, _test, (obj) =>
	        {
	            if ((int) obj["errno"] == 0)
                {
                    UISystem.Instance.showTip("更名成功");
                    GameKernel.Get<ISettingSys>().SetUserName(str);
                    Init();
                }
	            else
	            {
	                UISystem.Instance.showTip((string) obj["errstr"]);
	            }
	        });
	}

    public void OnClose()
    {
        gameObject.SetActive(false);
    } 
}
