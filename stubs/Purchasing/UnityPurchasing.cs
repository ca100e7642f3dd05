// Stand-in for Unity IAP's setup and store (UnityEngine.Purchasing: UnityPurchasing, ConfigurationBuilder,
// StandardPurchasingModule): the billing stand-in. Initialize answers OnInitialized next frame (through
// UnityEngine.Host.Post) with the configured products; every InitiatePurchase answers OnPurchaseFailed with
// PaymentDeclined unless StandInStore.AnswerPaid (set only by a test's own call), in which case
// ProcessPurchase is called. RestoreTransactions hands back, through ProcessPurchase, only non-consumables
// paid for that way in this world (kept in memory), then answers true.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>The standard store module.</summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    /// <summary>The products the game wants to sell.</summary>
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    /// <summary>Starts the store.</summary>
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStoreController controller = new StandInStoreController(listener, builder.definitions);
            Host.Post(() => listener.OnInitialized(controller, controller));
        }
    }

    /// <summary>The stand-in store's controller and extensions.</summary>
    internal class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Non-consumables paid for in this world.</summary>
        private static readonly HashSet<string> Owned = new HashSet<string>();

        static StandInStoreController() { Host.WorldReset += Owned.Clear; }

        private readonly IStoreListener listener;
        private readonly List<Product> products = new List<Product>();

        internal StandInStoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            foreach (ProductDefinition d in definitions)
            {
                if (Find(d.id) == null) products.Add(new Product(d));
            }
        }

        private Product Find(string id)
        {
            foreach (Product p in products)
            {
                if (p.definition.id == id) return p;
            }
            return null;
        }

        /// <summary>Declined unless StandInStore.AnswerPaid; a paid purchase goes to ProcessPurchase.</summary>
        public void InitiatePurchase(string productId)
        {
            Product product = Find(productId);
            if (product == null)
            {
                // As Unity IAP does, an unknown product is only logged.
                Debug.LogWarning("Unable to purchase unknown product with id: " + productId);
                return;
            }
            if (!StandInStore.AnswerPaid)
            {
                Host.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                return;
            }
            if (product.definition.Type != ProductType.Consumable) Owned.Add(product.definition.id);
            Host.Post(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        /// <summary>Hands back owned non-consumables through ProcessPurchase, then answers true.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            List<Product> restored = new List<Product>();
            foreach (Product p in products)
            {
                if (Owned.Contains(p.definition.id)) restored.Add(p);
            }
            Host.Post(() =>
            {
                foreach (Product p in restored) listener.ProcessPurchase(new PurchaseEventArgs(p));
                if (callback != null) callback(true);
            });
        }
    }
}
