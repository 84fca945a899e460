/*
 * Makes the camera on this GameObject draw into its own 512 by 512 RenderTexture, then puts that
 * texture on either a mesh renderer's material or an NGUI UITexture so the forging preview appears
 * in the UI. Init must run before the camera is expected to show anything.
 */
using EVBEZA;
using JALTEVIO.Framework;
using UnityEngine;

/// <summary>
/// 锻造专属相机
/// </summary>
public class ForgCamera : MonoBehaviour {

    private GameObject textureGo;


	private UITexture texture;
	/// <summary>
	/// 相机
	/// </summary>
	private Camera m_camera;
	public RenderTexture CameraTexture;
    
	/// <summary>
	/// 初始化相机
	/// </summary>
	public void Init(GameObject _textureGo){
		textureGo=_textureGo;
		m_camera = GetComponent<Camera>();
		ReleaseCameraTexture();
		int textureSize=512;
		// A depth value of 0 means no depth buffer is allocated; the instance ID in the name keeps
		// textures from several cameras apart, and DontSave keeps the texture out of saved scenes.
		CameraTexture = new RenderTexture(textureSize, textureSize, 0,RenderTextureFormat.ARGB32);
		CameraTexture.name = "CameraTexture" + GetInstanceID();
		CameraTexture.isPowerOfTwo = true;
		CameraTexture.hideFlags = HideFlags.DontSave;
		m_camera.targetTexture = CameraTexture;
		_textureGo.renderer.material.mainTexture = CameraTexture;

	}

	/// <summary>
	/// The same setup as the overload above, but the texture goes to an NGUI UITexture, which is
	/// kept in texture instead of textureGo.
	/// </summary>
	public void Init(UITexture _textureGo){
		texture=_textureGo;
		m_camera = GetComponent<Camera>();
		ReleaseCameraTexture();
		int textureSize=512;
		CameraTexture = new RenderTexture(textureSize, textureSize, 0,RenderTextureFormat.ARGB32);
		CameraTexture.name = "CameraTexture" + GetInstanceID();
		CameraTexture.isPowerOfTwo = true;
		CameraTexture.hideFlags = HideFlags.DontSave;
		m_camera.targetTexture = CameraTexture;
		_textureGo.mainTexture=CameraTexture;

	}

	private void ReleaseCameraTexture(){
		if (CameraTexture != null){
			if (m_camera != null && m_camera.targetTexture == CameraTexture) m_camera.targetTexture = null;
			CameraTexture.Release();
			Destroy(CameraTexture);
			CameraTexture = null;
		}
	}

	void OnDestroy(){
		ReleaseCameraTexture();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
