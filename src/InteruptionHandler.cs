using UnityEngine;

/// <summary>
/// Lost connections. A request in flight is marked by type (and tagged with UID, which the
/// server uses to recognise a resent request); when the connection drops meanwhile, a popup asks
/// to retry, and once the connection is back the marked request is sent again.
/// </summary>
public class InteruptionHandler : MonoBehaviour
{
    #region SINGLETON
    static InteruptionHandler sInstance;

    public static InteruptionHandler Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<InteruptionHandler>();
                if (sInstance == null)
                {
                    GameObject lObject = new GameObject("InteruptionHandler");
                    sInstance = lObject.AddComponent<InteruptionHandler>();
                }
            }
            return sInstance;
        }
    }
    #endregion

    public static int UID;

    public IntreputionTYPE type = IntreputionTYPE.NONE;

    private bool mIsPopupShown;

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (type != IntreputionTYPE.NONE && !mIsPopupShown && !InternetReachabilityVerifier.Instance.CheckForInternet())
        {
            ShowPopup();
        }
    }

    public void ShowPopup()
    {
        mIsPopupShown = true;
        GenericPopup lPopup = PopupManager.Instance.ShowPopup("GenericPopup", "NO INTERNET",
            "No internet connection. Please check your connection and try again.", OnPopupResult);
        lPopup.SetButtonText(type == IntreputionTYPE.NONE ? "OK" : "RETRY");
    }

    void OnPopupResult(int aResult)
    {
        PopupManager.Instance.Hide(false);
        mIsPopupShown = false;
        if (type == IntreputionTYPE.NONE)
        {
            return;
        }
        if (!InternetReachabilityVerifier.Instance.CheckForInternet())
        {
            ShowPopup();
            return;
        }
        Resume();
    }

    /// <summary>
    /// Sends the interrupted request again, with the same UID.
    /// </summary>
    void Resume()
    {
        Debug.Log("Resuming interrupted " + type + " (UID " + UID + ")");
        switch (type)
        {
            case IntreputionTYPE.DISH_UPGRADE:
                RestaurantManager.Instance._UpgradeManager.UpgradeDishOnInterupt();
                break;
            case IntreputionTYPE.SPIN:
                SlotSpinningHandler.Instance.GetNextSpinResponse();
                break;
            case IntreputionTYPE.ATTACK_SPIN:
                RestaurantManager.Instance._UpgradeManager.GetNextSpinAfterAttack();
                break;
            case IntreputionTYPE.RAID_SPIN:
                Raider.Instance.GetNextSpinAfterRaid();
                break;
        }
    }
}
