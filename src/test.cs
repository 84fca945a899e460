/*
 * Logs startup timestamps; Unity runs Awake before Start, so Awake's line prints first.
 */
using UnityEngine;

public class test : MonoBehaviour {
	void Start () {
		Debug.LogError (Time.realtimeSinceStartup+"START");
	}
	void Awake(){
		Debug.LogError (Time.realtimeSinceStartup+"Awake");
	}

	void Update () {

	}
}
