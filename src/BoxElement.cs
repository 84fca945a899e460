/*
 * Shows one activity box whose image and rotation tween depend on boxStatus, and asks the task
 * system for its award when clicked.
 */
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;

public class BoxElement : MonoBehaviour {

    public UISprite IconSprit;
    public CsActiveBoxInfo m_info;

    public UILabel ActivePointLabel;
    public TweenRotation TA;

    public UITexture Icontexture;

    public void Refresh(CsActiveBoxInfo boxinfo)
    {
        // The tween is stopped and the rotation reset first, so an element refreshed away from
        // status 1 does not keep its tilt or motion.
        TA.enabled = false;
        transform.localRotation = Quaternion.Euler(Vector3.zero);

        m_info = boxinfo;

        // Status 0 and 1 load the same texture from the box's PicResource, status 1 also starts
        // the rotation tween, and status 2 loads the name with -2 appended. Any other status loads
        // nothing and keeps the old texture.
        if (boxinfo.boxStatus == 0)
        {
            ResourceSystem.Instance.LoadPicLocal(StringUtility.BuildString("Texture/ActiveBox/", StringUtility.UTF8BytesToString(ref GameKernel.Get<IResBindata>().GetActiveBoxInfo(boxinfo.boxId).PicResource)), Icontexture);
        }
        else if (boxinfo.boxStatus == 1)
        {
            ResourceSystem.Instance.LoadPicLocal(StringUtility.BuildString("Texture/ActiveBox/", StringUtility.UTF8BytesToString(ref GameKernel.Get<IResBindata>().GetActiveBoxInfo(boxinfo.boxId).PicResource)), Icontexture);

            TA.enabled = true;
        }
        else if (boxinfo.boxStatus == 2)
        {
            ResourceSystem.Instance.LoadPicLocal(StringUtility.BuildString("Texture/ActiveBox/", StringUtility.UTF8BytesToString(ref GameKernel.Get<IResBindata>().GetActiveBoxInfo(boxinfo.boxId).PicResource),"-2"), Icontexture);
        }

        ActivePointLabel.text = GameKernel.Get<IResBindata>().GetActiveBoxInfo(boxinfo.boxId).ActivePointNeed.ToString();
    }

    public void OnclickGetBoxElement()
    {
        // Only status 1 sends a claim through ITaskSys.
        if (m_info.boxStatus == 1)
        {
            GameKernel.Get<ITaskSys>().GetBoxAward(m_info.boxId);
        }
    }
}
