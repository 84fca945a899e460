/*
 * Drives the battle-royale panel: each frame it shows a countdown to either sign-up opening or the
 * end of pre-battle, and it sends sign-up, cancel, enter and prize-wheel requests over the socket.
 * Button states come from the status and queue flag held by IChijiSys, and each request callback
 * flips the buttons only when errno is 0. A wheel spin runs a coroutine that steps a highlight
 * around slots 1 to 12, lands on the slot the server chose, then maps that slot to a battle item
 * id and shows the item's icon in the next free slot of three.
 */
using System.Collections;
using System.Collections.Generic;
using EVBEZA;
using UnityEngine;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;
using XX_cont;

public class ChijiGamePanel : MonoBehaviour
{
	//报名
	public GameObject BaomingBtn;
	//取消报名
	public GameObject CancelBtn;
	//战前准备中
	public GameObject  PreGameBtn;

	/// <summary>
	/// Both labels show the same countdown text in different colours.
	/// </summary>
	public UILabel InnerTimeLabel;
	public UILabel OuterTimeLabel;

	/// <summary>
	/// Blocks input while the wheel spins; it is hidden when the spin ends or the request fails.
	/// </summary>
	public GameObject ZhezhaoGo;
	/// <summary>
	/// The three icon slots for items already won; slot n shows the nth item.
	/// </summary>
	public UISprite[] chuzhan;
	/// <summary>
	/// Indexed from 1 to 12 by the coroutine, so the array needs at least 13 entries.
	/// </summary>
	public ZhuanpanElement[] zhuanpanElements;

	public UILabel  MaxCoinLabel;
	/// <summary>
	/// The slot from the last spin, kept so its end marker can be hidden when the next spin starts.
	/// </summary>
	public ZhuanpanElement select;

    int LastTime;
    string timeStr;
	
	// Update is called once per frame
	void Update () 
	{
		if(GameKernel.Get<IChijiSys>().GetcurChijiStatus() == ChijiGameStatus.ChijiGameStatus_Baoming)
		{

			// The queue stamp minus the current time stamp gives the seconds left, assuming both
			// are in the same unit.
			LastTime = (int)GameKernel.Get<IChijiSys>().GetChijiQueueStamp() - StringUtility.GetTimeStampint();
			if (LastTime <= 0) 
			{
				// At zero the countdown stays at zero and fresh info is requested from the sign-up
				// system.
				LastTime = 0;
				GameKernel.Get<IChijiSys>().GetChijiInfo();
			}
			timeStr = StringUtility.SecondsToHMS(LastTime);
	
			// The [rrggbb]...[-] markers are NGUI colour tags around the time text.
			OuterTimeLabel.text = "开放倒计时[fbb24d]"+timeStr+"[-]";
			InnerTimeLabel.text = "开放倒计时[00ff00]"+timeStr+"[-]";
		}
		else
		{	
			// Any status other than sign-up counts down to the pre-battle stamp.
			LastTime = (int)GameKernel.Get<IChijiSys>().GetChijiPreBattleStamp() - StringUtility.GetTimeStampint();
			if (LastTime <= 0) 
			{
				LastTime = 0;
				GameKernel.Get<IChijiSys>().GetChijiInfo();
			}
			timeStr = StringUtility.SecondsToHMS(LastTime);
			OuterTimeLabel.text = "战前准备中[fbb24d]"+timeStr+"[-]";
			InnerTimeLabel.text = "战前准备中[00ff00]"+timeStr+"[-]";

		}
	}

	public void OnClickOpenChijiBtn()
	{
		// The panel opens and closes by scale, not by SetActive, so Update keeps running and the
		// labels keep counting while the panel is hidden.
		transform.localScale = Vector3.one;

		GameKernel.Get<IChijiSys>().GetChijiInfo();
	}

	public void RefreshUI()
	{
		if(GameKernel.Get<IChijiSys>().GetcurChijiStatus() == ChijiGameStatus.ChijiGameStatus_Baoming)
		{
			PreGameBtn.gameObject.SetActive(false);
			if(GameKernel.Get<IChijiSys>().GetIfInChijiQueue())
			{
				BaomingBtn.gameObject.SetActive(false);
				CancelBtn.gameObject.SetActive(true);
			}
			else
			{
				BaomingBtn.gameObject.SetActive(true);
				CancelBtn.gameObject.SetActive(false);
			}
		}
		else if(GameKernel.Get<IChijiSys>().GetcurChijiStatus() == ChijiGameStatus.ChijiGameStatus_PRE_GAME)
		{
			PreGameBtn.gameObject.SetActive(true);
			BaomingBtn.gameObject.SetActive(false);
			CancelBtn.gameObject.SetActive(false);
		}

		RefreshItem();
        
        // Values above 100000 go through TransferNumber after a cast to uint; smaller ones are
        // shown as plain digits.
        if (GameKernel.Get<IChijiSys>().getCoinChijiMax() > 100000) {
            MaxCoinLabel.text = StringUtility.TransferNumber((uint)GameKernel.Get<IChijiSys>().getCoinChijiMax());
        } else {
            MaxCoinLabel.text = GameKernel.Get<IChijiSys>().getCoinChijiMax().ToString();
        }


	}



	//报名
	public void OnClickBaoming()
	{
		JsonData msgdata = new JsonData ();

		msgdata 		["user_id"]	  	= 	GameKernel.Get<IDatacenter>().GetTheRoleData().UID;

		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_CHIJI_SIGNUP, msgdata, (obj)=> 
			{
				int errno = (int)obj["errno"];

				if(errno == 0)
				{

					BaomingBtn.gameObject.SetActive(false);
					CancelBtn.gameObject.SetActive(true);
				}
				else
				{
					UISystem.Instance.showTip("" + (string)obj["errstr"]);
				}

			}, false);
	}

	//取消报名
	public void OnClickCancelBaoming()
	{
		JsonData msgdata = new JsonData ();
		msgdata 		["user_id"]	  	= 	GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_CHIJI_SIGNUP_CANCELv, msgdata, (obj)=> 
			{
				int errno = (int)obj["errno"];
				if(errno == 0)
				{
					BaomingBtn.gameObject.SetActive(true);
					CancelBtn.gameObject.SetActive(false);
				}
				else
				{
					UISystem.Instance.showTip("" + (string)obj["errstr"]);
				}
			}, false);
	}

	public void OnEnterPreGame()
	{
		JsonData msgdata = new JsonData ();
		msgdata 		["user_id"]	  	= 	GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_ENTER_PRE_CHIJI, msgdata, (obj)=> 
			{
				int errno = (int)obj["errno"];

				if(errno == 0)
				{
					// The reply's data holds the room id as a long, which is cast to ulong for the
					// battle system.
					CsNOTIFY_ENTER_PRE_CHIJI	sendmsg=	LitJson.JsonMapper.ToObject<CsNOTIFY_ENTER_PRE_CHIJI>(obj["data"].ToJson());
					long roomId = sendmsg.room_id;

					GameKernel.Get<IBattlesys>().OnStartEnterPreChiji((ulong)roomId);

				}
				else
				{
					UISystem.Instance.showTip("" + (string)obj["errstr"]);
				}
			}, false);
	}

	public void OnClose()
	{
		transform.localScale = Vector3.zero;
	}

	public void OnclickZhuan()
	{
		// The wheel can hold at most three won items; a fourth spin is refused before any request
		// is sent.
		if(GameKernel.Get<IChijiSys>().GetChijidaojuList().Count >= 3)
		{
			UISystem.Instance.showTip("当前已经有三个道具了，请参加一次大逃杀之后再重新抽奖");
			return;
		}

		ZhezhaoGo.SetActive(true);
		if(select != null)
			select.EndGo.SetActive(false);

		JsonData msgdata = new JsonData ();
		msgdata 		["user_id"]	  	= 	GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		SocketIOComponent.Instance.SendMsgToserver (NetWorkTypeEnm.REQ_CHIJI_ZHUANPAN, msgdata, (obj)=> 
			{
				int errno = (int)obj["errno"];

				if(errno == 0)
				{
					CsREQ_CHIJI_ZHUANPAN sendmsg=	LitJson.JsonMapper.ToObject<CsREQ_CHIJI_ZHUANPAN>(obj["data"].ToJson());
					// The server chooses the item_id, which the coroutine treats as a wheel slot
					// from 1 to 12.
					StartCoroutine(zhuanopan(sendmsg.item_id));

				}
				else
				{
					UISystem.Instance.showTip("" + (string)obj["errstr"]);
					ZhezhaoGo.SetActive(false);
				}
			}, false);
	}


	public IEnumerator zhuanopan(int index)
	{
		int p;
		int  i;
		// Two full laps at 0.05 s per slot come before the landing phase.
		for(i=0;i<2;i++)
		{
			for(p=1 ;p <= 12; p++)
			{
				zhuanpanElements[p].GoZhuanIng.SetActive(false);
				// Turning the highlight off and on again makes sure it is activated afresh even if
				// it is already active.
				zhuanpanElements[p].GoZhuanIng.SetActive(true);		

				yield return new WaitForSeconds(0.05f);
			}
		}
		float time = 0.05f;
		int endindex = index;
		// For slots above 5 there is a third full lap, then a walk to the target. Only the last
		// six steps slow down: for slot 8, steps 1 and 2 wait 0.05 s, and steps 3 to 8 wait 0.1,
		// 0.15 up to 0.35 s.
		if(endindex > 5)
		{
			for(p=1 ;p <= 12; p++)
			{
				zhuanpanElements[p].GoZhuanIng.SetActive(false);
				zhuanpanElements[p].GoZhuanIng.SetActive(true);		

				yield return new WaitForSeconds(0.05f);
			}
			
			for(p=1 ;p <= endindex; p++)
			{
				zhuanpanElements[p].GoZhuanIng.SetActive(false);
				zhuanpanElements[p].GoZhuanIng.SetActive(true);
				if(p+5 < endindex)
					yield return new WaitForSeconds(0.05f);
				else
				{
					time += 0.05f;
					yield return new WaitForSeconds(time);

				}	
					

			}

		}else
		{
			for(p=1 ;p <= 12; p++)
			{
				zhuanpanElements[p].GoZhuanIng.SetActive(false);
				zhuanpanElements[p].GoZhuanIng.SetActive(true);
				// For endindex 1 to 5 the threshold 20-endindex is 15 to 19, which is above 12, so
				// this lap runs at the fixed 0.05 s step.
				if(p> 20-endindex){
					time += 0.05f;
					yield return new WaitForSeconds(time);
				}
				else
					yield return new WaitForSeconds(0.05f);	

				
			}
			
			// Every step of the walk to the target adds 0.05 s; for slot 3 the waits are 0.1, 0.15
			// and 0.2 s.
			for(p=1 ;p <= endindex; p++)
			{
				zhuanpanElements[p].GoZhuanIng.SetActive(false);
				zhuanpanElements[p].GoZhuanIng.SetActive(true);
				time += 0.05f;
				yield return new WaitForSeconds(time);
				
				
			}
		}

		ZhezhaoGo.SetActive(false);
		// Stored so that the next spin can hide this slot's end marker.
		select = zhuanpanElements[endindex];
		select.EndGo.SetActive(true);

		addItem(endindex);
	}

	public void RefreshItem()
	{
		List<int> items = GameKernel.Get<IChijiSys>().GetChijidaojuList();

		for(int i =0; i< items.Count;i++)
		{
			// Only the first three entries have icon slots.
			if(i>= 3)
				break;
			
			// Each stored value goes through getidByIndex before the config lookup.
			BattleItemInfo info = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo((uint)getidByIndex(items[i]));

			// Item type 2 takes its icon from the equipment config; every other type takes it from
			// the buff config, both at level 1.
			if(info.ItemType == 2)
			{
				EquipInfo infes = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(info.ItemRelatedId,1);
				chuzhan[i].spriteName = StringUtility.UTF8BytesToString(ref infes.PicResourcePath);
			}
			else
			{
				BuffInfo baffinfo = GameKernel.Get<IResBindata>().GetBuffCfgInfo(info.ItemRelatedId,1);
				chuzhan[i].spriteName = StringUtility.UTF8BytesToString(ref baffinfo.PicResourcePath);
			}
			 
			chuzhan[i].gameObject.SetActive(true);
		}

	}


	public void addItem(int index)
	{
		int itemid = getidByIndex(index);
		BattleItemInfo info = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo((uint)itemid);


		if(info.ItemType == 2)
		{
			EquipInfo infes = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(info.ItemRelatedId,1);
			// AddDaoju returns the new item count, which picks the icon slot: a count of 2 fills
			// chuzhan[1]. Counts above 3 get no icon.
			int count = GameKernel.Get<IChijiSys>().AddDaoju(index);
			if(count <= 3)
			{
				chuzhan[count-1].spriteName = StringUtility.UTF8BytesToString(ref infes.PicResourcePath);
				chuzhan[count-1].gameObject.SetActive(true);
			}
			
		}
		else
		{
			BuffInfo baffinfo = GameKernel.Get<IResBindata>().GetBuffCfgInfo(info.ItemRelatedId,1);
			int count = GameKernel.Get<IChijiSys>().AddDaoju(index);
			if(count <= 3)
			{
				chuzhan[count-1].spriteName = StringUtility.UTF8BytesToString(ref baffinfo.PicResourcePath);
				chuzhan[count-1].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Maps a wheel slot to a battle item id. Several slots share an id, for example 2 and 9 both
	/// map to 4, and any slot outside 1 to 12 falls back to id 1.
	/// </summary>
	public int getidByIndex(int index)
	{
		int id =1;
		switch(index)
		{
		case 1:
			id = 1;
			break;
		case 2:
		case 9:
			id = 4;
			break;
		case 3:
			id = 11;
			break;
		case 4:
			id = 6;
			break;
		case 5:
			id = 10;
			break;
		case 6:
		case 11:
			id = 7;
			break;
		case 7:
		case 12:
			id = 3;
			break;
		case 8:
		case 10:
			id = 2;
			break;
		}
		return id;

	}
}
