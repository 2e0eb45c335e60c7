using UnityEngine;
using System;

/// <summary>
/// Keeps named binary records. PlayerPrefs only holds strings, so each record is stored as the
/// base64 text of its bytes.
/// </summary>
public class DataManager {

    /// <summary>
    /// Returns an empty array when nothing was saved under the name, which the managers read as a
    /// record to be replaced by defaults.
    /// </summary>
    public static byte[] loadRecord(String name)
    {
        String text = PlayerPrefs.GetString(name, "");
        if (text.Length == 0)
        {
            return new byte[0];
        }
        return Convert.FromBase64String(text);
    }

    public static void saveRecord(String name, byte[] data)
    {
        Debug.Log("DataManager save record " + name + " length=" + data.Length);
        PlayerPrefs.SetString(name, Convert.ToBase64String(data));
        PlayerPrefs.Save();
    }
}
