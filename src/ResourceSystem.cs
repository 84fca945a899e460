/*
 * Loads Unity assets and textures and caches some of them by key in one dictionary. Prefabs
 * fetched through GetCachedGo stay cached until Clear, and CreateTheTip instantiates damage and
 * heal popups from them; downloaded textures for the player's own avatar share the same
 * dictionary, keyed by URL. The component lives on a lazily created object that survives scene
 * loads and also runs the coroutines: picture downloads and a server-address request that retries
 * every second until it succeeds, then starts the socket connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALTEVIO.Framework;

/// <summary>
/// 资源系统
/// </summary>
public class ResourceSystem : MonoBehaviour
{
    #region 需要存在的数据对象
    /// <summary>
    /// Keys are Resources paths or avatar URLs; entries persist until Clear, across scene loads
    /// too, since the owning object is kept.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> m_mapObjAlwaysInCache = new Dictionary<string, UnityEngine.Object>();
    #endregion

    #region 单例管理模式
    private static ResourceSystem _instance;
    public static ResourceSystem Instance
    {
        get
        {
            // The first access creates the host object; later calls return the same component.
            if (_instance == null)
            {
                GameObject go = new GameObject("Resource Manager");
                //保留此对象，避免资源管理被重复初始化
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ResourceSystem>();
            }
            return _instance;
        }
    }
    #endregion

    //从缓存获取一个资源对象，作为临时对象使用
    public void GetCachedGo(string path, Action<object> callBack)
    {
        UnityEngine.Object goRs = null;
        // On a miss the Resources.Load result is added even when null, so a missing asset is
        // remembered as null and later calls pass null to the callback without loading again.
        if (m_mapObjAlwaysInCache.TryGetValue(path, out goRs))
        {
            callBack(goRs);
        }
        else
        {
            goRs = Resources.Load(path);
            m_mapObjAlwaysInCache.Add(path, goRs);
            callBack(goRs);
        }
    }

    public UnityEngine.Object GetCachedGo(string path)
    {
        UnityEngine.Object goRs = null;
        if (m_mapObjAlwaysInCache.TryGetValue(path, out goRs))
        {
            return goRs;
        }
        else
        {
            goRs = Resources.Load(path);
            // This overload caches only a found asset, so a missing path is looked up with
            // Resources.Load again on every call.
            if (goRs != null)
            {
                m_mapObjAlwaysInCache.Add(path, goRs);


                return goRs;
            }
            return goRs;
        }
    }
    public void Clear()
    {
        m_mapObjAlwaysInCache.Clear();
    }
    //临时获取一个无任何缓存的对象
    public UnityEngine.Object LoadObj(string path)
    {
        // Bypasses the dictionary: each call loads afresh and nothing is stored.
        return Resources.Load(path);
    }
    /// <summary>
    /// 构造一个具体的伤害飘血ui
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public GameObject CreateTheTip(TipsType type)
    {
        string path = string.Empty;
        GameObject obj = null;

        // Each known type maps to one prefab under Prefabs/Fight; other types leave path empty.
        switch (type)
        {
            case TipsType.NORMAL:
                path = "Prefabs/Fight/DamageTip";
                break;
            case TipsType.Self:
                path = "Prefabs/Fight/DamageTipSelf";
                break;
            case TipsType.CRIT:
                path = "Prefabs/Fight/DamageTip_Crit";
                break;
            case TipsType.HEAL:
                path = "Prefabs/Fight/HealTip";
                break;
            default:
                break;
        }

        GameObject tempObj = GetCachedGo(path) as GameObject;
        // When the prefab cannot be loaded the method returns null; otherwise the copy sits at the
        // origin with no rotation and no parent, leaving placement to the caller.
        if (tempObj != null)
        {
            obj = Instantiate(tempObj, Vector3.zero, Quaternion.identity) as GameObject;
        }
        return obj;
    }
    void Start()
    {
    }

    public void LoadPicLocal(string path, UITexture spritHeadIcon)
    {
        Texture2D mt = Resources.Load(path) as Texture2D;

        // A missing or non-texture asset leaves the current texture unchanged; nothing is cached.
        if (mt != null)
        {
            spritHeadIcon.mainTexture = mt;
        }
    }

    public void LoadPic(string path, UITexture spritHeadIcon, bool isSelf = false)
    {
        // Backslashes are removed before loading, so a\/b becomes a/b.
        string urlhead = path.Replace("\\", string.Empty);
        StartCoroutine(LoadPicieu(urlhead, spritHeadIcon, isSelf));
    }

    IEnumerator LoadPicieu(string path, UITexture spritHeadIcon, bool isSelf = false)
    {
        //如果是玩家自己头像从缓存中拿
       
        if (isSelf)
        {

            UnityEngine.Object goRs = null;
            // Only own avatars check the cache; a hit ends the coroutine without a download, even
            // when the cached object is not a texture.
            if (m_mapObjAlwaysInCache.TryGetValue(path, out goRs))
            {
                Texture2D mt = goRs as Texture2D;

                if (mt != null)
                {
                    spritHeadIcon.mainTexture = mt;
                }
                yield break;
            }
        }


        WWW www = new WWW(path);

        yield return www;

        // On failure the error is logged and the target keeps its current texture.
        if (www.error == null)
        {
            Texture2D mt = www.texture;

            if (mt != null)
            {
                spritHeadIcon.mainTexture = mt;
            
                if(isSelf)
                {
                    // Two overlapping loads of the same own-avatar path can both miss the cache
                    // above. The later download then replaces the earlier entry for that key.
                    m_mapObjAlwaysInCache[path] = mt;
                }

            }
            
        }
        else
        {
            Debug.LogError(www.error);
        }
    }


    public void SetUrl(Action<object> callBack)
    {
        StartCoroutine(LoadUrl(callBack));
    }
    IEnumerator LoadUrl(Action<object> callBack)
    {
        while (true)
        {
            // The TextAsset is reloaded and trimmed on each attempt, and a failed request retries
            // after one second with no limit, so the coroutine runs until a request succeeds.
            WWW www = new WWW((Resources.Load("IpListUrl") as TextAsset).text.Trim());
            yield return www;

            if (www.error == null)
            {
                string url = www.text;

                // If the response text is null the url field keeps its earlier value, which then
                // starts the socket; the callback still receives the raw text.
                if (url != null)
                {
                    this.url = url;
                }
                SocketIO.SocketIOComponent.Instance.BeginAwake(this.url);
                callBack(url);
                yield break;
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
            
        }
    }

    /// <summary>
    /// Fallback server address, replaced by the response text in LoadUrl.
    /// </summary>
    string url = "203.0.113.10:8998";
}
