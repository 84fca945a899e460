/*
 * Shows a modal yes/no prompt. InitChoosepanel sets the texts and stores two optional callbacks.
 * Either button runs its callback, if one was set, and then destroys the panel by the fixed name
 * "ChoosePanel". If iconPos is non-zero, an icon sprite with a number is placed inside the
 * message.
 */
using UnityEngine;

public class ChoosePanel : UIComponent<ChoosePanel>
{
    private ChooseOkHandle mOkCallback;
    private ChooseCancelHandle mCancelCallback;

    public delegate void ChooseOkHandle();

    public delegate void ChooseCancelHandle();

    public UILabel OkBtnLabel;
    public UILabel CancelBtnLabel;
    public UILabel ContentLabel;
    public UILabel TitleLabel;


    public GameObject ContentIcon;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitChoosepanel(ChooseOkHandle okCallBack,
        ChooseCancelHandle cancelcallback,
        string content,
        Vector3 iconPos,
        string strContent2,
        string strOk = "确定",
        string strCancel = "取消",
        string TitleLabelStr="提示",
        string iconNum = "",
        string iconName = "jinbi",
        string OkbtnSpritName = "anniu"
        )
    {

        TitleLabel.text = TitleLabelStr;
        // The OK button's background is the UISprite on the label's parent, so the label must sit
        // under that sprite.
        OkBtnLabel.GetComponentInParent<UISprite>().spriteName = OkbtnSpritName;


        mOkCallback = okCallBack;
        mCancelCallback = cancelcallback;

        OkBtnLabel.text = strOk;
        CancelBtnLabel.text = strCancel;

        // Vector3.zero means no icon. Any other position shows the icon there and appends
        // strContent2 after a run of spaces, which leaves room for the icon between the two texts.
        if (iconPos == Vector3.zero)
        {
            ContentLabel.text = content;
            ContentIcon.SetActive(false);
        }
        else
        {
            ContentLabel.text = content + "                " + strContent2;
            ContentIcon.SetActive(true);
            ContentIcon.transform.localPosition = iconPos;
            ContentIcon.GetComponent<UISprite>().spriteName = iconName;
            ContentIcon.GetComponentInChildren<UILabel>().text = iconNum;
        }
    }

    public void OnClickOk()
    {
        // A null callback is allowed and just closes the panel.
        if (mOkCallback != null)
        {
            mOkCallback.Invoke();
        }

        // The callback runs before the panel is destroyed, so it can still read the panel's state.
        UISystem.Instance.DestroyTheUIByName("ChoosePanel");
    }

    public void OnClickCancel()
    {
        if (mCancelCallback != null)
        {
            mCancelCallback.Invoke();
        }

        UISystem.Instance.DestroyTheUIByName("ChoosePanel");
    }
}
