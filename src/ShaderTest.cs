/*
 * Turns on the main camera's depth texture, then pushes four inspector values into FogParam on
 * this object's first material every frame.
 */
using UnityEngine;

public class ShaderTest : MonoBehaviour
{

    public Material mat;
    public float x;
    public float y;
    public float z;
    public float w;
  void Start()
  {
        Camera.main.depthTextureMode = DepthTextureMode.Depth;
        mat = GetComponent<MeshRenderer>().materials[0];
       
    }

    // Update is called once per frame
    void Update()
    {
        mat.SetVector("FogParam", new Vector4(x, y, z, w));
    }
}
