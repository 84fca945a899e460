/*
 * Turns the hero model around Y as the user drags, then applies a fixed X tilt of xbias degrees.
 */
using UnityEngine;

public class RotateForPlayer : MonoBehaviour {

	public GameObject updateGo;
	public float xbias;
	void OnDrag(Vector2 vos){
		if(updateGo == null)
		{
			updateGo = UIMainMenu.Instance.GetGoHero();
		}
			 Quaternion quaternionretain = Quaternion.Euler(new Vector3(xbias,0,0));
		     // The new yaw is the current yaw minus the horizontal drag delta, so a drag of 10
		     // turns the model back by 10 degrees.
		     updateGo.transform.localRotation=Quaternion.Euler (new Vector3 (0, updateGo.transform.localRotation.eulerAngles.y-vos.x, 0)); 
		     updateGo.transform.localRotation =quaternionretain * updateGo.transform.localRotation;
	}
}
