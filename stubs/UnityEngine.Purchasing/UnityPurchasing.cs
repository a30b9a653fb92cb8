// Stand-in for Unity IAP (billing, no store): Initialize answers on the next frame; a purchase is declined unless a test approved it.
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        private static string sApprovedReceipt;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener);
            foreach (Product product in builder.Products)
            {
                controller.products.Add(product);
            }
            StubRuntime.Post(() =>
            {
                if (builder.Products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
                else
                {
                    listener.OnInitialized(controller, controller);
                }
            });
        }

        // For tests only: the next InitiatePurchase succeeds with this receipt (used once).
        public static void StubApproveNextPurchase(string receiptJson)
        {
            sApprovedReceipt = receiptJson;
        }

        private class StoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener mListener;

            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener)
            {
                mListener = listener;
                products = new ProductCollection();
            }

            public void InitiatePurchase(Product product)
            {
                // No store is asked. The receipt set by StubApproveNextPurchase is taken and
                // cleared at the call, so one approval covers only the next purchase. Without it,
                // the purchase is declined one frame later.
                string receipt = sApprovedReceipt;
                sApprovedReceipt = null;
                string id = product == null ? "null" : product.definition.id;
                StubRuntime.Post(() =>
                {
                    if (product == null)
                    {
                        Debug.Log("[IAP] purchase " + id + " -> unavailable");
                        mListener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                    }
                    else if (receipt == null)
                    {
                        Debug.Log("[IAP] purchase " + id + " -> declined");
                        mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    }
                    else
                    {
                        Debug.Log("[IAP] purchase " + id + " -> approved");
                        product.receipt = receipt;
                        product.transactionID = (string)JObject.Parse(receipt)["TransactionID"];
                        mListener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                });
            }
        }
    }
}
