using UnityEngine;

/// <summary>
/// Placeholder component with no behaviour of its own.
/// </summary>
public class UIWaitingLogin : UIComponent<UIWaitingLogin>
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame


	void Update () {
	}
}
