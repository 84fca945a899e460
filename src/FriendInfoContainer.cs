/*
 * A friend profile panel. OnOpen asks the server for one player's details; on success it fills
 * rank, id, name, last login, the role's hero model and the skill icons, then shows itself. On any
 * error it shows the server message and calls CloseUI, which blanks the fields, hides every hero
 * model and the talents, and resets cachedId. OnClickChat uses the id cached by a successful open.
 */
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;
using XX_cont;
using LitJson;
using SocketIO;

public class FriendInfoContainer : MonoBehaviour 
{
	public UILabel LabelName;

	public UILabel LabelId;

	public UISprite SpritHeadIcon;

	public UILabel LabelRanking;

	public UISprite SpritRanking;

	public UILabel LabelLastLogin;

	public Transform[] TalentGoArray;

	public GameObject[] HeroGo;

    public GameObject TalentParentGo;

	private int cachedId;


	public void OnOpen(int ID)
	{
		JsonData _message = new JsonData();
		_message["friend_id"] = ID;
		SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_FRIEDN_INFO, _message, (obj)=>{

			if((int)obj["errno"]== 0)
			{
				CsREQ_FRIEDN_INFO _messageBack = JsonMapper.ToObject<CsREQ_FRIEDN_INFO>(obj["data"].ToJson());

				RankingConfig conf = GameKernel.Get<IResBindata>().GetRankingConfig(_messageBack.friend_info.rankinfo.rankingType);

				LabelRanking.text = StringUtility.UTF8BytesToString(ref conf.Desc) + StringUtility.GetLoumaNumber(_messageBack.friend_info.rankinfo.rankinglevel);
				
				SpritRanking.spriteName = StringUtility.UTF8BytesToString(ref conf.PicDesc);

				// role_id is 1-based, so role_id 1 turns on HeroGo[0]; heroes turned on here are
				// turned off again only in CloseUI.
				HeroGo[_messageBack.role_id-1].gameObject.SetActive(true);

				// The id is cached only on success and is used later by OnClickChat.
				cachedId = ID;

				LabelId.text = ID.ToString();
				LabelName.text = _messageBack.friend_info.name;
				LabelLastLogin.text = _messageBack.friend_info.LastLogin;
				// Each skill fills the matching slot in TalentGoArray, so the list must not be
				// longer than that array; the icons come from the level 1 skill data.
				for(int i=0;i<_messageBack.skill_list.Count;i++)
				{
                    SkillInfo ski = GameKernel.Get<IResBindata>().GetSkillInfo(_messageBack.skill_list[i],1);
					
					TalentGoArray[i].FindChild("InnerIcon").GetComponent<UISprite>().spriteName = StringUtility.UTF8BytesToString(ref ski.PicResourcePath);
					
					// IfZhuanshu 0, 1 and 2 each pick a different frame sprite; any other value
					// leaves the previous frame in place.
					if(ski.IfZhuanshu == 0)
					{
						TalentGoArray[i].FindChild("OuterIcon").GetComponent<UISprite>().spriteName = "tianfu-tongyong";
					}
					else if(ski.IfZhuanshu == 1)
					{
						TalentGoArray[i].FindChild("OuterIcon").GetComponent<UISprite>().spriteName = "tianfu-teshu";
					}
					else if(ski.IfZhuanshu == 2)
					{
						TalentGoArray[i].FindChild("OuterIcon").GetComponent<UISprite>().spriteName = "tianfu-zhuanshu";
					}
					
				}

                TalentParentGo.SetActive(true);

				// The panel becomes visible only after the reply has arrived and been applied.
				this.gameObject.SetActive(true);

			}
			else
			{
				UISystem.Instance.showTip((string)obj["errstr"]);
				CloseUI();
			}


		}, false);
	}


	public void CloseUI()
	{
		LabelName.text = string.Empty;
		LabelId.text = string.Empty;
		LabelRanking.text = string.Empty;
		LabelLastLogin.text = string.Empty;
		SpritHeadIcon.spriteName = string.Empty;

        TalentParentGo.SetActive(false);
		
		cachedId = 0;

		// Every hero is turned off so that the next open shows only the one for the new role.
		for(int i=0;i<HeroGo.Length;i++)
		{
			HeroGo[i].gameObject.SetActive(false);
		}


		gameObject.SetActive(false);
	}



	public void OnClickChat()
	{
		if(UIComponent<FriendPanel>.HasInstance)
		{
			// Chat opens with the cached id and the profile closes; without a FriendPanel instance
			// nothing happens.
			UIComponent<FriendPanel>.Instance.OnClickChat(cachedId);
			CloseUI();
		}
	}
}
