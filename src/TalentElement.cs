/*
 * Shows one talent icon and holds the data behind it. The two-argument Init stores the static
 * skill info and the player's talent state, sets the inner sprite from the picture path and the
 * outer frame from the category. When IfNeedLock is set, it also shows the lock overlay for
 * talents not yet unlocked.
 */
using UnityEngine;
using LitJson;
using JALTEVIO.Framework;
using XX_cont;

public class TalentElement : MonoBehaviour
{
    public UISprite SpriteOuter;
    public UISprite SpriteInner;
    public Animator m_animator;
    public Transform TranLock;
    public SkillInfo m_info;
    public TalentInfo cs_info;

    /// <summary>
    /// When false, Init leaves the lock overlay's scale untouched.
    /// </summary>
    public bool IfNeedLock = false;

    /// <summary>
    /// UI界面天赋选中的高亮显示
    /// </summary>
    public GameObject HighGo; 

    /// <summary>
    /// Replace marker, shown while TalentContainer treats this element as a swap target.
    /// </summary>
    public GameObject GoTihuan;

    public void Init(SkillInfo info,TalentInfo tInfo)
    {
        m_info = info;
        cs_info = tInfo;
        SpriteInner.spriteName = StringUtility.UTF8BytesToString(ref m_info.PicResourcePath);
        if (m_info.IfZhuanshu == 0)
        {
            SpriteOuter.spriteName = "tianfu-tongyong";
        }
        else if (m_info.IfZhuanshu == 1)
        {
            SpriteOuter.spriteName = "tianfu-teshu";
        }
        else if (m_info.IfZhuanshu == 2)
        {
            SpriteOuter.spriteName = "tianfu-zhuanshu";
        } 
        if (IfNeedLock == true)
        {
            if (tInfo.IfUnlock == true)
            {
                TranLock.localScale = Vector3.zero;
            }
            else
            {
                TranLock.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Refreshes only the talent state and reuses the stored m_info, so the two-argument Init must
    /// have run first.
    /// </summary>
    public void Init(TalentInfo tInfo)
    {
        cs_info = tInfo;
        SpriteInner.spriteName = StringUtility.UTF8BytesToString(ref m_info.PicResourcePath);
        if (m_info.IfZhuanshu == 0)
        {
            SpriteOuter.spriteName = "tianfu-tongyong";
        }
        else if (m_info.IfZhuanshu == 1)
        {
            SpriteOuter.spriteName = "tianfu-teshu";
        }
        else if (m_info.IfZhuanshu == 2)
        {
            SpriteOuter.spriteName = "tianfu-zhuanshu";
        }
        if (IfNeedLock == true)
        {
            if (tInfo.IfUnlock == true)
            {
                TranLock.localScale = Vector3.zero;
            }
            else
            {
                TranLock.localScale = Vector3.one;
            }
        }
    }

}
