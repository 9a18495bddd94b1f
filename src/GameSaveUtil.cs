using UnityEngine;

/// <summary>
/// Keeps saved values by key. Values are serialized with Serializer into PlayerPrefs, and mirrored
/// to iCloud where the platform is iOS (iCloudWrapper checks the platform itself).
/// </summary>
public class GameSaveUtil
{
    /// <summary>
    /// Returns the saved object, or null when nothing is saved under the key. The iCloud copy wins
    /// where there is one.
    /// </summary>
    public static object GetValue(string key)
    {
        string data = iCloudWrapper.GetString(key);

        if (string.IsNullOrEmpty(data))
        {
            // Empty when the key is missing.
            data = PlayerPrefs.GetString(key);
        }

        if (string.IsNullOrEmpty(data))
        {
            return null;
        }

        return Serializer.StrToObject<object>(data);
    }

    /// <summary>
    /// Saves the value at once. The value's type must be serializable.
    /// </summary>
    public static void SetValue(string key, object value)
    {
        string data = Serializer.ObjectToStr<object>(value);

        PlayerPrefs.SetString(key, data);
        PlayerPrefs.Save();

        iCloudWrapper.SetString(key, data);
    }
}
