// Stand-in for the Unity engine's Debug, Application and RemoteSettings: not the engine. Debug writes each
// line to the console (warnings prefixed "Warning: ", errors "Error: "); Application.OpenURL only logs the
// URL; RemoteSettings reads the environment variable GAME_REMOTE_<KEY>.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);

        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => LogError(exception);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class RemoteSettings
    {
        public static string GetString(string key, string defaultValue)
            => Environment.GetEnvironmentVariable("GAME_REMOTE_" + key) ?? defaultValue;
    }
}
