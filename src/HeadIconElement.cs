/*
 * One head icon in ChangeHeadIconPanel's grid: shows the icon's sprite, greyed while it is not owned,
 * and keeps its config row and whether it is owned for the panel to read. A click passes this
 * element to ChangeHeadIconPanel.OnSelectHeadIcon.
 */
using UnityEngine;
using XX_cont;

public class HeadIconElement : MonoBehaviour
{
    public UISprite IconSprite;
    public GameObject LockGo;
    public GameObject HighLightGo;
    public GameObject EquipGo;

    [HideInInspector]
    public HeadIconConfig m_cfgInfo;
    [HideInInspector]
    public bool ifUnlock;

    public void Refresh(HeadIconConfig cfgInfo, bool owned)
    {
        m_cfgInfo = cfgInfo;
        ifUnlock = owned;
        IconSprite.spriteName = StringUtility.UTF8BytesToString(ref cfgInfo.PicResourese);
        LockGo.SetActive(!owned);
        HighLightGo.SetActive(false);
        EquipGo.SetActive(false);
    }
}
