/*
 * Shows the result of a single or ten-draw lottery. SetAwardItem clears the grid, builds one
 * AwardItem per award that has a config entry, and hides the grid. ShowMovie then shows the intro
 * object for the draw type, waits 1.5 s and calls OnShowAward, which reveals the grid and the
 * button set for that type. OnAgain repeats only ten-draws, through IActSys.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SocketIO;
using EVBEZA;
using JALTEVIO.Framework;

public class shilianchouAwardPanel : UIComponent<shilianchouAwardPanel>
{
    public UIGrid AwardGrid;

    public GameObject ShilianchouBtns;
    public GameObject yichouBtns;
    public GameObject jinbiOne;
    public GameObject jinbiTen;
    public GameObject zuanshiOne;
    public GameObject zuanshiTen;
    shilianchouType mType;
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
    public void SetAwardItem(List<AwardInfo> awardlist,shilianchouType type)
    {
        jinbiOne.SetActive(false);
        jinbiTen.SetActive(false);
        zuanshiOne.SetActive(false);
        zuanshiTen.SetActive(false);
        // DestroyImmediate is needed because Destroy is deferred to the end of the frame, so
        // childCount would never drop and this loop would not end.
        while (AwardGrid.transform.childCount>0)
        {
            UnityEngine.Object.DestroyImmediate(AwardGrid.GetChild(0).gameObject);
        }
        mType = type;
        GameObject go = ResourceSystem.Instance.GetCachedGo("Prefabs/UI/AwardItem") as GameObject;
        for (int i = 0; i < awardlist.Count; i++)
        {
            GameObject item = NGUITools.AddChild(AwardGrid.gameObject, go);
            XX_cont.AwardCfgInfo info = GameKernel.Get<IResBindata>().GetAwardCfgInfo(awardlist[i].m_awardType);
            // Awards whose type has no config entry are skipped before Init; the copy added above
            // stays in the grid.
            if (info == null) continue;

            item.GetComponent<AwardItem>().Init(awardlist[i],false);
        
         
        }
        AwardGrid.Reposition();
        // The grid is kept hidden until ShowMovie finishes its 1.5 s intro.
        AwardGrid.gameObject.SetActive(false);

        StartCoroutine(ShowMovie());
    }
    IEnumerator ShowMovie()
    {
        switch (mType)
        {
            case shilianchouType.shilianchouType_Coin_1:
                jinbiOne.SetActive(true);
                break;
            case shilianchouType.shilianchouType_Coin_10:
                jinbiTen.SetActive(true);
                break;
            case shilianchouType.shilianchouType_Diamond_1:
                zuanshiOne.SetActive(true);
                break;
            case shilianchouType.shilianchouType_Diamond_10:
                zuanshiTen.SetActive(true);
                break;
            default:
                break;
        }
        yield return new WaitForSeconds(1.5f);
        OnShowAward();
    }
    public void OnShowAward()
    {
        AwardGrid.gameObject.SetActive(true);
        // Single draws show yichouBtns and ten-draws show ShilianchouBtns; any other type leaves
        // both as they are.
        switch ((shilianchouType)mType)
        {
            case shilianchouType.shilianchouType_Coin_1:
            case shilianchouType.shilianchouType_Diamond_1:
                yichouBtns.gameObject.SetActive(true);
                ShilianchouBtns.gameObject.SetActive(false);
                break;
            case shilianchouType.shilianchouType_Coin_10:
            case shilianchouType.shilianchouType_Diamond_10:
                yichouBtns.gameObject.SetActive(false);
                ShilianchouBtns.gameObject.SetActive(true);
                break;
        }
    }
    public void OnClose()
    {
        UISystem.Instance.DestroyTheUIByName("shilianchouAwardPanel");

    }
    public void OnAgain()
    {
        yichouBtns.gameObject.SetActive(false);
        ShilianchouBtns.gameObject.SetActive(false);
        // Only the two ten-draw types send a new request; for single draws, both button sets are
        // just hidden.
        if(mType == shilianchouType.shilianchouType_Coin_10)
        {
            JALTEVIO.Framework.GameKernel.Get<IActSys>().ReqDoShilianchou(LotteryType.LotteryType_COIN_TEN, mType);
        }
        else if (mType == shilianchouType.shilianchouType_Diamond_10)
        {
            JALTEVIO.Framework.GameKernel.Get<IActSys>().ReqDoShilianchou(LotteryType.LotteryType_DIAMOND_TEN, mType);
        }
    }
}
