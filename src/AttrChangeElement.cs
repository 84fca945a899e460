/*
 * Shows one attribute as a name and value row and sends it to UIZuobi when clicked.
 */
using UnityEngine;

public class AttrChangeElement : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel ValueLabel;

    public AttrInfo m_info;

	// Use this for initialization
	void Start () {
	
	}

    public void RefreshUI(AttrInfo m_info)
    {
        this.m_info = m_info;

        // The numeric name is cast to ROLE_ATTR_TYPE so the label shows the enum member's name.
        nameLabel.text = ((ROLE_ATTR_TYPE)m_info.name).ToString();
        ValueLabel.text = m_info.AttrValue;
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Sends a new AttrInfo with the stored name and the label's current text; nothing happens if
    /// no UIZuobi instance exists.
    /// </summary>
    public void OnClickChangeAttr()
    {
        AttrInfo info = new AttrInfo();
        info.name = m_info.name;
        info.AttrValue = ValueLabel.text;

        if (UIComponent<UIZuobi>.HasInstance)
        {
            UIComponent<UIZuobi>.Instance.OnChangeAttr(info);
        }
    }
}
