/*
 * Pet food purchase popup: brought in front of its siblings when enabled; collect hides it, then
 * grants the pet food through IAPManager.
 */
using Mango;
using UnityEngine;

public class PetFoodPurchaseSuccessfulPopup : GenericPopup
{
    void Awake()
    {
    }

    void OnEnable()
    {
        gameObject.transform.SetAsLastSibling();
    }

    void OnDisable()
    {
    }

    public void CollectButtonClicked()
    {
        PopupManager.Instance.Hide(false);
        IAPManager.Instance.RewardPurchasedPetFood();
    }

    void Start()
    {
    }
}
