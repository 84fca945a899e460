using UnityEngine;
using System.Collections;

public class AssetLoad : MonoBehaviour {
    static public readonly string PathURL =
#if UNITY_ANDROID
  "jar:file://" + Application.dataPath + "!/assets/";
#elif UNITY_IPHONE
  Application.dataPath +"/Raw/";
#elif UNITY_STANDALONE_WIN||UNITY_EDITOR
  "file://" + Application.dataPath + "/StreamingAssets/";
#else
 string.Empty;
#endif
    public Object go;
	// Use this for initialization
	void Start () 
	{
        string path = "file://D:/1.assetbundle";
        StartCoroutine(LoadALLGameObject(path));
	}
    IEnumerator LoadMainGameObject(string path)
    {
        WWW bundle = new WWW(path);
        yield return bundle;
        yield return Instantiate(bundle.assetBundle.mainAsset);
        bundle.assetBundle.Unload(false);

    }
    IEnumerator LoadALLGameObject(string path)
    {

        GameObject prefab = Resources.Load("Prefabs/Fight/grenade") as GameObject;
        GameObject g = Instantiate(prefab) as GameObject;
        Transform t = g.transform.FindChild("Mesh/______");
        MeshFilter mf = t.GetComponent<MeshFilter>();
        Mesh mesh = mf.sharedMesh;
        yield return new WaitForSeconds(1.5f);
        Bomb b = prefab.GetComponent<Bomb>();
	
        Resources.UnloadAsset(mesh);
        GameObject g2 = Instantiate(prefab) as GameObject;
        Resources.UnloadAsset(mesh);
    }
}
