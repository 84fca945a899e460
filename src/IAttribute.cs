/*
 * Abstract MonoBehaviour base holding a delegate for attribute-change callbacks.
 */
using UnityEngine;
using System;

public abstract class IAttribute : MonoBehaviour
{
    public Action<GameObject, ROLE_ATTR_TYPE, System.Object, System.Object> OnAttributeModifyEvt;
}
