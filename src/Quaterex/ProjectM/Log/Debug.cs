using System;
using System.Threading;
using Quaterex.ProjectM.Log;

/// <summary>
/// The client's log front. It lives in the global namespace, so every file logs through it, with
/// or without UnityEngine, and the lines reach LogManager's console and file.
/// </summary>
public static class Debug
{
    /// <summary>
    /// Set by GameClient at start; lines logged from any other thread carry that thread's id.
    /// </summary>
    public static Thread MainThread;

    public static void Log(object message, params object[] args)
    {
        Write(LogManager.LogLevel.Info, message, args);
    }

    public static void LogWarning(object message, params object[] args)
    {
        Write(LogManager.LogLevel.Warning, message, args);
    }

    public static void LogError(object message, params object[] args)
    {
        Write(LogManager.LogLevel.Error, message, args);
    }

    public static void WriteLine(object message, string category = null)
    {
        Write(LogManager.LogLevel.Info, category == null ? message : category + ": " + message, null);
    }

    public static void SystemLogException(string message, string stackTrace = null)
    {
        Write(LogManager.LogLevel.Error, stackTrace == null ? message : message + "\n" + stackTrace, null);
    }

    public static void Assert(bool condition, string message = null)
    {
        if (!condition)
        {
            Write(LogManager.LogLevel.Error, "Assertion failed. " + message, null);
        }
    }

    /// <summary>
    /// A message with {0} is formatted with the arguments; otherwise they are appended to it.
    /// </summary>
    private static void Write(LogManager.LogLevel level, object message, object[] args)
    {
        string text = message == null ? "Null" : message.ToString();
        if (args != null && args.Length > 0)
        {
            text = text.Contains("{0}") ? string.Format(text, args) : text + " " + string.Join(" ", args);
        }
        if (MainThread != null && Thread.CurrentThread != MainThread)
        {
            text = string.Format("[T{0}] {1}", Thread.CurrentThread.ManagedThreadId, text);
        }
        LogManager.Instance.Write(level, text);
    }
}
