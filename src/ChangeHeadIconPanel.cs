/*
 * Shows the player's head icons, lets them pick one, and then equips it, jumps elsewhere to obtain
 * it, or buys it with diamonds. Init asks the server for the equipped and available icons,
 * rebuilds the grid, then restores or sets a selection through SelectHeadIcon. SelectHeadIcon
 * keeps the single selectElement and drives the detail labels and the three action buttons. A
 * successful equip or purchase calls Init again, so the equip marker and buttons follow the
 * server's answer.
 */
using UnityEngine;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;
using XX_cont;
using EVBEZA;

public class ChangeHeadIconPanel : MonoBehaviour
{

    public UILabel DescLabel;

    public UILabel NameLabel;

    public UISprite SelectSprite;

    public GameObject goElement;
    public UIGrid OwnedIconGrid;
    public UIGrid UnlockedGrid;

    /// <summary>
    /// ID the server reports as equipped; SelectHeadIcon compares the selected icon's ID against it
    /// to show the equipped marker instead of the equip button.
    /// </summary>
    private int EquipId;

    /// <summary>
    /// The one highlighted element. Every change goes through SelectHeadIcon, which switches the
    /// old highlight off before setting the new one.
    /// </summary>
    private HeadIconElement selectElement;
    public GameObject EquipBtn;
    public GameObject TiaozhuanBtn;
    public GameObject Equiped;

    public void Init()
    {
        var _test = new JsonData();
        _test["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHANGE_HEAD_ICON_INFO, _test, (obj) =>
        {
            if ((int) obj["errno"] == 0)
            {
                // The selected ID is saved before the children are destroyed, because the old
                // element reference cannot be used after the rebuild.
                bool hadSelect = selectElement != null;
                var selectId = hadSelect ? selectElement.m_cfgInfo.ID : default(int);
                // DestroyImmediate removes the child at once, so childCount drops on each pass. A
                // deferred Destroy would leave the count unchanged within the frame, and the loop
                // would not end.
                while (OwnedIconGrid.transform.childCount > 0)
                {
                    DestroyImmediate(OwnedIconGrid.transform.GetChild(0).gameObject);
                }


                CsREQ_CHANGE_HEAD_ICON_INFO info = LitJson.JsonMapper.ToObject<CsREQ_CHANGE_HEAD_ICON_INFO>(obj["data"].ToJson());

                EquipId = info.cur_headicon;

                // Owned icons pass true to Refresh and get EquipGo shown when they match
                // cur_headicon. Unlocked icons below pass false. SelectHeadIcon later branches on
                // each element's ifUnlock.
                for (int i = 0, imax = info.owned_headicon_list.Count; i < imax; i ++ )
                {
                    GameObject go = NGUITools.AddChild(OwnedIconGrid.gameObject, goElement);
                    HeadIconConfig configData = GameKernel.Get<IResBindata>().GetHeadIconCfg(info.owned_headicon_list[i]);
                    go.GetComponent<HeadIconElement>().Refresh(configData,true);
                    go.transform.localScale = Vector3.one;

                    if (info.owned_headicon_list[i] == info.cur_headicon)
                    {
                        go.GetComponent<HeadIconElement>().EquipGo.gameObject.SetActive(true);
                    }
                }
                // These entries go into the same OwnedIconGrid after the owned ones, so child 0 is
                // the first owned icon whenever one exists.
                for (int i = 0, imax = info.unlocked_headicon_list.Count; i < imax; i++)
                {
                    GameObject go = NGUITools.AddChild(OwnedIconGrid.gameObject,goElement);
                    HeadIconConfig configData = GameKernel.Get<IResBindata>().GetHeadIconCfg(info.unlocked_headicon_list[i]);
                    go.GetComponent<HeadIconElement>().Refresh(configData,false);
                    go.transform.localScale = Vector3.one;
                }

                OwnedIconGrid.Reposition();
                // After a rebuild the old element reference points at a destroyed object, so the
                // new element with the same ID is reselected; NeedRefresh forces labels and buttons
                // to update against the new EquipId.
                HeadIconElement reselect = null;
                if (hadSelect)
                {
                    foreach (Transform child in OwnedIconGrid.transform)
                    {
                        HeadIconElement e = child.GetComponent<HeadIconElement>();
                        if (e != null && e.m_cfgInfo.ID == selectId)
                        {
                            reselect = e;
                            break;
                        }
                    }
                }
                if (reselect != null)
                {
                    SelectHeadIcon(reselect,true);
                }
                else
                {
                    // With no earlier selection, or when that icon was not returned again, the
                    // first child in creation order is selected.
                    SelectHeadIcon(OwnedIconGrid.transform.GetChild(0).GetComponent<HeadIconElement>());
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    public void OnSelectHeadIcon(HeadIconElement element)
    {
        SelectHeadIcon(element);
    }

    /// <summary>
    /// Reselecting the same element without NeedRefresh changes nothing, which is why Init passes
    /// true after reloading EquipId.
    /// </summary>
    public void SelectHeadIcon(HeadIconElement element,bool NeedRefresh = false)
    {
        if (selectElement != null && selectElement != element)
        {
            selectElement.HighLightGo.SetActive(false);
        }


        if (selectElement != element || NeedRefresh)
        {
            selectElement = element;
            selectElement.HighLightGo.SetActive(true);


            DescLabel.text = StringUtility.UTF8BytesToString(ref selectElement.m_cfgInfo.Desc);
            NameLabel.text = StringUtility.UTF8BytesToString(ref selectElement.m_cfgInfo.Name);
            SelectSprite.spriteName = StringUtility.UTF8BytesToString(ref selectElement.m_cfgInfo.PicResourese);
            // One of four states is chosen. The equipped marker shows when the ID equals EquipId.
            // Otherwise the equip button shows when ifUnlock is set, or the jump button when
            // JumpPage is nonzero; if neither applies, all three are hidden. For example, a locked
            // icon with JumpPage 3 shows only the jump button.
            if (selectElement.m_cfgInfo.ID == EquipId)
            {
                EquipBtn.SetActive(false);
                TiaozhuanBtn.SetActive(false);
                Equiped.SetActive(true);
            }
            else
            {



            if (selectElement.ifUnlock)
            {
                EquipBtn.SetActive(true);
                TiaozhuanBtn.SetActive(false);
                Equiped.SetActive(false);
            }
            else
            {
                if (!selectElement.ifUnlock && selectElement.m_cfgInfo.JumpPage != 0)
                {
                    EquipBtn.SetActive(false);
                    TiaozhuanBtn.SetActive(true);
                    Equiped.SetActive(false);
                }
                else
                {
                    if (!selectElement.ifUnlock && selectElement.m_cfgInfo.JumpPage == 0)
                    EquipBtn.SetActive(false);
                    TiaozhuanBtn.SetActive(false);
                    Equiped.SetActive(false);
                }
            }
            }
        }
    }

    /// <summary>
    /// Sends the selected icon's ID as the new head icon; this relies on a selection having been
    /// made. On success it reloads the panel, stores the ID in the role data and calls the main
    /// menu's OnChangeHeadIcon when a main menu instance exists.
    /// </summary>
    public void OnClickChangeHeadIcon()
    {
        var _test = new JsonData();
        _test["user_id"] = (double) GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        _test["headicon_id"] = selectElement.m_cfgInfo.ID;
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHANGE_HEAD_ICON, _test, (obj) =>
        {
            if ((int)obj["errno"] == 0)
            {
                Init();
                GameKernel.Get<IDatacenter>().GetTheRoleData().headIconId = selectElement.m_cfgInfo.ID;
                if (UIMainMenu.HasInstance)
                {
                    UIMainMenu.Instance.OnChangeHeadIcon();
                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        });
    }

    public void OnClickTiaozhuan(int id)
    {
        // JumpPage 8 is handled as a diamond purchase. The confirmation shows JumpParam as the
        // price, only its OK handler sends the buy request and reloads the panel, and cancel does
        // nothing. Any other JumpPage goes to the task system, and then this panel and the
        // settings panel close.
        if (selectElement.m_cfgInfo.JumpPage == 8)
        {
            ChoosePanel.ChooseOkHandle okHandle = delegate()
            {
                var _test = new JsonData();
                _test["user_id"] = (double) GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
                _test["headicon_id"] = selectElement.m_cfgInfo.ID;
                SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_BUY_HEAD_ICON, _test, (obj) =>
                {
                    if ((int) obj["errno"] == 0)
                    {
                        Init();
                        UISystem.Instance.showTip("购买成功！");
                    }
                    else
                    {
                        UISystem.Instance.showTip((string) obj["errstr"]);
                    }
                });
            };

            ChoosePanel.ChooseCancelHandle cancelHandle = delegate()
            {

            };

            UISystem.Instance.showChoosePanel(okHandle, cancelHandle, "是否消费" + selectElement.m_cfgInfo.JumpParam + "钻石购买该头像", Vector3.zero, string.Empty, string.Empty, "提示", "anniu","确认", "取消", "jinbi");
        }
        else
        {
            GameKernel.Get<ITaskSys>().Tiaozhuan(selectElement.m_cfgInfo.JumpPage);
            OnClose();
            UIMainMenu.Instance.OnCloseSettingPanel();
        }
    }

    public void OnClose()
    {
        // Clearing selectElement makes the next Init see no previous selection and start from the
        // first icon.
        selectElement = null;
        gameObject.SetActive(false);
    }
}
