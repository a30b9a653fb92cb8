/*
 * Keeps its GameObject alive across scene loads, starting from Awake.
 */
using UnityEngine;
using Firebase.Analytics;

public class PersistantData : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
