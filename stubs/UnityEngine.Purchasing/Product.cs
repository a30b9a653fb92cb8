// Stand-in for Unity IAP's Product, its definition and its store metadata (no store: blank prices).
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        public string receipt { get; internal set; }

        public string transactionID { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }

        internal Product(string id, ProductType type)
        {
            definition = new ProductDefinition(id, type);
            metadata = new ProductMetadata();
            availableToPurchase = true;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    /// <summary>
    /// Empty in this stub; Unity IAP's ProductMetadata carries the store's localized price, title,
    /// description and currency code.
    /// </summary>
    public class ProductMetadata
    {
    }

    public class ProductCollection
    {
        private readonly List<Product> mProducts = new List<Product>();

        internal void Add(Product product)
        {
            mProducts.Add(product);
        }

        public Product WithID(string id)
        {
            return mProducts.Find(p => p.definition.id == id);
        }
    }
}
