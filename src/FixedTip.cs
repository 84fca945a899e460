/*
 * A closable popup that shows the text set by InitTips and removes itself by name through
 * UISystem.
 */
using LitJson;
using JALTEVIO.Framework;
using EVBEZA;

public class FixedTip : UIComponent<FixedTip> {
    public UILabel ContentLabel;

	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    public void InitTips(string strLabel)
    {
        ContentLabel.text = strLabel;
    }

    public void OnCloseFixedTip()
    {
        UISystem.Instance.DestroyTheUIByName("FixedTip");
    }

}
