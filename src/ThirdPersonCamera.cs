/*
 * Sets its rotation once from RotationOffset at Start, then on each LateUpdate eases its position
 * toward the transform given to SetCurtarget. It stays put while no target is set.
 */
using UnityEngine;


public class ThirdPersonCamera : MonoBehaviour
{
	private Transform Target;
    public Vector3 Offset;
    public Vector3 RotationOffset;
	private float shakeTime;
    
	private float frameTime;

	private float fps = 20;
    public static bool isshakeCamera = false;
    private float shakeDelta = 0.005f;

    public Camera cam;
	void Start()
	{
        transform.rotation = Quaternion.Euler(RotationOffset);
		shakeTime =1f;
		fps = 20.0f;
		frameTime= 0.03f; 
		shakeDelta = 0.005f;
        cam = GetComponent<Camera>();
	}

	void LateUpdate()
	{


		if(Target!=null)
		{
            // Moves a fixed share of the remaining gap each frame, about 8% at 60 fps (5/60). Lerp
            // clamps t at 1, so a frame longer than 0.2 s snaps straight onto the target.
            this.transform.position = Vector3.Lerp(this.transform.position, Target.position, Time.deltaTime * 5f);
		}


	}

    public void SetCurtarget(Transform go)
    {
        Target = go;
    }


	public void shakeCamera(){
	}

}
