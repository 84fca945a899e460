/*
 * RoleSystem joins the framework's initialization lifecycle through Iinitializeable and offers
 * ConstructCurAttribute for IRolesys; none of its methods read or change state.
 */
using UnityEngine;

/// <summary>
/// 角色系统 主要用于构造角色相关数据
/// </summary>
public class RoleSystem : IRolesys, JALTEVIO.Framework.Iinitializeable
{
    #region IRolesys
    /*----------------------------------------IRolesys----------------------------------------------------*/

    #region Impletement of Iinitializeable

    public void Initialize()
    {

    }

    public void UnInitialize()
    {
    }

    #endregion

    public void ConstructCurAttribute()
    {
    }

    #endregion
}
