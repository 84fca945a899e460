/*
 * Scrolls the first material's texture offset each frame by x1speed and y1speed, building up the
 * offset in v1 from zero.
 */
using UnityEngine;

public class test_uv : MonoBehaviour
{
	
    public float x1speed;
    public float y1speed;
    private Vector2 v1;
	// Use this for initialization
	void Start ()
    {
           
        v1 = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () 
    {

        v1.x += Time.deltaTime * x1speed;
        v1.y += Time.deltaTime * y1speed;
        GetComponent<Renderer>().materials[0].mainTextureOffset = v1;
	}
}
