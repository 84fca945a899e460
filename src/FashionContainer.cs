/*
 * Drives a cosmetic-item panel: it fills a grid with one element per configured item of a chosen
 * type, previews the selected item on the tagged player model, shows a detail panel, and sends
 * buy, equip and unequip requests over the socket. State is shared through selectGo (the
 * highlighted element), infoElement (the element in the detail panel), toggleValue and
 * heroTransform. The fashion system's cached map records which item id is shown on the body per
 * type, while its cur map is read for the equipped id. RefreshUI must build the grid before
 * selection works, and OnClickInfo must set infoElement before any buy, equip or unequip call. All
 * state changes happen only in the server callbacks, and only when errno is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using EVBEZA;
using JALTEVIO.Framework;
using XX_cont;

public class FashionContainer :MonoBehaviour
{
    /// <summary>
    /// The grid is emptied and refilled on every RefreshUI. Its children are named after config
    /// IDs, so OnClickEquip can look an element up by id with FindChild.
    /// </summary>
    public UIGrid fashionGrid;          //存放时装item的grid

    public GameObject FashionElement;

    /// <summary>
    /// Reassigned from the object tagged "Player" in OnSelectYulan and OnClickUnEquip. OnClickEquip
    /// uses whatever value was stored last.
    /// </summary>
    public Transform heroTransform;

    public GameObject FashionInfoContainer;

    bool openFlag;

    public GameObject toggleGrid;

    /// <summary>
    /// Parsed from the active toggle's object name. Tabs 2 and 4 make OnSelectYulan reset the
    /// visible body parts.
    /// </summary>
    int toggleValue = 1;

    /// <summary>
    /// The currently highlighted element. Its highGo is switched off when another element is
    /// selected.
    /// </summary>
    public FashionElement selectGo = null;

    public GameObject infoBuyGo;

    public GameObject EquipGo;

    public GameObject UnQeuipGo;
    public UILabel infoNameLabel;

    public UILabel infoDescLabel;

    /// <summary>
    /// The element shown in the detail panel. The buy, equip and unequip callbacks all act on it
    /// rather than on their request parameters.
    /// </summary>
    public FashionElement infoElement;

    public UILabel infotimeLabel;

    public UISprite iconSprite;

    /// <summary>
    /// Shown instead of PanelCommon when the item's LastTime is -1.
    /// </summary>
    public FashionInfoPanel panelYongjiu;

    public FashionInfoPanel PanelCommon;

    public UILabel TypeLabel;

    public GameObject HelpGo;

    /// <summary>
    /// On the first call it only activates toggleGrid. On later calls, with the grid already
    /// active, it refills the cached map and previews selectGo again so the model matches the
    /// restored map.
    /// </summary>
    public void SetOpen()
    {
        if (toggleGrid.activeSelf)
        {
            GameKernel.Get<IFashionSys>().ReFillChachedMap();
          
            if (selectGo != null)
            {
                OnSelectYulan(selectGo);
            } 
        }
        else
        {
            toggleGrid.SetActive(true);
        }
    }

    /// <summary>
    /// Acts only when the toggle turns on, so an event for a toggle turning off changes nothing.
    /// Both object names must parse as integers.
    /// </summary>
    public void RefreshUI( GameObject goSelect, UIToggle toggle)
    {
        if(toggle.value)
        {
            toggleValue = int.Parse(toggle.gameObject.name);
            selectGo = null;
            int type = int.Parse(goSelect.gameObject.name);
            List<FashionConfig> ConfigList = GameKernel.Get<IResBindata>().GetFashionConfigByType(type);
            // 0 stands for no cached item of this type, and it triggers the auto-select of the
            // first child below.
            int id = 0;
            if (GameKernel.Get<IFashionSys>().GetCachedMap().ContainsKey(type))
            {
                id = GameKernel.Get<IFashionSys>().GetCachedMap()[type];
            }
            // DestroyImmediate removes the child at once, so childCount shrinks on each pass. A
            // deferred Destroy would leave the count unchanged and the loop would never end.
            while (fashionGrid.transform.childCount > 0)    //清除之前的
            {
                DestroyImmediate(fashionGrid.GetChild(0).gameObject);
            }
            for (int i = 0; i < ConfigList.Count; i++)
            {
                // Configs with no client fashion info get no element, so the grid can hold fewer
                // children than ConfigList.
                CSFashionInfo csInfo=GameKernel.Get<IFashionSys>().GetCsFashionInfo(ConfigList[i].ID);
                if(csInfo==null)
                {
                    continue;
                }

                GameObject tempGo = NGUITools.AddChild(fashionGrid.gameObject, FashionElement);
                tempGo.GetComponent<FashionElement>().RefreshUI(csInfo, ConfigList[i]);

                tempGo.name = ConfigList[i].ID.ToString();

                // Only types 1 and 5 auto-preview the cached item. Other types just list their
                // elements.
                if (id == ConfigList[i].ID)
                {
                    if (type == 1 || type == 5)
                    {
                        OnSelectYulan(tempGo.GetComponent<FashionElement>());
                    }
                }
            }
            fashionGrid.Reposition();

            // For types 1 and 5 with nothing cached, the first grid child is previewed. If the
            // cached id is not in the list, nothing is selected.
            if (type == 1 || type == 5)
            {
                if (id == 0)
                {
                    if (fashionGrid.transform.childCount > 0)
                    {
                        OnSelectYulan(fashionGrid.GetChild(0).GetComponent<FashionElement>());
                    }

                }

            }
         

        }
    }

    /// <summary>
    /// Previews an element: it moves the highlight, then either opens the detail panel (types 2 and
    /// 4) or swaps the model part for the element's type and records it in the cached map.
    /// </summary>
    public void OnSelectYulan(FashionElement element)
    {
        heroTransform = GameObject.FindGameObjectWithTag("Player").transform;
        PlayerCtrl ctrl = heroTransform.GetComponent<PlayerCtrl>();

        // Runs before the null check, so on tabs 2 and 4 the pet is hidden and the body and wings
        // are shown even when element is null.
        if (toggleValue == 2 || toggleValue == 4)
        {
            ctrl.SetPartActive(false,FashionType.FASHION_CHONGWU );    //宠物
            ctrl.SetPartActive(true,FashionType.FASHION_BODY );
            ctrl.SetPartActive(true,FashionType.FASHION_CHIBANG );     // 显示所有

        }
        if (element == null)
        {
            return;
        }

        if (selectGo != null)
        {
            selectGo.highGo.SetActive(false);
        }
        selectGo = element;
        selectGo.highGo.SetActive(true); //显示红灯

        // Types 2 and 4 have no model preview, so the detail panel opens instead.
        if (element.configInfo.Type == 2 || element.configInfo.Type ==4)
        {
            OnClickInfo(element);
        }else
        {
            
            // Type 1 shows the body and wings and hides the pet. Type 5 does the reverse.
            if(element.configInfo.Type == 1)
            {
                ctrl.SetPartActive(false,FashionType.FASHION_CHONGWU );    //宠物
                ctrl.SetPartActive(true,FashionType.FASHION_BODY );
                ctrl.SetPartActive(true,FashionType.FASHION_CHIBANG );     // 显示所有

            }else if(element.configInfo.Type == 5)
            {
                ctrl.SetPartActive(false,FashionType.FASHION_CHIBANG );    //翅膀
                ctrl.SetPartActive(false,FashionType.FASHION_BODY );       //身体
                ctrl.SetPartActive(true,FashionType.FASHION_CHONGWU );     //显示宠物
            }

            // Keeps one previewed item per type. For example, with cached {1:3}, selecting type-1
            // id 7 deletes model 3, sets the map to {1:7}, then adds 7.
            if (GameKernel.Get<IFashionSys>().GetCachedMap().ContainsKey(element.configInfo.Type))
            {
                GameKernel.Get<IFashionSys>().DeleteFashionOnBody(heroTransform, GameKernel.Get<IFashionSys>().GetCachedMap()[element.configInfo.Type]); 
                GameKernel.Get<IFashionSys>().GetCachedMap()[element.configInfo.Type] = element.configInfo.ID;
            }else
            {
                GameKernel.Get<IFashionSys>().GetCachedMap().Add(element.configInfo.Type, element.configInfo.ID);
               
            }

            GameObject go = GameKernel.Get<IFashionSys>().AddOneFashionToBody(heroTransform, element.configInfo, false);
        }
        

    }

    /// <summary>
    /// Fills the detail panel from the element. The icon sprite name is "f-" plus the fashion id,
    /// e.g. id 12 gives "f-12". Permanent items (LastTime -1) use panelYongjiu and the rest use
    /// PanelCommon.
    /// </summary>
    public void OnClickInfo(FashionElement element)
    {
        FashionInfoContainer.SetActive(true);
        infoNameLabel.text = StringUtility.UTF8BytesToString(ref element.configInfo.Name);
        infoElement = element;
        iconSprite.spriteName ="f-"+element.csInfo.fashionId.ToString();
        if (element.csInfo.LastTime == -1)
        {
            panelYongjiu.gameObject.SetActive(true);
            PanelCommon.gameObject.SetActive(false);
            panelYongjiu.Inityongjiu(element);
        }
        else
        {
            panelYongjiu.gameObject.SetActive(false);
            PanelCommon.gameObject.SetActive(true);
            PanelCommon.InitFeiyongjiu(element);
        }

        // A type with no case, such as 3, leaves the type label empty.
        string str = string.Empty ;
        switch (element.configInfo.Type)
        {
            case 1:
                str = "时装类型：翅膀";
                break;
            case 2:
                str = "时装类型：脚印";
                break;
            case 4:
                str = "时装类型：道具";
                break;
            case 5:
                str = "时装类型：宠物";
                break;
        }
        TypeLabel.text =str ;
    }

    public void OnCloseInfo()
    {
        FashionInfoContainer.SetActive(false);
        panelYongjiu.gameObject.SetActive(false);
        PanelCommon.gameObject.SetActive(false);

    }

    /// <summary>
    /// The buy_type codes 1, 2 and 3 are turned into 7 days, 30 days and permanent in the
    /// ReqBuyFashion callback.
    /// </summary>
    public void OnClickBuy7()
    {
        ReqBuyFashion(infoElement.csInfo.fashionId, 1);
    }


    public void OnClickBuy30()
    {
        ReqBuyFashion(infoElement.csInfo.fashionId, 2);
    }

    public void OnClickBuyforever()
    {
        ReqBuyFashion(infoElement.csInfo.fashionId, 3);
    }


    /// <summary>
    /// Sends the id to equip plus the equipped id of the same type to unequip. It sends 0 when the
    /// cur map has no entry for that type, or when the type is 4.
    /// </summary>
    public void OnClickEquip()
    {
        
        JsonData table = new JsonData();
        table["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        table["fashion_id_Equip"] = infoElement.csInfo.fashionId;
        if (GameKernel.Get<IFashionSys>().GetCurMap().ContainsKey(infoElement.configInfo.Type) && infoElement.configInfo.Type != 4)
        {
            table["fashion_id_UnEquip"] = GameKernel.Get<IFashionSys>().GetCurMap()[infoElement.configInfo.Type];
        }else
        {
            table["fashion_id_UnEquip"] = 0;
        }
        Debug.LogError("穿上" + table["fashion_id_Equip"] + "脱下" + table["fashion_id_UnEquip"]);
        SocketIO.SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_EQUIPE_FASHION, table, obj =>
        {
            if ((int)obj["errno"] == 0)
            {
                if (infoElement.configInfo.Type != 4)
                {
                    if (GameKernel.Get<IFashionSys>().GetCurMap().ContainsKey(infoElement.configInfo.Type))
                    {
                      

                        // The previously equipped item is found in the grid by its id-based name.
                        // Its status becomes 3, its model is removed, and the system is told of
                        // the change. This needs that item to be a child of the current grid.
                        FashionElement ele = fashionGrid.transform.FindChild(GameKernel.Get<IFashionSys>().GetCurMap()[infoElement.configInfo.Type].ToString()).GetComponent<FashionElement>();

                        ele.csInfo.fashionStatus = 3;

                        ele.Refresh();
                        GameKernel.Get<IFashionSys>().DeleteFashionOnBody(heroTransform, GameKernel.Get<IFashionSys>().GetCachedMap()[ele.configInfo.Type]);
                        GameKernel.Get<IFashionSys>().ChangeSelfFashion(ele.csInfo);
                    }
                    else if (GameKernel.Get<IFashionSys>().GetCachedMap().ContainsKey(infoElement.configInfo.Type))
                    {
                        GameKernel.Get<IFashionSys>().DeleteFashionOnBody(heroTransform, GameKernel.Get<IFashionSys>().GetCachedMap()[infoElement.configInfo.Type]);
                    }
                    // The base map and cached map both take the new id before its model is added,
                    // so a later preview of this type deletes it first.
                    GameKernel.Get<IFashionSys>().SetBaseMap(infoElement.configInfo.Type, infoElement.csInfo.fashionId);
                    GameKernel.Get<IFashionSys>().GetCachedMap()[infoElement.configInfo.Type] = infoElement.csInfo.fashionId;
                    GameKernel.Get<IFashionSys>().AddOneFashionToBody(heroTransform, infoElement.configInfo, false);
                }else
                {
                    // Type-4 items change no model. Ids 8 and 9 switch system flags, and other
                    // type-4 ids only get the status update below.
                    if(infoElement.configInfo.ID ==8 )
                    {
                        GameKernel.Get<IFashionSys>().SetfishHuojianFlag(true);
                    
                    }else if(infoElement.configInfo.ID ==9)
                    {
                        GameKernel.Get<IFashionSys>().SeticeBombFlag(true);
                    }
                }
                // After equipping, the code sets status 2. Unequipping and buying an item in
                // status 1 set status 3.
                infoElement.csInfo.fashionStatus = 2;
                infoElement.Refresh();

                GameKernel.Get<IFashionSys>().ChangeSelfFashion(infoElement.csInfo);
                // Redraws the detail panel so it shows the new status.
                OnClickInfo(infoElement);
            }else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        },false);
    }

    /// <summary>
    /// Mirrors OnClickEquip: on success it removes the model id held in the cur map for this type
    /// and drops the base-map entry. For type 4 it clears the flag for id 8 or 9 instead.
    /// </summary>
    public void OnClickUnEquip()
    {
        JsonData table = new JsonData();
        table["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        table["fashion_id_UnEquip"] = infoElement.csInfo.fashionId;

        SocketIO.SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_UNEQUIPE_FASHION, table, obj =>
        {
            if ((int)obj["errno"] == 0)
            {

                if (infoElement.configInfo.Type != 4)
                {
                    heroTransform = GameObject.FindGameObjectWithTag("Player").transform;
                    GameKernel.Get<IFashionSys>().DeleteFashionOnBody(heroTransform, GameKernel.Get<IFashionSys>().GetCurMap()[infoElement.configInfo.Type]);
                    GameKernel.Get<IFashionSys>().RemoveBaseMap(infoElement.configInfo.Type);
                }else
                {
                    if (infoElement.configInfo.ID == 8)
                    {
                        GameKernel.Get<IFashionSys>().SetfishHuojianFlag(false);
                     
                    }
                    else if (infoElement.configInfo.ID == 9)
                    {
                        GameKernel.Get<IFashionSys>().SeticeBombFlag(false);
                    }

                }
               
                
                infoElement.csInfo.fashionStatus = 3;
                infoElement.Refresh();
                GameKernel.Get<IFashionSys>().ChangeSelfFashion(infoElement.csInfo);

                OnClickInfo(infoElement);
            }else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        },false);
    }

    /// <summary>
    /// LastTime is extended in seconds. Buying 7 days from 1000 gives 1000 + 604800 = 605800, 30
    /// days adds 2592000, and permanent sets -1. An item in status 1 moves to status 3 when bought.
    /// </summary>
    public void ReqBuyFashion(int fashionId, int buy_type)
    {
        JsonData table = new JsonData();
        table["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
        table["fashion_id"] = fashionId;
        table["buy_type"] = buy_type;

        SocketIO.SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_BUY_FASHION, table, obj =>
        {
            if ((int)obj["errno"] == 0)
            {
                if(infoElement.csInfo.fashionStatus == 1)
                {
                    infoElement.csInfo.fashionStatus = 3;
                }
               
                if (buy_type == 3)
                {
                    infoElement.csInfo.LastTime = -1;
                }else if (buy_type == 2)
                {
                    infoElement.csInfo.LastTime += (30 * 86400);
                }else if(buy_type == 1)
                {
                    infoElement.csInfo.LastTime += (7 * 86400);
                }
                // The panel is redrawn before the grid element refreshes and the system receives
                // the updated info.
                OnClickInfo(infoElement);
                infoElement.Refresh();
                GameKernel.Get<IFashionSys>().ChangeSelfFashion(infoElement.csInfo);
            }else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }

        },false);
    }
    public void OnOpenHelpGo()
    {
        HelpGo.SetActive(true);
    }
    public void OnCloseHelpGo()
    {
        HelpGo.SetActive(false);
    }


}
