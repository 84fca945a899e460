/*
 * Lists a set of awards by adding one AwardItem prefab per entry to AwardGrid.
 */
using UnityEngine;
using System.Collections.Generic;
using EVBEZA;
using JALTEVIO.Framework;
using XX_cont;

public class AwardPanel : UIComponent<AwardPanel> {

    public UIGrid AwardGrid;

    public void SetAwardItem(List<AwardInfo> awardlist)
    { 
        // The prefab is taken from ResourceSystem's cache by its path.
        GameObject prefab = (ResourceSystem.Instance.GetCachedGo(@"Prefabs/UI/AwardItem")) as GameObject;

        for (int i = 0; i < awardlist.Count; i++ )
        {
            GameObject item = NGUITools.AddChild(AwardGrid.gameObject, prefab);
            AwardCfgInfo cfg = GameKernel.Get<IResBindata>().GetAwardCfgInfo(awardlist[i].m_awardType);
            // An award without a config entry skips Init; the rest are filled, and Reposition lays
            // out the grid once after the loop.
            if (cfg == null)
            {
                continue;
            }
            item.GetComponent<AwardItem>().Init(awardlist[i]);
        }

        AwardGrid.Reposition();
    }

    public void OnClose()
    {
        UISystem.Instance.DestroyTheUIByName("AwardPanel");
    }
}
