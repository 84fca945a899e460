/*
 * Drives a two-tab panel of ad entries and follow tasks, filled from server replies. Turning a tab
 * on sets curPageType. The first toggle calls GetAdInfo for page totals and bonus text; later
 * toggles, paging, refresh and award claims go through RefreshAdInfo or RefreshTaskInfo. Those
 * rebuild the matching grid from AdElementGo and select its first entry, and OnSelectElement then
 * fills the shared award labels and status objects from that entry. Share and award requests read
 * the grid or the current selection, while a separate carousel steps SelectIndex through
 * DotGoArray and PicGoArray and places texiao through SuitTexiao.
 */
using UnityEngine;
using LitJson;
using SocketIO;
using EVBEZA;
using JALTEVIO.Framework;
public class AdPanel : UIComponent<AdPanel> {

    public UIGrid AdGrid;

    public UIGrid TaskGrid;

    public GameObject NextPageGo;

    public GameObject LastPageGo;

    public GameObject AdElementGo;

	public GameObject NoTaskGo;

    public GameObject NoAdGo;

    public GameObject NOAwardGo;

    public GameObject AwardGo;

    public GameObject shareBtn;

    /// <summary>
    /// Page numbers stay 0 until GetAdInfo succeeds and sets them to 1. Each refresh writes its
    /// requested page back only after a success reply, so a failed request leaves the number
    /// unchanged.
    /// </summary>
    private int curAdPage = 0;

    private int curTaskPage = 0;

    /// <summary>
    /// Page totals from the main info reply; they only decide whether NextPageGo is shown, and the
    /// page requests themselves are not bounded by them.
    /// </summary>
    private int MaxAdPage;

    private int MaxTaskPage;

    public GameObject GoGotAward;

    public GameObject ShenhezhongGo;

    public GameObject jinxingzhongGo;

    public UILabel Award_1_label;
    public UILabel Award_3_label;
    public UILabel Award_7_label;
    public UILabel Award_15_label;

    public GameObject Received_1_Go;
    public GameObject Received_3_Go;
    public GameObject Received_7_Go;
    public GameObject Received_15_Go;

    public UILabel TaskSceduleLabel;
    public UILabel CurConceredAdNum;
    public UILabel CurAddtionNum;

    /// <summary>
    /// Set once the main info reply succeeds; until then both toggles call GetAdInfo instead of a
    /// page refresh.
    /// </summary>
    public bool Inited = false;

    private int curPageType;//1：公众号关注任务，2：广告关注任务
    public GameObject HelpGo;
    /// <summary>
    /// Entry whose HighGo is lit; award claims read its task id.
    /// </summary>
    private AdElement selectElement;

    public GameObject Goxiaozhushou;
    public GameObject LeftBtnGo;
    public GameObject RightBtnGo;
    public GameObject[] DotGoArray;
    public GameObject[] PicGoArray;
    public GameObject texiao;
    /// <summary>
    /// Carousel position, kept between 0 and 6 by the arrow handlers, so DotGoArray and PicGoArray
    /// need at least seven entries.
    /// </summary>
    private int SelectIndex = 0;

    public void GetAdInfo()//初始化广告界面
    {
        JsonData sendData = new JsonData();
        // The UID is cast to double so it matches one of the JsonData implicit conversions.
        sendData["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_ADTASK_MAIN_INFO, sendData, obj =>
        {
            if ((int)obj["errno"] == 0)
            {
                CsREQ_ADTASK_MAIN_INFO jsonData = JsonMapper.ToObject<CsREQ_ADTASK_MAIN_INFO>(obj["data"].ToJson());
                MaxAdPage = jsonData.whole_ad_page_num;
                MaxTaskPage = jsonData.whole_task_page_num;

                // cur_addtion is multiplied by 100 to show it as a percentage inside the colour
                // tag.
                CurAddtionNum.text = "奖励加成：[4efe00]" + (jsonData.cur_addtion*100) + "%[-]";
                CurConceredAdNum.text = "当前已关注：[4efe00]" + jsonData.all_concerned_ad_num + "个[-]";

                // Both tabs restart at page 1, and the refresh below uses change 0 so it requests
                // exactly page 1 of the active tab; any curPageType other than 1 loads the task
                // tab.
                curAdPage = 1;
                curTaskPage = 1;

                Inited = true;

                if (curPageType == 1)
                {
                    RefreshAdInfo(0);
                }
                else
                {
                    RefreshTaskInfo(0);
                }               
            }
            else
            {
                // On an error only errstr is shown; page numbers and grids keep their previous
                // state.
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    public void OnAdToggle(UIToggle toggle)//点击广告按钮
    {
        // Toggles also fire when switched off; only the one turning on does any work.
        if (!toggle.value)
        {
            return;
        }

          curPageType = 1;

        // The first open fetches the main info, which then loads page 1 of this tab itself.
        if (!Inited)
        {
            GetAdInfo();
        }
        else
        {

             RefreshAdInfo();
        }
    }

    /// <summary>
    /// Requests page curAdPage + change, where change is 0 to reload and 1 or -1 from the page
    /// buttons. Example: on page 2 with MaxAdPage 3, change 1 requests page 3; on success curAdPage
    /// becomes 3, LastPageGo stays shown and NextPageGo is hidden.
    /// </summary>
    public void RefreshAdInfo(int change = 0)//请求当前页面的广告信息
    {
        JsonData sendData = new JsonData();
        sendData["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        int page = curAdPage + change;
        sendData["page"] = page;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_AD_PAGE_INFO, sendData, obj =>
        {
            if ((int)obj["errno"] == 0)
            {
                curAdPage = page;

                CsREQ_AD_PAGE_INFO jsonData = JsonMapper.ToObject<CsREQ_AD_PAGE_INFO>(obj["data"].ToJson());

                LastPageGo.SetActive(curAdPage > 1 ? true : false);
                NextPageGo.SetActive(curAdPage < MaxAdPage ? true : false);

                // DestroyImmediate is needed because Destroy waits until the end of the frame.
                // That would leave childCount unchanged, keep the loop running, and let Reposition
                // still count the old entries.
                while (AdGrid.transform.childCount > 0)
                {
                    DestroyImmediate(AdGrid.transform.GetChild(0).gameObject);
                }

                // An empty page shows the empty markers and hides the award area and the share
                // button.
                if (jsonData.ad_List.Count <= 0)
                {
                    NoAdGo.SetActive(true);
                    NOAwardGo.SetActive(true);
                    AwardGo.SetActive(false);
                    shareBtn.gameObject.SetActive(false);
                }
                else 
                {
                    NoAdGo.SetActive(false);
                    NOAwardGo.SetActive(false);
                    AwardGo.SetActive(true);
                    shareBtn.gameObject.SetActive(true);
                }

                for (int i = 0; i < jsonData.ad_List.Count; i++)
                {
                    GameObject element = NGUITools.AddChild(AdGrid.gameObject, AdElementGo.gameObject);

                    element.GetComponent<AdElement>().OnRefresh(jsonData.ad_List[i]);

                    // Points each entry's BG drag handler at the grid's parent scroll view so that
                    // dragging an entry scrolls the list.
                    element.transform.FindChild("BG").GetComponent<UIDragScrollView>().scrollView = AdGrid.transform.parent.GetComponent<UIScrollView>();

                    // Only the first entry is selected, so the award area matches an entry on the
                    // current page.
                    if (i == 0)
                    {
                        OnSelectElement(element.GetComponent<AdElement>());
                    }
                }

                // Reposition lays out the new children once all of them are added.
                AdGrid.Reposition();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);

    }

    public void OnTaskToggle(UIToggle toggle)
    {
        if (!toggle.value)
        {
            return;
        }

        curPageType = 2;

        if (!Inited)
        {
            GetAdInfo();
        }
        else
        {

            RefreshTaskInfo();
        }
    }

    /// <summary>
    /// Same flow as RefreshAdInfo, but against TaskGrid, curTaskPage and MaxTaskPage; the share
    /// button is left as it is.
    /// </summary>
    public void RefreshTaskInfo(int Change = 0)
    {
        JsonData sendData = new JsonData();
        sendData["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        int page = curTaskPage + Change;
        sendData["page"] = page;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_AD_TASK_PAGE_INFO, sendData, obj =>
        {
            if ((int)obj["errno"] == 0)
            {
                curTaskPage = page;

                CsREQ_AD_TASK_PAGE_INFO jsonData = JsonMapper.ToObject<CsREQ_AD_TASK_PAGE_INFO>(obj["data"].ToJson());

                LastPageGo.SetActive(curTaskPage > 1 ? true : false);
                NextPageGo.SetActive(curTaskPage < MaxTaskPage ? true : false);

                while (TaskGrid.transform.childCount > 0)
                {
                    DestroyImmediate(TaskGrid.transform.GetChild(0).gameObject);
                }

                if (jsonData.ad_List.Count <= 0)
                {
                    NoTaskGo.SetActive(true);
                    NOAwardGo.SetActive(true);
                    AwardGo.SetActive(false);
                }
                else 
                {
                    NoTaskGo.SetActive(false);
                    NOAwardGo.SetActive(false);
                    AwardGo.SetActive(true);
                }

                for (int i = 0; i < jsonData.ad_List.Count; i++)
                {
                    GameObject element = NGUITools.AddChild(TaskGrid.gameObject, AdElementGo.gameObject);

                    element.GetComponent<AdElement>().OnRefresh(jsonData.ad_List[i]);

                    element.transform.FindChild("BG").GetComponent<UIDragScrollView>().scrollView = TaskGrid.transform.parent.GetComponent<UIScrollView>();

                    if (i == 0)
                    {
                        OnSelectElement(element.GetComponent<AdElement>());
                    }
                }

                TaskGrid.Reposition();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);

    }

    /// <summary>
    /// Highlights the given entry and fills the shared award area from its data. Reselecting the
    /// current entry returns early and changes nothing.
    /// </summary>
    public void OnSelectElement(AdElement Element)
    {
        if (selectElement == Element)
        {
            return;     
        }

        if (selectElement != null)
        {
            selectElement.HighGo.SetActive(false);
        }

        selectElement = Element;
        Element.HighGo.SetActive(true);

        // On the ad tab, all four award labels and their parents are shown and every Received
        // marker is hidden, because no status is read from WxAdInfo. TaskSceduleLabel and the
        // three status objects are not touched and keep their last state.
        if (curPageType == 1)
        {
            Award_1_label.text = Element.WxAdInfo.Award_1.ToString();
            Award_1_label.gameObject.SetActive(true);
            Award_1_label.transform.parent.gameObject.SetActive(true);

            Award_3_label.text = Element.WxAdInfo.Award_3.ToString();
            Award_3_label.gameObject.SetActive(true);
            Award_3_label.transform.parent.gameObject.SetActive(true);

            Award_7_label.text = Element.WxAdInfo.Award_7.ToString();
            Award_7_label.gameObject.SetActive(true);
            Award_7_label.transform.parent.gameObject.SetActive(true);

            Award_15_label.text = Element.WxAdInfo.Award_15.ToString();
            Award_15_label.gameObject.SetActive(true);
            Award_15_label.transform.parent.gameObject.SetActive(true);

            Received_1_Go.SetActive(false);
            Received_3_Go.SetActive(false);
            Received_7_Go.SetActive(false);
            Received_15_Go.SetActive(false);
        }
        else
        {
            // On the task tab each milestone is handled alike: status 2 shows its Received marker
            // and hides the label's parent, and any other status shows the award amount.
            if (Element.WxTaskInfo.AwardStatus_1 != 2)
            {
                Award_1_label.text = Element.WxTaskInfo.Award_1.ToString();
                Award_1_label.transform.parent.gameObject.SetActive(true);
                Received_1_Go.SetActive(false);
            }
            else 
            {
                Received_1_Go.SetActive(true);
                Award_1_label.transform.parent.gameObject.SetActive(false);
            }

            if (Element.WxTaskInfo.AwardStatus_3 != 2)
            {
                Award_3_label.text = Element.WxTaskInfo.Award_3.ToString();
                Award_3_label.transform.parent.gameObject.SetActive(true);
                Received_3_Go.SetActive(false);
            }
            else 
            {
                Received_3_Go.SetActive(true);
                Award_3_label.transform.parent.gameObject.SetActive(false);
            }

            if (Element.WxTaskInfo.AwardStatus_7 != 2)
            {
                Award_7_label.text = Element.WxTaskInfo.Award_7.ToString();
                Award_7_label.transform.parent.gameObject.SetActive(true);
                Received_7_Go.SetActive(false);
            }
            else 
            {
                Received_7_Go.SetActive(true);
                Award_7_label.transform.parent.gameObject.SetActive(false);
            }

            if (Element.WxTaskInfo.AwardStatus_15 != 2)
            {
                Award_15_label.text = Element.WxTaskInfo.Award_15.ToString();
                Award_15_label.transform.parent.gameObject.SetActive(true);
                Received_15_Go.SetActive(false);
            }
            else 
            {
                Received_15_Go.SetActive(true);
                Award_15_label.transform.parent.gameObject.SetActive(false);
            }
            TaskSceduleLabel.text = "已连续关注[00ff00]" + Element.WxTaskInfo.cur_scedule + @"[-]天";

            // The review flag takes priority over the award statuses for the three status objects.
            if (Element.WxTaskInfo.ifInReview)
            {
                GoGotAward.SetActive(false);
                ShenhezhongGo.SetActive(true);
                jinxingzhongGo.SetActive(false);
            }
            else
            {
                // Example: statuses 2, 1, 0, 0 for days 1, 3, 7 and 15 show Received_1_Go and,
                // because day 3 is 1, GoGotAward. If no status equals 1, jinxingzhongGo is shown
                // instead.
                if (Element.WxTaskInfo.AwardStatus_15 != 1 &&
                Element.WxTaskInfo.AwardStatus_1 != 1 &&
                Element.WxTaskInfo.AwardStatus_3 != 1 &&
                Element.WxTaskInfo.AwardStatus_7 != 1)
                {
                    //任务正在进行中
                    GoGotAward.SetActive(false);
                    ShenhezhongGo.SetActive(false);
                    jinxingzhongGo.SetActive(true);
                }
                else
                {
                    GoGotAward.SetActive(true);
                    ShenhezhongGo.SetActive(false);
                    jinxingzhongGo.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shares the checked ads. The Wx binding check runs before the tab check, so an unbound user
    /// sees the bind prompt on either tab. Confirming starts binding through UIMainMenu when an
    /// instance exists; cancelling does nothing.
    /// </summary>
    public void OnClickShare()
    {
        if (!GameKernel.Get<IDatacenter>().GetTheRoleData().IfBindWx)
        {
            ChoosePanel.ChooseOkHandle okhandle = () =>
            {
                if (UIMainMenu.HasInstance)
                {
                    UIMainMenu.Instance.StartBindWx();
                }
            };

            ChoosePanel.ChooseCancelHandle cancelhandle = () =>
            {
            };

            UISystem.Instance.showChoosePanel(okhandle, cancelhandle, "请先绑定微信，再继续完成任务获得钻石奖励");

            return;
        }

        // Sharing only applies to the ad tab.
        if (curPageType == 2)
        {
            return;
        }

        //分享逻辑
        JsonData sendData = new JsonData();
        sendData["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        // adid_list gets the id of each AdGrid entry whose CheckToggle is on; Add turns this
        // JsonData into an array.
        sendData["adid_list"] = new JsonData();

       for (int i = 0; i < AdGrid.transform.childCount; i++)
       {
           AdElement element = AdGrid.transform.GetChild(i).GetComponent<AdElement>();
           if (element.CheckToggle.value)
           {
               JsonData ele = element.WxAdInfo.id;          
               sendData["adid_list"].Add(ele);
           }
       }

        // On success, the returned url goes to the SDK share call and the panel closes itself.
        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_SHARE_WX, sendData, obj =>
        {
            if ((int)obj["errno"] == 0)
            {
                CsREQ_SHARE_WX jsonData = JsonMapper.ToObject<CsREQ_SHARE_WX>(obj["data"].ToJson());

                SdkManager.Instance.StartShareWx(jsonData.WX_url, "枪手大作战", "小手一抖，钻石到手");

                OnClose();
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }, false);
    }

    /// <summary>
    /// The page buttons do no bounds checks themselves; the refresh methods hide them at the first
    /// and last page.
    /// </summary>
    public void OnClickNextPage()
    {
        if (curPageType == 1)
        {
            RefreshAdInfo(1);
        }
        else 
        {
            RefreshTaskInfo(1);         
        }
    }

    public void OnClickLastPage()
    {
        if (curPageType == 1)
        {
            RefreshAdInfo(-1);
        }
        else 
        {
            RefreshTaskInfo(-1);
        }    
    }

    /// <summary>
    /// Destroys this panel through UISystem by the name AdPanel; a successful share also ends here.
    /// </summary>
    public void OnClose()
    {
        UISystem.Instance.DestroyTheUIByName("AdPanel");
    }

    /// <summary>
    /// Claims task awards for the selected entry and expects selectElement to hold a task entry, so
    /// it is ignored on the ad tab. Success reloads the current task page with change 0, which
    /// rebuilds the statuses and selection from the server.
    /// </summary>
    public void OnClickGotAward()
    {
        if (curPageType == 1)
        {
            return;
        } 

        JsonData sendData = new JsonData();
        sendData["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        sendData["ad_task_id"] = selectElement.WxTaskInfo.id;

        SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_AD_TASK_AWARD, sendData, obj =>
        {
            if ((int)obj["errno"] == 0)
            {
                RefreshTaskInfo(0);
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
            return;
        }, false);
    }

    public void OnOpenHelpGo()
    {
        HelpGo.SetActive(true);
    }

    public void OnCloseHelpGo()
    {
        HelpGo.SetActive(false);
    }

    /// <summary>
    /// Reloads the current page of the active tab without refetching page totals or bonus text.
    /// </summary>
    public void OnClickRefresh()
    {
        if (curPageType == 1)
        {
            RefreshAdInfo();
        }
        else
        {
            RefreshTaskInfo();
        }
    }

    /// <summary>
    /// Opens the carousel at slide 0. The current dot and picture are hidden first so only one pair
    /// stays visible, then the left arrow is hidden and the right arrow shown.
    /// </summary>
    public void OnClickXiaozhushou()
    {
        Goxiaozhushou.SetActive(true);
        DotGoArray[SelectIndex].SetActive(false);
        PicGoArray[SelectIndex].SetActive(false);
        SelectIndex = 0;
        LeftBtnGo.SetActive(false);
        RightBtnGo.SetActive(true);
        DotGoArray[SelectIndex].SetActive(true);
        PicGoArray[SelectIndex].SetActive(true);
    }

    public void OnCloseXiaozhushou()
    {
        Goxiaozhushou.SetActive(false);
    }

    /// <summary>
    /// Moves one slide right. Leaving index 0 shows the left arrow again, and leaving index 5 hides
    /// the right arrow. Example: at index 5 the check 5 + 1 &gt;= 6 is true, so after the step to 6
    /// only the left arrow remains.
    /// </summary>
    public void OnClickRight()
    {
        if (SelectIndex + 1 >= 6)
            RightBtnGo.SetActive(false);
        if (SelectIndex == 0)
            LeftBtnGo.SetActive(true);
        DotGoArray[SelectIndex].SetActive(false);
        PicGoArray[SelectIndex].SetActive(false);
        SelectIndex++;
        SuitTexiao();
        DotGoArray[SelectIndex].SetActive(true);
        PicGoArray[SelectIndex].SetActive(true);

    }

    /// <summary>
    /// Mirror of OnClickRight: leaving index 1 hides the left arrow, and leaving 6 shows the right
    /// arrow again.
    /// </summary>
    public void OnClickLeft()
    {
        if (SelectIndex - 1 <= 0)
            LeftBtnGo.SetActive(false);
        if (SelectIndex == 6)
            RightBtnGo.SetActive(true);
        DotGoArray[SelectIndex].SetActive(false);
        PicGoArray[SelectIndex].SetActive(false);
        SelectIndex--;
        SuitTexiao();
        DotGoArray[SelectIndex].SetActive(true);
        PicGoArray[SelectIndex].SetActive(true);
    }

    /// <summary>
    /// Shows texiao at a fixed local position for slides 1, 2, 3, 5 and 6, and hides it for any
    /// other index, such as 0 and 4.
    /// </summary>
    public void SuitTexiao()
    {
        switch (SelectIndex)
        {
            case 1:
                texiao.gameObject.SetActive(true);
                texiao.transform.localPosition = new Vector3(24, -504, 0);
                break;
            case 2:
                texiao.gameObject.SetActive(true);
                texiao.transform.localPosition = new Vector3(177, -523, 0);
                break;
            case 3:
                texiao.gameObject.SetActive(true);
                texiao.transform.localPosition = new Vector3(116, -350, 0);
                break;
            case 5:
                texiao.gameObject.SetActive(true);
                texiao.transform.localPosition = new Vector3(162, -524, 0);
                break;
            case 6:               
                 texiao.gameObject.SetActive(true);
                 texiao.transform.localPosition = new Vector3(32, -506, 0);
                break;

            default:
                texiao.gameObject.SetActive(false);
                break;
        }
    }
}
