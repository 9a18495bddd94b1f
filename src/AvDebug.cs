using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Every message is prefixed with LOG_PREFIX. A null logString still logs the prefix alone, because
/// string concatenation treats null as empty.
/// </summary>
public class AvDebug
{
    //  Prefix used for logging the game
    private const string LOG_PREFIX = "AvDebug : ";

    /// <summary>
    /// Outputs a log to the Unity console 
    /// </summary>
    /// <param name="logString">Log string to be outputted.</param>
    public static void Log(string logString)
    {
        UnityEngine.Debug.Log(LOG_PREFIX + logString);
    }

    /// <summary>
    /// Outputs an ERROR log to the Unity console 
    /// </summary>
    /// <param name="logString">Log string to be outputted.</param>
    public static void LogError(string logString)
    {
        UnityEngine.Debug.LogError(LOG_PREFIX + logString);
    }

    /// <summary>
    /// Outputs a WARNING log to the Unity console 
    /// </summary>
    /// <param name="logString">Warning string to be outputted.</param>
    public static void LogWarning(string logString)
    {
        UnityEngine.Debug.LogWarning(LOG_PREFIX + logString);
    }
}
