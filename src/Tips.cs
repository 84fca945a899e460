/*
 * Queues tip popups and reveals them one at a time. InitTips clones the GoTip template under the
 * same parent, sets its Label text, keeps it inactive and enqueues it, and Update activates the
 * next queued tip every CdTime seconds. num counts tips created but not yet destroyed; when
 * DestroyTip brings it to zero, the whole Tips UI is destroyed through UISystem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

public class Tips : UIComponent<Tips> {

    public GameObject GoTip;
    TweenAlpha ta;
    /// <summary>
    /// Increased by InitTips and decreased by DestroyTip.
    /// </summary>
    int num = 0;
    float curShowTime = 0;
    Queue<GameObject> TipQueue = new Queue<GameObject>();
    float CdTime = .3f;
    void Start()
    {
        curShowTime = 0;

    }

    void Update()
    {
        // curShowTime is refilled to CdTime each time it runs out, so queued tips are shown one per
        // interval.
        curShowTime -= Time.deltaTime;
        if (curShowTime < 0)
        {
            ShowTips();
            curShowTime = CdTime;
        
        }
     }

    public void InitTips(string strLabel)
    {
        GameObject go = (Instantiate(GoTip) as GameObject);
        go.SetActive(false);
        go.transform.SetParent(GoTip.transform.parent);
        // SetParent keeps the world position by default, so the template's local pose is copied
        // afterwards to place the clone where the template sits.
        go.transform.localPosition = GoTip.transform.localPosition;
        go.transform.localRotation = GoTip.transform.localRotation;
        UILabel label= go.transform.FindChild("Label").GetComponent<UILabel>();
        label.text = strLabel;
        TipQueue.Enqueue(go);
        num++;
        
    }
    public void ShowTips()
    {
        // With an empty queue nothing happens, and Update still refills the interval.
        if (TipQueue.Count > 0)
        {
            GameObject go = TipQueue.Dequeue();
            go.SetActive(true);
        }
    }
    public void DestroyTip(GameObject go)
    {
        num --;
        GameObject.Destroy(go);
        // Uses <= so an extra DestroyTip call that pushes num below zero still destroys the UI.
        if (num <= 0)
        {
            UISystem.Instance.DestroyTheUIByName("Tips");
        }
    }
    public void ResetTeen()
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
        if (ta != null)
        {
            ta.ResetToBeginning();
            ta.PlayForward();
        }
    }
}
