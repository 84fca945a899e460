/*
 * Holds three GameObject references and has no behaviour of its own.
 */
using UnityEngine;

public class ZhuanpanElement : MonoBehaviour {
	public GameObject GoZhuanIng;
	public GameObject EndGo;
	public GameObject HighGo;
}
