using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out effect instances by key (FxKeys names and the other keys the scene lists). An effect
/// that has finished (inactive) is reused; otherwise a new one is made from the prefab. The
/// instance comes back active, under this object, at its origin.
/// </summary>
public class FxManager : MonoBehaviour
{
    [System.Serializable]
    public class FxPrefab
    {
        public string _Key;
        public Generic_Fx _Prefab;
    }

    static FxManager sInstance;

    public List<FxPrefab> _ListFxPrefabs = new List<FxPrefab>();

    private Dictionary<string, List<Generic_Fx>> mDictFxInstances = new Dictionary<string, List<Generic_Fx>>();

    public static FxManager Instance
    {
        get
        {
            return sInstance;
        }
    }

    void Awake()
    {
        sInstance = this;
    }

    public Generic_Fx GetFxInstance(string aKey)
    {
        List<Generic_Fx> lInstances;
        if (!mDictFxInstances.TryGetValue(aKey, out lInstances))
        {
            lInstances = new List<Generic_Fx>();
            mDictFxInstances.Add(aKey, lInstances);
        }

        Generic_Fx lFx = null;
        for (int i = 0; i < lInstances.Count; i++)
        {
            if (lInstances[i] != null && !lInstances[i].gameObject.activeSelf)
            {
                lFx = lInstances[i];
                break;
            }
        }

        if (lFx == null)
        {
            Generic_Fx lPrefab = GetPrefab(aKey);
            if (lPrefab == null)
            {
                Debug.LogError("[Fx] no prefab with key " + aKey);
                return null;
            }
            lFx = Instantiate(lPrefab, transform);
            lFx.name = aKey;
            lInstances.Add(lFx);
        }

        // Callers move some effects under their screens; a reused one starts again from here.
        lFx.transform.SetParent(transform, false);
        lFx.transform.localPosition = Vector3.zero;
        lFx.transform.localScale = Vector3.one;
        lFx.gameObject.SetActive(true);
        return lFx;
    }

    Generic_Fx GetPrefab(string aKey)
    {
        for (int i = 0; i < _ListFxPrefabs.Count; i++)
        {
            if (_ListFxPrefabs[i]._Key == aKey)
            {
                return _ListFxPrefabs[i]._Prefab;
            }
        }
        return null;
    }
}
