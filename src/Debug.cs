/*
 * Unqualified Debug calls in this program resolve to this global class rather than
 * UnityEngine.Debug. Each Log, LogError, LogWarning and DrawLine call forwards to Unity only when
 * isDebugBuild is true, which it is not by default. LogException always forwards.
 */
using UnityEngine;
using System.Diagnostics;

public static class Debug
{
    /// <summary>
    /// False by default, so every guarded log is dropped until something sets this to true.
    /// </summary>
    public static bool isDebugBuild = false;

    public static void Log(object message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.Log(message);
        }
    }

    public static void Log(object message, Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.Log(message, context);
        }
    }

    public static void LogError(string message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogError(message);
        }
    }

    public static void LogError(object message)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogError(message);
        }
    }

    public static void LogError(object message, Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogError(message, context);
        }
    }

    public static void LogWarning(object message)
    {
        if (isDebugBuild)
        {
            // message.ToString() throws on a null message, which the other overloads pass through
            // unchanged.
            UnityEngine.Debug.LogWarning(message.ToString());
        }
    }

    public static void LogWarning(object message, Object context)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(message.ToString(), context);
        }
    }

    public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color, float duration)
    {
        if (isDebugBuild)
        {
            UnityEngine.Debug.DrawLine(start, end, color, duration);
        }
    }

    /// <summary>
    /// Both Assert overloads have empty bodies. Because of the Conditional attribute, calls to them
    /// are removed entirely unless UNITY_ASSERTIONS is defined, so no condition is ever checked.
    /// </summary>
    [Conditional("UNITY_ASSERTIONS")]
    public static void Assert(bool condition) { }

    [Conditional("UNITY_ASSERTIONS")]
    public static void Assert(bool condition, string message) { }


    public static void LogException(System.Exception exception)
    {
        UnityEngine.Debug.LogException(exception);
    }
}
