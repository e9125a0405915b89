/*
 * Small helpers for PGSdk: reading config values as strings without throwing, and reading the
 * device language.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PGSdkUtil
{
    /// <summary>
    /// Returns an empty string for a null dictionary, a missing key or a null value; otherwise it
    /// returns the value's ToString, so the int 1 reads as "1".
    /// </summary>
    public static string ReadStrVal(Dictionary<string, object> dic, string key)
    {
        object value;
        if (dic == null || !dic.TryGetValue(key, out value) || value == null)
            return string.Empty;
        return value.ToString();
    }

    /// <summary>
    /// Returns the operating system's language as Unity reports it.
    /// </summary>
    public static SystemLanguage GetLanguage()
    {
        return Application.systemLanguage;
    }
}
