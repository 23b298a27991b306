// Stand-in for the Unity engine: Time and Application, set by Frame.Step.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }

        /// <summary>The platform the host runs the game as.</summary>
        public static RuntimePlatform platform { get; set; }

        public static event Action<string, string, LogType> logMessageReceived;

        internal static void Log(string message, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            // The stack trace argument is always an empty string here, unlike Unity, which passes
            // the logged message's stack trace.
            logMessageReceived?.Invoke(message, "", type);
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message?.ToString(), LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Log(message?.ToString(), LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Log(message?.ToString(), LogType.Error);
        }
    }
}
