using UnityEngine;

/// <summary>
/// Console log lines prefixed with the tag of their sender.
/// </summary>
public static class DalmevanLog
{
    public static void Log(string _Tag, string _Message)
    {
        Debug.Log("[" + _Tag + "] " + _Message);
    }

    public static void LogW(string _Tag, string _Message)
    {
        Debug.LogWarning("[" + _Tag + "] " + _Message);
    }
}
