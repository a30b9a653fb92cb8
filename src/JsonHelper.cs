using System;
using UnityEngine;

/// <summary>
/// Reads and writes JSON arrays through JsonUtility, which only handles objects: the array is
/// kept under "Items", as in {"Items":[...]}.
/// </summary>
public static class JsonHelper
{
    public static T[] FromJson<T>(string aJson)
    {
        Wrapper<T> lWrapper = JsonUtility.FromJson<Wrapper<T>>(aJson);
        return lWrapper.Items;
    }

    public static string ToJson<T>(T[] aArray)
    {
        Wrapper<T> lWrapper = new Wrapper<T>();
        lWrapper.Items = aArray;
        return JsonUtility.ToJson(lWrapper);
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
