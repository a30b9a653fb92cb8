/*
 * Runs in-app purchases from one persistent manager. The first AddIAPProducts registers every
 * product as consumable and starts the store, whose OnInitialized hands back the controller that
 * Purchase needs. Purchase keeps one pending callback. Whichever store event answers, success or
 * failure, becomes a PurchaseResult and reaches that callback once. Applying a product is a
 * separate call, OnPurchaseResultReceived. Pet food and XP are only counted there, and they reach
 * the profile when their Reward methods run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through Unity IAP. The products come from the login answer (IAPProducts);
/// the store is started with them on the first login. A purchase answers its callback with a
/// PurchaseResult, whose receipt is parsed into PurchaseData for the server's validation; a
/// successful result is applied with OnPurchaseResultReceived.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// The store's answer to one purchase (PurschaseResult's IAPResponse), with the product bought
    /// and its parsed receipt (null when the purchase failed).
    /// </summary>
    public class PurchaseResult : PurschaseResult
    {
        public IAPProduct _Product;
        public PurchaseData _PurchaseData;

        /// <summary>
        /// Read from the base class's IAPResponse, which CreateResult always sets.
        /// </summary>
        public bool IsSuccess
        {
            get { return IAPResponse.IsSuccess; }
        }
    }

    public const string PRODUCT_PAID_SPIN = "PAID_SPIN";
    public const string PRODUCT_PET_FOOD = "PET_FOOD";
    public const string PRODUCT_PET_XP = "PET_XP";

    #region SINGLETON
    static IAPManager sInstance;

    /// <summary>
    /// Returns the cached instance, else an IAPManager found in the scene, else one added to a new
    /// object named IAPManager.
    /// </summary>
    public static IAPManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<IAPManager>();
                if (sInstance == null)
                {
                    GameObject lObject = new GameObject("IAPManager");
                    sInstance = lObject.AddComponent<IAPManager>();
                }
            }
            return sInstance;
        }
    }
    #endregion

    #region Private Variables
    private List<IAPProduct> mProducts = new List<IAPProduct>();
    private bool mIsStoreStarted;
    private IStoreController mStoreController;
    private UnityAction<PurchaseResult> mPurchaseCallback;
    // Packs bought and not yet collected from their "purchase successful" popup.
    private int mPetFoodToCollect;
    private int mPetXPToCollect;
    #endregion

    /// <summary>
    /// The first manager to wake becomes the instance unless the getter already set one. Every
    /// manager's object survives scene loads.
    /// </summary>
    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
        }
        DontDestroyOnLoad(gameObject);
    }

    #region Products
    public void AddIAPProducts(List<IAPProduct> aProducts)
    {
        // The list is always replaced. Only the first call, or the first after a failed start,
        // registers products and starts the store, so ids that appear only in later lists are not
        // registered with the store.
        mProducts = aProducts;
        if (mIsStoreStarted)
        {
            return;
        }
        mIsStoreStarted = true;
        ConfigurationBuilder lBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < mProducts.Count; i++)
        {
            lBuilder.AddProduct(mProducts[i].ProductId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, lBuilder);
    }

    public void UpdateProductsData(List<IAPProduct> aProducts)
    {
        mProducts = aProducts;
    }

    public IAPProduct GetProduct(string aProductId)
    {
        return mProducts.Find(p => p.ProductId == aProductId);
    }
    #endregion

    #region Purchase
    /// <summary>
    /// With no controller yet, or an id the store does not know, the callback is answered at once
    /// with a failure whose error is "store not ready". Otherwise the callback waits in the single
    /// pending slot, so a second Purchase before the answer replaces the first callback, and the
    /// first is never called.
    /// </summary>
    public void Purchase(string aProductId, UnityAction<PurchaseResult> aCallback)
    {
        Product lProduct = mStoreController != null ? mStoreController.products.WithID(aProductId) : null;
        if (lProduct == null)
        {
            Debug.LogError("IAP : " + aProductId + " cannot be bought, the store is not ready");
            aCallback(CreateResult(aProductId, false, "store not ready", null));
            return;
        }
        mPurchaseCallback = aCallback;
        mStoreController.InitiatePurchase(lProduct);
    }

    /// <summary>
    /// Applies a successful purchase: the paid daily spin is unlocked, pet food and pet XP wait in
    /// their "purchase successful" popup until collected.
    /// </summary>
    public void OnPurchaseResultReceived(PurchaseResult aResult)
    {
        string lProductId = aResult._Product.ProductId;
        Debug.Log("IAP : applying " + lProductId);
        // The paid spin is marked in the script data at once, with no popup. Ids other than the
        // three constants do nothing here.
        if (lProductId == PRODUCT_PAID_SPIN)
        {
            ProfileManager.Instance._UserProfile._UserScriptData._PaidSpinPurchased = 1;
        }
        else if (lProductId == PRODUCT_PET_FOOD)
        {
            // The count adds up: two food purchases before collecting leave 2, and
            // RewardPurchasedPetFood then adds both at once.
            mPetFoodToCollect++;
            PopupManager.Instance.ShowPopup("PfPetFoodPurchaseSuccessfulPopup", I2Utility.Instance.GetTermValue("TITLE_GENERAL_SUCCESS"), "Pet food purchased!", OnSuccessPopupResult);
        }
        else if (lProductId == PRODUCT_PET_XP)
        {
            mPetXPToCollect++;
            PopupManager.Instance.ShowPopup("PfPetXPPurchaseSuccessfulPopup", I2Utility.Instance.GetTermValue("TITLE_GENERAL_SUCCESS"), "Pet XP purchased!", OnSuccessPopupResult);
        }
    }

    // Closing the popup leaves the purchase to collect later; its collect button collects it.
    void OnSuccessPopupResult(int aResult)
    {
        // Hides the popup without collecting, so the count stays for a later
        // RewardPurchasedPetFood or RewardPurchasedPetXP.
        PopupManager.Instance.Hide(false);
    }

    public void RewardPurchasedPetFood()
    {
        // Adds the whole pending count and then clears it. With nothing pending it adds 0.
        ProfileManager.Instance.AddOrConsumePetFood(mPetFoodToCollect);
        mPetFoodToCollect = 0;
    }

    public void RewardPurchasedPetXP()
    {
        ProfileManager.Instance.AddOrConsumePetXp(mPetXPToCollect);
        mPetXPToCollect = 0;
    }

    /// <summary>
    /// _Product is null when the id is not in the current product list. _PurchaseData is set only
    /// when a receipt is given, so failed results never carry it.
    /// </summary>
    private PurchaseResult CreateResult(string aProductId, bool aIsSuccess, object aError, string aReceipt)
    {
        PurchaseResult lResult = new PurchaseResult();
        lResult.IAPResponse = new IAPResponse();
        lResult.IAPResponse.IsSuccess = aIsSuccess;
        lResult.IAPResponse.Error = aError;
        lResult._Product = GetProduct(aProductId);
        if (aReceipt != null)
        {
            lResult._PurchaseData = new PurchaseData(aReceipt);
        }
        return lResult;
    }

    private void AnswerPurchase(PurchaseResult aResult)
    {
        // The slot is cleared before the call, so the callback may start another purchase without
        // its new callback being wiped. A store event with no pending purchase is dropped.
        UnityAction<PurchaseResult> lCallback = mPurchaseCallback;
        mPurchaseCallback = null;
        if (lCallback != null)
        {
            lCallback(aResult);
        }
    }
    #endregion

    #region IStoreListener
    public void OnInitialized(IStoreController aController, IExtensionProvider aExtensions)
    {
        Debug.Log("IAP : store ready");
        mStoreController = aController;
    }

    public void OnInitializeFailed(InitializationFailureReason aError)
    {
        Debug.LogError("IAP : store failed to start : " + aError);
        // Clearing the flag lets the next AddIAPProducts try to start the store again.
        mIsStoreStarted = false;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs aArgs)
    {
        Product lProduct = aArgs.purchasedProduct;
        Debug.Log("IAP : purchased " + lProduct.definition.id + " (" + lProduct.transactionID + ")");
        // The receipt is parsed only when the product has one.
        AnswerPurchase(CreateResult(lProduct.definition.id, true, null, lProduct.hasReceipt ? lProduct.receipt : null));
        // Complete tells Unity IAP the transaction is finished, so the store does not deliver it
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product aProduct, PurchaseFailureReason aReason)
    {
        Debug.Log("IAP : purchase of " + aProduct.definition.id + " failed : " + aReason);
        AnswerPurchase(CreateResult(aProduct.definition.id, false, aReason, null));
    }
    #endregion
}
