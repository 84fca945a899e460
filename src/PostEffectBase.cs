/*
 * Base for camera image effects: it builds one Material from the assigned shader the first time
 * _Material is read, then reuses that material.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class PostEffectBase : MonoBehaviour {

    public Shader shader;
    private Material _material;

    public Material _Material
    {

        get
        {
            // If the shader is missing or unsupported, GenerateMaterial returns null, _material
            // stays null and the next access tries again.
            if(_material==null)
            {
                _material= GenerateMaterial(shader);
            }
            return _material;
        }
    }


    protected Material GenerateMaterial(Shader shader)
    {
        if(shader==null)
        {
            return null;
        }

        if(!shader.isSupported)
        {
            return null;
        }

        Material m = new Material(shader);
        // Keeps the runtime material from being saved into the scene while in the editor.
        m.hideFlags = HideFlags.DontSaveInEditor;
        if(m)
        {
            return m;
        }
        return null;

   }
}
