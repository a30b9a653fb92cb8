/*
 * Serializable ad network ordering records: AdsPriority describes one network by priority, RAM
 * value and an int OS list, while AdsPriorityFillData keeps separate Android and iOS arrays and a
 * country name, with OS values as strings.
 */
using System;
using UnityEngine;

[Serializable]
public class AdsPriority
{
    [SerializeField]
    public int _Priority;
    [SerializeField]
    public string _NetworkName;
    [SerializeField]
    public int _Ram;
    [SerializeField]
    public int[] _OS;
}

[Serializable]
public class AdsPriorityFillData
{
    [SerializeField]
    public string[] _NetworkName;
    [SerializeField]
    public int[] _PriorityAndroid;
    [SerializeField]
    public int[] _PriorityiOS;
    [SerializeField]
    public int[] _AndroidRam;
    [SerializeField]
    public int[] _iOSRam;
    [SerializeField]
    public string[] _AndroidOS;
    [SerializeField]
    public string[] _iOSOS;
    [SerializeField]
    public string _CountryName;
}
