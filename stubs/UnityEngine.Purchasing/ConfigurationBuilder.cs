// Stand-in for Unity IAP's ConfigurationBuilder and StandardPurchasingModule: collects the products to sell.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule sInstance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return sInstance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        /// <summary>
        /// The module is ignored in this stub; Unity IAP builds the store configuration from it.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new Product(id, type));
            return this;
        }
    }
}
