using UnityEngine;

/// <summary>
/// Empty component with no trigger handling of its own.
/// </summary>
public class DefensTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
