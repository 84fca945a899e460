/*
 * Turns the object every frame to face the camera tagged MainCamera, keeping chosen axes fixed. If
 * no such camera exists yet, the lookup is retried each frame until one is found.
 */
using UnityEngine;

public class FacingCameraScript : MonoBehaviour
{
	public bool FreezeX;
	public bool FreezeY;
	public bool FreezeZ;
	
	private GameObject m_MainCamera;


	// Use this for initialization
	void Start() {
		m_MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	// Update is called once per frame
	void Update() {
		if (m_MainCamera) {

            Vector3 selfTran = transform.position;

            Vector3 mainTran = m_MainCamera.transform.position;

			// A frozen axis uses the object's own coordinate in the look target; for example, self
			// at (0,0,0) and camera at (3,5,4) with FreezeY give target (3,0,4), a turn about Y
			// only that keeps the object upright.
			float x = FreezeX ? selfTran.x:mainTran.x;
			float y = FreezeY ? selfTran.y:mainTran.y;
			float z = FreezeZ ? selfTran.z:mainTran.z;

            transform.LookAt(new Vector3(x,y,z),Vector3.up);

        }
		else {
			m_MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		}
	}
	
}
