/*
 * Rebuilds a grid of FriendElement rows from a list of friend records and hides itself on close.
 */
using System.Collections.Generic;
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;

public class FriendApproveContainer : MonoBehaviour {

    public UIGrid FriendGrid;
    
    public FriendElement FriendElement;


    public void RefreshUI(List<CsFriendBaseInfo> infoList)
    {
        // DestroyImmediate is needed so that childCount drops on each pass; a deferred Destroy
        // would leave the count unchanged and this loop would never end.
        while (FriendGrid.transform.childCount > 0)
        {
            DestroyImmediate(FriendGrid.transform.GetChild(0).gameObject);
        }

        for (int i = 0, max = infoList.Count; i < max; i++)
        {
            GameObject go = NGUITools.AddChild(FriendGrid.gameObject, FriendElement.gameObject);
            FriendElement eleTrim = go.GetComponent<FriendElement>();
            eleTrim.Refresh(infoList[i]);
        }
        // Reposition lays out the new rows; an empty list leaves the grid empty.
        FriendGrid.Reposition();
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

}
