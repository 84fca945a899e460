using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Replaces UnityEngine.Debug throughout the project. Every call does nothing unless enable is set.
/// </summary>
public static class Debug
{
    /// <summary>
    /// Off by default, so a build logs nothing until this is switched on at runtime.
    /// </summary>
    public static bool enable = false;
    public static void Break() {
        if (enable){
            UnityEngine.Debug.Break();
        }
    }

    /// <summary>
    /// Each wrapper below forwards to the UnityEngine.Debug method of the same name only while
    /// enable is true.
    /// </summary>
    public static void ClearDeveloperConsole() {
        if (enable){
            UnityEngine.Debug.ClearDeveloperConsole();
        }
    }

    public static void DebugBreak() {
        if (enable){
            UnityEngine.Debug.DebugBreak();
        }
    }


    public static void DrawLine(Vector3 start, Vector3 end) {
        if (enable){
            UnityEngine.Debug.DrawLine(start, end);
        }
    }

    //
    // 摘要:
    //     在Scene视图和Game视图中绘制一条直线。
    //
    // 参数:
    //   start:
    //     3D世界坐标系下指定射线的一端。
    //
    //   end:
    //     3D世界坐标系下指定射线的另一端。
    //
    //   color:
    //     线的颜色
    public static void DrawLine(Vector3 start, Vector3 end, Color color) {
        if (enable){
            UnityEngine.Debug.DrawLine(start, end, color);
        }
    }

    //
    // 摘要:
    //     在Scene视图和Game视图中绘制一条直线。
    //
    // 参数:
    //   start:
    //     3D世界坐标系下指定射线的一端。
    //
    //   end:
    //     3D世界坐标系下指定射线的另一端。
    //
    //   color:
    //     线的颜色
    //
    //   duration:
    //     画线的时间
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {
        if (enable){
            UnityEngine.Debug.DrawLine(start, end, color, duration);
        }
    }

    //
    // 摘要:
    //     在Scene视图和Game视图中绘制一条直线。
    //
    // 参数:
    //   start:
    //     3D世界坐标系下指定射线的一端。
    //
    //   end:
    //     3D世界坐标系下指定射线的另一端。
    //
    //   color:
    //     线的颜色
    //
    //   duration:
    //     画线的时间（以秒为单位）。
    //
    //   depthTest:
    //     如果为真，直线的绘制会测试场景中的对象，直线对应的线有可能被其他物体遮挡。
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) {
        if (enable){
            UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
        }
    }

    //
    // 摘要:
    //     在Scene视图和Game视图中绘制一条射线。
    //
    // 参数:
    //   start:
    //     射线的起点。
    //
    //   end:
    //     射线的方向和长度。
    public static void DrawRay(Vector3 start, Vector3 end) {
        if (enable){
            UnityEngine.Debug.DrawRay(start, end);
        }
    }

    //
    // 摘要:
    //     在Scene视图和Game视图中绘制一条射线。
    //
    // 参数:
    //   start:
    //     射线的起点。
    //
    //   end:
    //     射线的方向和长度。
    //
    //   color:
    //     射线的颜色。
    public static void DrawRay(Vector3 start, Vector3 end, Color color) {
        if (enable){
            UnityEngine.Debug.DrawRay(start, end, color);
        }
    }

    //
    // 摘要:
    //     在Scene视图和Game视图中绘制一条射线。
    //
    // 参数:
    //   start:
    //     射线的起点。
    //
    //   end:
    //     射线的方向和长度。
    //
    //   color:
    //     射线的颜色。
    //
    //   duration:
    //     射线绘制的时间（以秒为单位）。
    public static void DrawRay(Vector3 start, Vector3 end, Color color, float duration) {
        if (enable){
            UnityEngine.Debug.DrawRay(start, end, color, duration);
        }
    }

    //
    // 摘要:
    //     在Scene视图和Game视图中绘制一条射线。
    //
    // 参数:
    //   start:
    //     射线的起点。
    //
    //   end:
    //     射线的方向和长度。
    //
    //   color:
    //     射线的颜色。
    //
    //   duration:
    //     射线绘制的时间（以秒为单位）。
    //
    //   depthTest:
    //     如果为真，射线的绘制会测试场景中的对象。射线有可能被其他物体遮挡。
    public static void DrawRay(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) {
        if (enable){
            UnityEngine.Debug.DrawRay(start, end, color, duration, depthTest);
        }
    }


    //
    // 摘要:
    //     在控制台输入一条信息。
    //
    // 参数:
    //   message:
    //     信息内容。
    [Conditional("DEBUG_LOG")]
    public static void Log(object message) {
        if (enable){
            UnityEngine.Debug.Log(message);
        }
    }

    //
    // 摘要:
    //     在控制台输入一条信息。
    //
    // 参数:
    //   message:
    //     信息内容。
    //
    //   context:
    //     信息发送源。
    [Conditional("DEBUG_LOG")]
    public static void Log(object message, UnityEngine.Object context) {
        if (enable){
            UnityEngine.Debug.Log(message, context);
        }
    }

    //
    // 摘要:
    //     在控制台输入一条错误信息。
    //
    // 参数:
    //   message:
    //     错误消息。
    public static void LogError(object message) {
        if (enable){
            UnityEngine.Debug.LogError(message);
        }
    }

    //
    // 摘要:
    //     在控制台输入一条错误信息。
    //
    // 参数:
    //   message:
    //     错误信息。
    //
    //   context:
    //     信息发送源。
    public static void LogError(object message, UnityEngine.Object context) {
        if (enable){
            UnityEngine.Debug.LogError(message, context);
        }
    }

    //
    // 摘要:
    //     在控制台输入一条异常信息。
    //
    // 参数:
    //   message:
    //     异常。
    public static void LogException(Exception message) {
        if (enable){
            UnityEngine.Debug.LogException(message);
        }
    }

    //
    // 摘要:
    //     在控制台输入一条异常信息。
    //
    // 参数:
    //   message:
    //     异常。
    //
    //   context:
    //     信息发送源。
    public static void LogException(Exception message, UnityEngine.Object context) {
        if (enable){
            UnityEngine.Debug.LogException(message, context);
        }
    }

    //
    // 摘要:
    //     在控制台输入一条警告信息。
    //
    // 参数:
    //   message:
    //     警告信息。
    public static void LogWarning(object message) {
        if (enable){
            UnityEngine.Debug.LogWarning(message);
        }
    }

    //
    // 摘要:
    //     在控制台输入一条警告信息。
    //
    // 参数:
    //   message:
    //     警告信息。
    //
    //   context:
    //     信息发送源。
    public static void LogWarning(object message, UnityEngine.Object context) {
        if (enable){
            UnityEngine.Debug.LogWarning(message, context);
        }
    }

}
