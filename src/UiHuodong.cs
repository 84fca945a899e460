using UnityEngine;
using JALTEVIO.Framework;

/// <summary>
/// Activity screen holding the first-purchase window.
/// </summary>
public class UiHuodong : UIComponent<UiHuodong>
{
	public PopUpWindow shouchongWindow;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
