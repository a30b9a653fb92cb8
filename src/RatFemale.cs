/*
 * Empty Start and Update callbacks, so the component holds no state or behaviour.
 */
using UnityEngine;

public class RatFemale : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
