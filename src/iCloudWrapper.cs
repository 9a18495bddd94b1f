/*
 * Reads and writes string values through native iOS functions linked into the player binary. On
 * other platforms GetString returns null and SetString does nothing, so a null result also covers
 * non-iOS runs.
 */
using System.Runtime.InteropServices;
using UnityEngine;

//  Wrapper class for interfacing with iOS version
public class iCloudWrapper
{
    [DllImport("__Internal")]
    private static extern string _GetString(string key);

    [DllImport("__Internal")]
    private static extern void _SetString(string key, string value);

    public static string GetString(string key)
    {
        string retVal = null;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            retVal = _GetString(key);
        }

        return retVal;
    }

    public static void SetString(string key, string value)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _SetString(key, value);
        }
    }
}
