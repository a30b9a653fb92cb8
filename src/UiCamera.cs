/*
 * Publishes the most recently awakened instance through Instance, giving access to its _UiCamera;
 * Instance is null before any Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiCamera : MonoBehaviour 
{
    public Camera _UiCamera;

    private static UiCamera sInstance;

    public static UiCamera Instance
    {
        get
        {
            return sInstance;
        }
    }

	// Use this for initialization
    private void Awake()
    {
        sInstance = this;
    }
}
