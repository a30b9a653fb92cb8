// Replacement for PlayerPrefsPlus: values and objects kept as JSON strings in UnityEngine.PlayerPrefs.
using Newtonsoft.Json;
using UnityEngine;

public static class PlayerPrefsPlus
{
    // Objects carry their type names, so GetObject gives back the type that SetObject stored.
    private static readonly JsonSerializerSettings sObjectSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void SetString(string key, string value)
    {
        Set(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return Get(key, defaultValue);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return Get(key, defaultValue);
    }

    public static void SetBool(string key, bool value)
    {
        Set(key, value);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return Get(key, defaultValue);
    }

    public static void SetObject(string key, object value)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value, sObjectSettings));
    }

    public static object GetObject(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }
        return JsonConvert.DeserializeObject(PlayerPrefs.GetString(key), sObjectSettings);
    }

    private static void Set<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
    }

    private static T Get<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        return JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(key));
    }
}
