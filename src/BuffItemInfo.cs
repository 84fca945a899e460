using JALTEVIO.Framework;
using XX_cont;
using UnityEngine;

/// <summary>
/// 当前BUFF显示的数据类用于展示BUFF，可以BUFF下面进行校验
/// </summary>
public class BuffItemInfo
{
    /// <summary>
    /// buff总时间
    /// </summary>
    public float totalTime;
    /// <summary>
    /// buff当前时间
    /// </summary>
    public float remainTime;
    /// <summary>
    /// buff名称
    /// </summary>
    public string name;
    /// <summary>
    /// buff配表对象
    /// </summary>
    public BuffInfo buffCfgInfo;
}
