/*
 * Shows one buff icon with a countdown and a fill bar, which Update reads each frame from the
 * attached BuffItemInfo, plus a description popup while pressed.
 */
using UnityEngine;

public class BuffElement : MonoBehaviour {

    /// <summary>
    /// Null until AttachBuff runs; Update draws nothing before then.
    /// </summary>
    BuffItemInfo m_buffInfo;
    Transform m_transform;

    public UISprite CdSprit;
    public UILabel nameLabel;
    public UISprite Icon;

    public UILabel BuffTitle;
    public UILabel BuffDesc;
    public GameObject BuffGo;

    // Use this for initialization
    void Start()
    {
        m_transform = GetComponent<Transform>();
    }

    void Update()
    {
        if (m_buffInfo != null)
        {
            // Example: remainTime 3.7 of totalTime 10 shows 3 and fills 0.37 of CdSprit.
            nameLabel.text = (int)m_buffInfo.remainTime + "";
            CdSprit.fillAmount = m_buffInfo.remainTime / m_buffInfo.totalTime;
        }
    }

    public void AttachBuff(BuffItemInfo buffitemInfo)
    {
        m_buffInfo = buffitemInfo;
        Icon.spriteName = StringUtility.UTF8BytesToString(ref buffitemInfo.buffCfgInfo.PicResourcePath);
    }

    /// <summary>
    /// Resets the attached buff's remaining time to the new info's total time; it expects
    /// AttachBuff to have run first.
    /// </summary>
    public void ReFillbuff(BuffItemInfo buffitemInfo)
    {
        m_buffInfo .remainTime = buffitemInfo .totalTime ;
        transform.localScale = Vector3.one;
    }

    public void UnAttach()
    {
        if (UIFight.HasInstance)
        {    
        }
    }

    public void OnPress()
    {
        BuffGo.SetActive(true);
        BuffTitle.text = m_buffInfo.name;
        BuffDesc.text =  StringUtility.UTF8BytesToString(ref m_buffInfo.buffCfgInfo.UpdateDesc);
    }

    public void OnRelease()
    {
        BuffGo.SetActive(false);
    }
}
