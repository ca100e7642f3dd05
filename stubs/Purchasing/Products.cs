// Stand-in for Unity IAP's product types (UnityEngine.Purchasing): Product, ProductDefinition, ProductMetadata,
// PurchaseEventArgs. The stand-in store has no catalogue of prices, so the price is 0 with no currency.
namespace UnityEngine.Purchasing
{
    /// <summary>A product's id and type as the game configured it.</summary>
    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            Type = type;
        }

        public string id { get; private set; }
        internal ProductType Type { get; private set; }
    }

    /// <summary>What the store says about a product.</summary>
    public class ProductMetadata
    {
        public string isoCurrencyCode { get { return string.Empty; } }
        public decimal localizedPrice { get { return 0m; } }
    }

    /// <summary>A product the store sells.</summary>
    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
    }

    /// <summary>A completed purchase handed to IStoreListener.ProcessPurchase.</summary>
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}
