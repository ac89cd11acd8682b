/*
 * Filters logging by a flags mode: each method forwards to Unity's Debug only when its bit is set
 * in Mode, which starts with all three set.
 */
using System;
using UnityEngine;

public static class GameLog
{
    [Flags]
    public enum LogType
    {
        None = 0,
        Log = 1,
        Warning = 2,
        Error = 4
    }

    /// <summary>
    /// Setting None silences all three methods.
    /// </summary>
    public static LogType Mode = LogType.Error | LogType.Warning | LogType.Log;

    public static void Log(object message)
    {
        if ((Mode & LogType.Log) != 0)
            Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        if ((Mode & LogType.Warning) != 0)
            Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        if ((Mode & LogType.Error) != 0)
            Debug.LogError(message);
    }
}
