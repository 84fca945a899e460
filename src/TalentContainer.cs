/*
 * Drives the talent panel for one role. GetAllTalent fetches every role's talent data from the
 * server and stores it in the skill system, and OnSelectrole rebuilds the panel from that stored
 * data: unequipped talents go into a scrolling grid and equipped ones into the first free slot of
 * their category. Clicking an element selects it and fills the detail labels and buttons.
 * OnClickChuzhan then marks the equipped slots of the selected talent's category as swap targets;
 * clicking one sends an equip/unequip request, and on success the two elements animate into each
 * other's places before the panel is rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using JALTEVIO.Framework;
using XX_cont;
using SocketIO;

/// <summary>
/// 天赋容器
/// </summary>
public class TalentContainer : MonoBehaviour
{
    public const int COMMON_PIECE_Need = 10;
    public const int SPECIAL_PIECE_Need = 10;
    public const int ONLY_PIECE_Need = 10;
    public TalentElement talentElement;

    public UIGrid AllTalentGrid;
    public Transform[] ZhuanshuTalent;
    public Transform[] TeshuTalent;
    public Transform[] TongyongTalent;

    public UILabel LabelTalentPoint;
    public UILabel LabelTalentDesc;

    public TalentElement SelectTalentElemnt;

    public GameObject UnlockBtn;
    public GameObject EquipBtn;
    public UILabel LabelTelentPointNeed;
    public UILabel LabelCoinNeed;
    public UILabel LabelLevelNeed;

    public UILabel LabelSkillName;
    public UILabel LabelSkillType;
    /// <summary>
    /// Talent data of the role last passed to OnSelectrole. Requests and requirement checks later
    /// read its RoleId, TalenPoint and RoleLevel, so OnSelectrole must run before any click
    /// handler.
    /// </summary>
    RoleTalentInfo mInfo;

    public Animator RedpointAnimator;

    public UISprite PieceIcon;

    /// <summary>
    /// Equipped slot elements currently shaking as swap targets after OnClickChuzhan. A click on
    /// one of them is handled as a swap instead of a selection.
    /// </summary>
    List<TalentElement> RockTalentList = new List<TalentElement>();
    /// <summary>
    /// Element currently highlighted. OnClickUnlock, OnClickChuzhan and the swap all read it
    /// without a null check, so they need a prior selection.
    /// </summary>
    TalentElement selectElemnt;

    /// <summary>
    /// Public because the tween-finish delegate built in ExchangeTwoTalent reads this field by name
    /// and passes its value to OnTweenend.
    /// </summary>
    public TalentElement ChangedTalent;
    void Start()
    {
        // Clearing the swap targets when the panel closes keeps a reopened panel from treating the
        // next click as a swap.
        GetComponent<TweenManager>().CloseTweenmanagerEvent += OnClose;
    }

    public void OnClose()
    {
        RockTalentList.Clear();
    }

    /// <summary>
	/// 请求所有天赋信息
	/// </summary>
	public void GetAllTalent()
    {
        JsonData ttt = new JsonData();
        ttt["user_id"] = JALTEVIO.Framework.GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData().UID;
        // On success the server's list replaces the skill system's stored talent data before the
        // main menu's talent button handler runs, so that handler sees fresh data. On failure only
        // the server's error text is shown.
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ALL_TALENT, ttt, (obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                CsREQ_ALL_TALENT cs_info = JsonMapper.ToObject<CsREQ_ALL_TALENT>(obj["data"].ToJson());
                JALTEVIO.Framework.GameKernel.Get<EVBEZA.ISkillsys>().InitRoleTalentInfoList(cs_info.role_talent_list);
                UIComponent<UIMainMenu>.Instance.OnClickTalentBtn();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    public void OnSelectrole(int id, bool NeedRefresh = true,int selectTalentId =0)
    {
        mInfo = JALTEVIO.Framework.GameKernel.Get<EVBEZA.ISkillsys>().GetRoleTalentInfoByRoleId(id);
        // DestroyImmediate is needed here. Destroy is deferred to the end of the frame, so
        // childCount would never drop and the loop would not end. The slot checks further down
        // also need childCount to reach zero right away.
        while (AllTalentGrid.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(AllTalentGrid.transform.GetChild(0).gameObject);
        }

        for (int j = 0; j < ZhuanshuTalent.Length; j++)
        {
            while (ZhuanshuTalent[j].childCount > 0)
            {
                GameObject.DestroyImmediate(ZhuanshuTalent[j].GetChild(0).gameObject);
            }
        }

        for (int k = 0; k < TeshuTalent.Length; k++)
        {
            while (TeshuTalent[k].childCount > 0)
            {
                GameObject.DestroyImmediate(TeshuTalent[k].GetChild(0).gameObject);
            }
        }

        for (int k = 0; k < TongyongTalent.Length; k++)
        {
            while (TongyongTalent[k].childCount > 0)
            {
                GameObject.DestroyImmediate(TongyongTalent[k].GetChild(0).gameObject);
            }
        }
        // Each talent gets a fresh element parented to the grid, and equipped ones are moved into
        // a slot afterwards. With NeedRefresh the element starts at zero scale so the Refresh
        // coroutines can pop it in; otherwise it shows at full size at once.
        for (int i = 0; i < mInfo.TalentList.Count; i++)
        {
            SkillInfo sInfo = JALTEVIO.Framework.GameKernel.Get<EVBEZA.IResBindata>().GetSkillInfo(mInfo.TalentList[i].TalentId, 1);

            GameObject go = GameObject.Instantiate(talentElement.gameObject) as GameObject;
            go.GetComponent<TalentElement>().Init(sInfo, mInfo.TalentList[i]);
            go.transform.SetParent(AllTalentGrid.transform);
            go.transform.localPosition = Vector3.zero;

            if (NeedRefresh == true)
            {
                go.transform.localScale = Vector3.zero;
            }
            else
            {
                go.transform.localScale = Vector3.one;
            }

            // An equipped talent goes to the first empty slot of its category: 2 exclusive, 1
            // special, 0 common, matching the labels in OnClickTalentElement. If every slot of
            // that category is taken, the element stays in the grid.
            if (mInfo.TalentList[i].IfEquipe == true)
            {
                if (sInfo.IfZhuanshu == 2)
                {
                    for (int m = 0; m < ZhuanshuTalent.Length; m++)
                    {
                        if (ZhuanshuTalent[m].childCount == 0)
                        {
                           
                            go.transform.SetParent(ZhuanshuTalent[m]);
                            go.transform.localPosition = Vector3.zero;
                            break;
                        }
                    }
                    // With no requested selection, an equipped exclusive talent is selected by
                    // default. If several are equipped, the last one placed wins, because each
                    // call replaces the selection.
                    if (selectTalentId == 0)
                    {
                        OnClickTalentElement(go.GetComponent<TalentElement>());  
                    }
                  
                }else if (sInfo.IfZhuanshu == 1)
                {
                    for (int m = 0; m < TeshuTalent.Length; m++)
                    {
                        if (TeshuTalent[m].childCount == 0 )
                        {

                            go.transform.SetParent(TeshuTalent[m]);
                            go.transform.localPosition = Vector3.zero;
                            break;
                        }
                    }
                }
                else if (sInfo.IfZhuanshu == 0)
                {
                    for (int m = 0; m < TongyongTalent.Length; m++)
                    {
                        if (TongyongTalent[m].childCount == 0)
                        {

                            go.transform.SetParent(TongyongTalent[m]);
                            go.transform.localPosition = Vector3.zero;
                            break;
                        }
                    }
                }
                // Slotted elements stop dragging the grid's scroll view. They show at 0.85 scale,
                // the same size Refresh2 gives slots after the pop-in.
                go.GetComponent<UIDragScrollView>().enabled = false;
                if (NeedRefresh == true)
                {
                    go.transform.localScale = Vector3.zero;
                }
                else
                {
                    go.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                }
               
            }else{
                // Grid elements are named by unlock state, then by category flipped with
                // Abs(IfZhuanshu - 2) so that 2 becomes 0 and 0 becomes 2, then by skill id. An
                // unlocked exclusive talent 105 becomes A0105 and a locked common one B2105.
                // Compared as strings, unlocked names come before locked, and exclusive before
                // special before common.
                string unlock = mInfo.TalentList[i].IfUnlock ? "A" : "B";
                go.name = StringUtility.BuildString(new string[] { unlock, Mathf.Abs(sInfo.IfZhuanshu - 2).ToString() + sInfo.SkillID.ToString() });
                go.GetComponent<UIDragScrollView>().enabled = true;
            }

            // A requested id is selected after placement, so it overrides the default exclusive
            // selection above.
            if (selectTalentId == mInfo.TalentList[i].TalentId)
            {
                OnClickTalentElement(go.GetComponent<TalentElement>());
            }
        }
        // Reposition lays out only the elements still under the grid, after the equipped ones have
        // left it.
        AllTalentGrid.Reposition();
        LabelTalentPoint.text = mInfo.TalenPoint.ToString();

        if (NeedRefresh == true)
        {
            StartRefresh();
        }
    }

    public void OnClickTalentElement(TalentElement t)
    {
        // Clicking a shaking swap target unequips that target and equips the selected talent in
        // its place. The visual swap waits for the server reply.
        if (RockTalentList.Contains(t))
        {
            ExchangeTalent(t, selectElemnt);
            RockTalentList.Clear();
            return;
        }

        // Any other click ends swap mode: the targets return to idle and hide their replace marker
        // before the new selection is shown.
        for (int i = 0, imax = RockTalentList.Count; i < imax; i++)
        {
            RockTalentList[i].m_animator.Play("UI_JishaIdle");
            RockTalentList[i].GetComponent<TalentElement>().GoTihuan.SetActive(false);
        }
        RockTalentList.Clear();

        if (selectElemnt != null)
        {
            selectElemnt.HighGo.SetActive(false);
        }

        selectElemnt = t;

        selectElemnt.HighGo.SetActive(true);

        SelectTalentElemnt.Init(t.m_info, t.cs_info);
        LabelTalentDesc.text = StringUtility.UTF8BytesToString(ref t.m_info.SkillDesc);
        LabelSkillName.text = StringUtility.UTF8BytesToString(ref t.m_info.SkillName);
        if (t.m_info.IfZhuanshu == 0)
        {
            LabelSkillType.text = "通用";
        }
        else if (t.m_info.IfZhuanshu == 1)
        {
            LabelSkillType.text = "特殊";
        }
        else if (t.m_info.IfZhuanshu == 2)
        {
            LabelSkillType.text = "专属";
        }
        
        // There are three button states. Equipped shows neither button, unlocked but not equipped
        // shows only the equip button, and locked shows the unlock button with its requirement
        // labels.
        if (t.cs_info.IfEquipe == true) 
        {
            UnlockBtn.gameObject.SetActive(false);
            
            EquipBtn.transform.localScale = Vector3.zero;
        }
        else if(t.cs_info.IfUnlock == true)
        {
            UnlockBtn.gameObject.SetActive(false);
            EquipBtn.transform.localScale = Vector3.one;
        }else{
            UnlockBtn.gameObject.SetActive(true);
            EquipBtn.transform.localScale = Vector3.zero;

            // Shows owned pieces over NeedCoin, e.g. 4/10 in red, and turns green once pieces
            // reach the requirement. The level and talent point lines use the same red-when-short
            // rule against the role's data, and the piece icon is "s" plus the talent id, e.g.
            // s105.
            LabelCoinNeed.text = t.cs_info.pieceNum + "/" + t.m_info.NeedCoin;
            if (t.m_info.NeedCoin > t.cs_info.pieceNum)
                LabelCoinNeed.color = Color.red;
            else
                LabelCoinNeed.color = Color.green;
            PieceIcon.spriteName = "s" + t.cs_info.TalentId;

            LabelLevelNeed.text ="角色等级" + t.m_info.NeedLevel + "级";
            if (t.m_info.NeedLevel > mInfo.RoleLevel)
                LabelLevelNeed.color = Color.red;
            else
                LabelLevelNeed.color = Color.green;
            LabelTelentPointNeed.text="技能点" + t.m_info.NeedTalentPoint + "点";
            if (t.m_info.NeedTalentPoint > mInfo.TalenPoint)
                LabelTelentPointNeed.color = Color.red;
            else
                LabelTelentPointNeed.color = Color.green;
        }
    }

    /// <summary>
    /// Requests unlocking the selected talent for the current role. A selection must exist, since
    /// selectElemnt is read unchecked.
    /// </summary>
    public void OnClickUnlock()
    {
        JsonData ttt = new JsonData();
        ttt["user_id"] = JALTEVIO.Framework.GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData().UID;
        ttt["role_id"] = mInfo.RoleId;
        ttt["talent_id"] = selectElemnt.m_info.SkillID;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_UNLOCK_TALENT, ttt, OnREQ_UNLOCK_TALENTBack, false);
    }

    /// <summary>
    /// On success the stored list is replaced and the panel is rebuilt with the pop-in animation,
    /// keeping the same talent selected so its detail shows the unlocked state. Error 99999 opens
    /// the shop instead of a tip, and other errors show the server text.
    /// </summary>
    public void OnREQ_UNLOCK_TALENTBack(JsonData obj)
    {
        if ((int)obj["errno"] == 0)
        {
            CsREQ_UNLOCK_TALENT cs_info = JsonMapper.ToObject<CsREQ_UNLOCK_TALENT>(obj["data"].ToJson());
            JALTEVIO.Framework.GameKernel.Get<EVBEZA.ISkillsys>().InitRoleTalentInfoList(cs_info.role_talent_list);

            OnSelectrole(mInfo.RoleId, true, selectElemnt.m_info.SkillID);
            UISystem.Instance.showTip("解锁成功");
        }else if((int)obj["errno"] == 99999)
        {
            UISystem.Instance.OpenShopUi();
        }
        else
        {
            UISystem.Instance.showTip((string) obj["errstr"]);
        }
    }

    /// <summary>
    /// Enters swap mode: every slot of the selected talent's category shakes, shows its replace
    /// marker and is recorded as a target. Each of those slots must hold an element, because
    /// GetChild(0) on an empty slot throws.
    /// </summary>
    public void OnClickChuzhan()
    {
        RockTalentList.Clear();
        if (selectElemnt.m_info.IfZhuanshu == 2)
        {
            for (int i = 0; i < ZhuanshuTalent.Length; i++)
            {
                TalentElement t = ZhuanshuTalent[i].GetChild(0).GetComponent<TalentElement>();
                t.m_animator.Play("UI_Talent_Shake");
                t.GoTihuan.SetActive(true);
                RockTalentList.Add(t);
            }
        }
        else if (selectElemnt.m_info.IfZhuanshu == 1)
        {
            for (int i = 0; i < TeshuTalent.Length; i++)
            {
                TalentElement t = TeshuTalent[i].GetChild(0).GetComponent<TalentElement>();
                t.m_animator.Play("UI_Talent_Shake");
                t.GoTihuan.SetActive(true);
                RockTalentList.Add(t);
            }
        }
        else if (selectElemnt.m_info.IfZhuanshu == 0)
        {
            for (int i = 0; i < TongyongTalent.Length; i++)
            {
                TalentElement t = TongyongTalent[i].GetChild(0).GetComponent<TalentElement>();
                t.m_animator.Play("UI_Talent_Shake");
                t.GoTihuan.SetActive(true);
                RockTalentList.Add(t);
            }
        }
    }

    /// <summary>
    /// 请求更换装备和卸载的天赋
    /// </summary>
    /// <param name="Old"></param>
    /// <param name="New"></param>
    private void ExchangeTalent(TalentElement Old, TalentElement New)
    {
        // Old is the equipped slot element being replaced and New is the selected one. The reply
        // updates only the changed role's stored talent data before the two elements are animated
        // into each other's places.
        JsonData ttt = new JsonData();
        ttt["user_id"] = JALTEVIO.Framework.GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData().UID;
        ttt["role_id"] = mInfo.RoleId;
        ttt["equip_talent_id"] = New.m_info.SkillID;
        ttt["unequip_talent_id"] = Old.m_info.SkillID;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHANGE_TALENT, ttt, (obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                CsREQ_CHANGE_TALENT cs_info = JsonMapper.ToObject<CsREQ_CHANGE_TALENT>(obj["data"].ToJson());
                JALTEVIO.Framework.GameKernel.Get<EVBEZA.ISkillsys>().RefreshRoleTalentInfoList(cs_info.role_talent_info);

                ExchangeTwoTalent(Old, New);
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    /// <summary>
	/// 交换天赋
	/// </summary>
	/// <param name="obj">Object.</param>
	public void OnREQ_CHANGE_TALENTBack(JsonData obj)
    {
        if ((int)obj["errno"] == 0)
        {
            // Applies the same refresh of stored role talent data as ExchangeTalent, then has the
            // main menu reselect with a null role, but only if the menu exists.
            CsREQ_CHANGE_TALENT cs_info = JsonMapper.ToObject<CsREQ_CHANGE_TALENT>(obj["data"].ToJson());
            JALTEVIO.Framework.GameKernel.Get<EVBEZA.ISkillsys>().RefreshRoleTalentInfoList(cs_info.role_talent_info);
            if (UIComponent<UIMainMenu>.HasInstance)
            {
                UIComponent<UIMainMenu>.Instance.OnSelectRole(null);
            }
        }
        else
        {
            UISystem.Instance.showTip((string)obj["errstr"]);
        }
    }

    public void ExchangeTwoTalent(TalentElement Old, TalentElement New)
    {
        // Old moves under New's parent first. SetParent keeps the world position, so both elements
        // then have local positions in the same space and can tween toward each other.
        Transform parent = Old.transform.parent;
        Old.transform.SetParent(New.transform.parent);

        Old.m_animator.Play("UI_JishaIdle");

        New.GetComponent<TweenPosition>().from = New.transform.localPosition;
        New.GetComponent<TweenPosition>().to = Old.transform.localPosition;
        New.GetComponent<TweenPosition>().duration = 0.2f;
        New.GetComponent<TweenPosition>().ResetToBeginning();
        New.GetComponent<TweenPosition>().Play(true);
        // When New's tween finishes, NGUI calls OnTweenend by name and passes the current value of
        // ChangedTalent, which is set to New here.
        EventDelegate d = new EventDelegate(this, "OnTweenend");
        ChangedTalent = New;
        d.parameters[0] = new EventDelegate.Parameter(this, "ChangedTalent");
        New.GetComponent<TweenPosition>().onFinished.Add(d);

        // Old's tween uses the same 0.2 second duration, so both elements arrive together.
        Old.GetComponent<TweenPosition>().from = Old.transform.localPosition;
        Old.GetComponent<TweenPosition>().to = New.transform.localPosition;
        Old.GetComponent<TweenPosition>().duration = 0.2f;
        Old.GetComponent<TweenPosition>().ResetToBeginning();
        Old.GetComponent<TweenPosition>().Play(true);

        New.gameObject.SetActive(false);
        New.gameObject.SetActive(true);
    }

    public void OnTweenend(TalentElement t)
    {
        // Rebuilds the panel without the pop-in animation, with the newly equipped talent
        // selected, so the layout matches what the server returned.
        OnSelectrole(mInfo.RoleId, false, t.m_info.SkillID);
    }

    public void StartRefresh()
    {
        // Coroutines started by name can only be stopped by name. Each one is stopped before
        // restarting so two copies never animate at once.
        StopCoroutine("Refresh1");
        StartCoroutine("Refresh1");

        StopCoroutine("Refresh2");
        StartCoroutine("Refresh2");
    }

    IEnumerator Refresh1()
    {
        // Plays the put-down animation on each grid element, one frame apart, and restores full
        // scale. It then resets the scroll view and puts the scroll bar at 1 during the talent
        // guide and at 0 otherwise.
        for (int i = 0; i < AllTalentGrid.GetChildList().Count; i++)
        {
            AllTalentGrid.GetChildList()[i].GetComponent<Animator>().Play("UI_Talent_PutDown");
            AllTalentGrid.GetChildList()[i].localScale = Vector3.one;
            yield return null;
        }

        AllTalentGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        if (JALTEVIO.Framework.GameKernel.Get<IGuidesys>().GetEnumGuideType() == EnumGuideType.EnumGuideType_Talent)
        {
            AllTalentGrid.GetComponent<UIScrollBar>().value = 1f;
        }
        else
        {
            AllTalentGrid.GetComponent<UIScrollBar>().value = 0f;
        }
        
    }

    IEnumerator Refresh2()
    {
        // Same one-element-per-frame put-down for the slots, in exclusive, special, then common
        // order, at the 0.85 slot scale. Every slot must hold an element.
        for (int i = 0; i < ZhuanshuTalent.Length; i++)
        {
            ZhuanshuTalent[i].GetComponentInChildren<Animator>().Play("UI_Talent_PutDown");
            ZhuanshuTalent[i].GetChild(0).localScale = new Vector3(0.85f, 0.85f, 0.85f);
            yield return null;
        }

        for (int i = 0; i < TeshuTalent.Length; i++)
        {
            TeshuTalent[i].GetComponentInChildren<Animator>().Play("UI_Talent_PutDown");
            TeshuTalent[i].GetChild(0).localScale = new Vector3(0.85f, 0.85f, 0.85f);
            yield return null;
        }

        for (int i = 0; i < TongyongTalent.Length; i++)
        {
            TongyongTalent[i].GetComponentInChildren<Animator>().Play("UI_Talent_PutDown");
            TongyongTalent[i].GetChild(0).localScale = new Vector3(0.85f, 0.85f, 0.85f);
            yield return null;
        }
    }

    public GameObject HelpGo;

    public void OnOpenHelpGo()
    {
        HelpGo.SetActive(true);
    }

    public void OnCloseHelpGo()
    {
        HelpGo.SetActive(false);
    }

   
}
