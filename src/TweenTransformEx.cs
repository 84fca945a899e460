/*
 * Holds two anchor objects next to a required TweenTransform and has no behavior of its own.
 */
using UnityEngine;

[RequireComponent (typeof (TweenTransform))]
public class TweenTransformEx : MonoBehaviour {
	public GameObject FromAnchor;
	public GameObject ToAnchor;
}
