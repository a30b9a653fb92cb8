/*
 * Empty card component that stores no data and does nothing yet.
 */
using Mango;
using UnityEngine;

public class UiCards : MonoBehaviour
{

    void Awake()
    {

    }

    public void SetInfo()
    {
    }
}
