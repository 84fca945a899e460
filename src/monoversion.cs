/*
 * Logs the Mono runtime's display name by reflecting on the non-public static GetDisplayName;
 * where Mono.Runtime is absent, nothing is logged.
 */
using System;
using System.Reflection;
using UnityEngine;

public class monoversion : MonoBehaviour
{
    void Start()
    {
       Type type = Type.GetType("Mono.Runtime");

        if (type != null)
        {
            MethodInfo mi = type.GetMethod("GetDisplayName", BindingFlags.NonPublic | BindingFlags.Static);

            if (mi != null)
            {
                Debug.Log(mi.Invoke(null, null));
            }
        }
    }
}
