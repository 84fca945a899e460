/*
 * The base of every screen. UISystem registers each screen once with UIComponent<T>.Create, which only
 * remembers how to build it; CreateTheInstanceByname builds the screen from its prefab under the UI
 * camera, makes it the type's Instance before its own Awake runs (screens declare their own Awake, so
 * registration does not rely on a base one), and hands it back through SetTheUIComponent.
 * DestroyTheInstanceByname removes the screen and clears Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIComponentBase : MonoBehaviour
{
    private static Dictionary<string, Action> m_Creators = new Dictionary<string, Action>();
    private static Dictionary<string, Action> m_Destroyers = new Dictionary<string, Action>();

    protected static void Register(string uiName, Action creator, Action destroyer)
    {
        m_Creators[uiName] = creator;
        m_Destroyers[uiName] = destroyer;
    }

    public static void CreateTheInstanceByname(string uiName)
    {
        m_Creators[uiName]();
    }

    public static void DestroyTheInstanceByname(string uiName)
    {
        Action destroyer;
        if (m_Destroyers.TryGetValue(uiName, out destroyer))
        {
            destroyer();
        }
    }
}

public abstract class UIComponent<T> : UIComponentBase where T : UIComponent<T>
{
    private static T m_Instance;

    public static T Instance
    {
        get { return m_Instance; }
    }

    public static bool HasInstance
    {
        get { return m_Instance != null; }
    }

    /// <summary>
    /// Registers the screen under typeof(T).ToString(); it is built now only when bCreateNow is set.
    /// </summary>
    public static UIComponentBase Create(IUIComponentContainer container, GameObject parent, Camera uiCamera, string path, bool bCreateNow)
    {
        Register(typeof(T).ToString(), () => Build(container, parent, path), () =>
        {
            if (m_Instance != null)
            {
                DestroyImmediate(m_Instance.gameObject);
            }
            m_Instance = null;
        });
        return bCreateNow ? Build(container, parent, path) : null;
    }

    /// <summary>
    /// The screen is instantiated inactive, so Instance is set before its Awake; the caller activates it.
    /// </summary>
    private static T Build(IUIComponentContainer container, GameObject parent, string path)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        bool prefabActive = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject go = (GameObject)Instantiate(prefab);
        prefab.SetActive(prefabActive);
        go.transform.parent = parent.transform;
        go.transform.localPosition = prefab.transform.localPosition;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.localScale = prefab.transform.localScale;
        go.layer = parent.layer;
        m_Instance = go.GetComponent<T>();
        container.SetTheUIComponent(m_Instance);
        return m_Instance;
    }
}
