using System;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class PurchaseData
{
    /// <summary>
    /// A struct to store a successful receipt for an Apple App Store
    /// transaction in platform specific format.
    /// </summary>
    public class ApplePurchaseData
    {
        /// <summary>
        /// The Apple App Store successful receipt struct.
        /// </summary>
        [Serializable]
        public struct ApplePurchaseReceipt
        {
            /// <summary>
            /// The store.
            /// </summary>
            public string Store;

            /// <summary>
            /// The transaction identifier.
            /// </summary>
            public string TransactionID;

            /// <summary>
            /// The payload.
            /// </summary>
            public string Payload;
        }
    }

    /// <summary>
    /// A struct to store a successful receipt for a Google Play transaction
    /// in platform specific format.
    /// </summary>
    public class GooglePurchaseData
    {
        /// <summary>
        /// The Google Play successful reciept payload struct.
        /// </summary>
        [Serializable]
        public struct GooglePurchasePayload
        {
            /// <summary>
            /// The raw json.
            /// </summary>
            public string json;

            /// <summary>
            /// The signature.
            /// </summary>
            public string signature;
        }

        /// <summary>
        /// The Google Play successful reciept struct.
        /// </summary>
        [Serializable]
        public struct GooglePurchaseReceipt
        {
            /// <summary>
            /// The store.
            /// </summary>
            public string Store;

            /// <summary>
            /// The transaction identifier.
            /// </summary>
            public string TransactionID;

            /// <summary>
            /// The payload.
            /// </summary>
            public string Payload;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PurchaseData"/> class. Based
    /// on the receipt passed in (in JSON format), the receipt copies
    /// the required data to IAPSignature, IAPData and IAPStore.
    /// </summary>
    /// <param name="aReceipt">Receipt.</param>
    public PurchaseData(string aReceipt)
    {
        // JsonFx reads only Store here to choose the platform parser; any other store leaves all
        // three fields null.
        Receipt r = JsonReader.Deserialize<Receipt>(aReceipt);
        if (r.Store == IAPStoreName.GooglePlay.ToString())
        {
            // Google receipts nest a second JSON string in Payload, so it is parsed twice: once
            // for the receipt and once for the payload.
            var gpr = JsonUtility.FromJson<GooglePurchaseData.GooglePurchaseReceipt>(aReceipt);
            var gpp = JsonUtility.FromJson<GooglePurchaseData.GooglePurchasePayload>(gpr.Payload);
            IAPStore = IAPStoreName.GooglePlay.ToString();
            // The signature and raw json are sent separately so the server can verify the json
            // against the signature.
            IAPSignature = gpp.signature;
            IAPData = gpp.json;
        }
        else if (r.Store == IAPStoreName.AppleAppStore.ToString())
        {
            // Apple receipts have no separate signature, so the whole Payload is sent as the
            // signature and IAPData stays null.
            var apr = JsonUtility.FromJson<PurchaseData.ApplePurchaseData.ApplePurchaseReceipt>(aReceipt);
            IAPStore = IAPStoreName.AppleAppStore.ToString();
            IAPSignature = apr.Payload;
            IAPData = null;
        }
    }

    /// <summary>
    /// Set only by the constructor; the server validation request reads these three values.
    /// </summary>
    public string IAPStore;
    public string IAPSignature;
    public string IAPData;
}
