/*
 * Moves an object along a thrown arc in FixedUpdate after InitPaowuxian picks a random heading,
 * and stops it once it drops below a height of 0.1.
 */
using UnityEngine;

public class Paowuxian : MonoBehaviour {

    float Angle = 85f;
    Vector3 MoveSpeed;
    float dTime;
    Vector3 currentAngle;

    public Jingyanqiu m_jingyanqiu;
    public bool IsMove;

    float Power = 5f;
    public float Gravity = -40f;
    Vector3 GritySpeed = Vector3.zero;

	void Start () {
	
	}

    public void InitPaowuxian()
    {
        // Euler applies z before y, so Vector3.right is tilted up 85 degrees and then turned to a
        // random heading: about 5 * sin 85 ≈ 4.98 up and 5 * cos 85 ≈ 0.44 sideways.
        MoveSpeed = Quaternion.Euler(new Vector3(0f, Random.Range(0, 360), Angle)) * Vector3.right * Power;
        currentAngle = Vector3.zero;
        IsMove = true;
        dTime = 0f;
        GritySpeed = Vector3.zero;
        Angle = 85f;
    }

    void FixedUpdate()
    {
        if (IsMove)
        {
            dTime += Time.fixedDeltaTime;
            // Vertical speed is 4.98 - 40t, so the object peaks near t = 0.125 s and then falls.
            GritySpeed.y = Gravity * dTime;
            transform.position += (MoveSpeed + GritySpeed) * Time.fixedDeltaTime;
            if (transform.position.y < 0.1f)
            {
                transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                IsMove = false;
                m_jingyanqiu.shadow.localScale = Vector3.one;
            }
        }
    }

    public void Reset()
    {
        IsMove = false;
        dTime = 0f;
        GritySpeed = Vector3.zero;
    }
}
