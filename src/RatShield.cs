/*
 * Only DisableOnFinish acts, deactivating its own GameObject; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatShield : MonoBehaviour
{
    public Animator _AnimatorRatFrontAttack;

    void Start()
    {

    }

    void Update()
    {

    }
    public void DisableOnFinish()
    {
        gameObject.SetActive(false);
    }
}
