/*
 * Hides its game object, children included, at start and reactivates the whole tree after
 * delayTime seconds via Invoke.
 */
using UnityEngine;

public class Delay : MonoBehaviour {

	public float delayTime = 1f;
	
	// Use this for initialization
	void Start () {
		gameObject.SetActiveRecursively(false);
		Invoke("DelayFunc",delayTime);
	}
	
	void DelayFunc () {
		gameObject.SetActiveRecursively(true);
	}
}
