using System;
using OpenTK.Windowing.Desktop;
using OpenTK.Windowing.GraphicsLibraryFramework;
using OpenTK.Mathematics;

namespace EVRALIX.Common.OpenGL;

/// <summary>
/// Collects GLFW errors so we never crash the process.
/// Provides a single guarded point for making a context current.
/// </summary>
public static class GLFWDiagnostics
{
    private static string? _lastError;
    private static string? _lastLogged;

    /// <summary>Install GLFW error capture once (idempotent).</summary>
    public static void Install()
    {
        try
        {
            // If this fails, GLFW errors are not recorded, and TryMakeCurrent can only report
            // exceptions.
            GLFWProvider.SetErrorCallback(OnError);
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"GLFW SetErrorCallback failed: {ex.Message}");
        }
    }

    /// <summary>
    /// Best-effort MakeCurrent. Never throws — GLFW errors and exceptions are
    /// captured and returned in <paramref name="error"/>.
    /// </summary>
    public static bool TryMakeCurrent(OpenTK.GLControl.GLControl surface, out string? error)
    {
        // Clear first so that only errors raised by the callback during this MakeCurrent are
        // reported.
        _lastError = null;
        try
        {
            surface.MakeCurrent();
        }
        catch (Exception ex)
        {
            // A message recorded by OnError takes priority over the exception's message.
            if (_lastError == null) _lastError = ex.Message;
        }
        error = _lastError;
        // Reset so that a later callback error is not credited to the next call.
        _lastError = null;
        return error == null;
    }

    public static void Log(string message)
    {
        try
        {
            // Always visible — deliberately does NOT gate on Debugger.IsAttached.
            Console.WriteLine(message);
        }
        catch
        {
            // Consoleless WinExe / stream closed: never let diagnostics crash the app.
        }
    }

    /// <summary>Log only when <paramref name="message"/> differs from the last one logged.</summary>
    public static void LogOnceIfChanged(string message)
    {
        // _lastLogged starts null, so a null message is dropped until something else has been
        // logged.
        if (message == _lastLogged) return;
        _lastLogged = message;
        Log(message);
    }

    private static void OnError(ErrorCode code, string description)
    {
        // This records the error for TryMakeCurrent and logs every error, not only those raised
        // during MakeCurrent.
        _lastError = $"{code}: {description}";
        Log($"GLFW {code}: {description}");
    }
}
