/*
 * Fills one chat row from a message: sender name, text and head icon, and keeps the message on the
 * row.
 */
using UnityEngine;
using EVBEZA;

public class CommonMsgElement : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelMsg;

	public CSCommonMsg msgInfo;
	public UISprite headIconSprite;
	
	
	public void InitCommon(CSCommonMsg kmsgInfo)
	{
		msgInfo = kmsgInfo;
		labelName.text = kmsgInfo.nameStr.ToString();
		labelMsg.text = kmsgInfo.msgStr.ToString();
		
		UISystem.Instance.SetHeadIcon(headIconSprite, kmsgInfo.headIconId);
		
	}
}
