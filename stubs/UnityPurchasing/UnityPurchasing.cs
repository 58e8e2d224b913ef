// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store whose products cost 0.99, 1.99, ... USD in the order they were added; answers at the next frame. A purchase is unpaid (UserCancelled) unless a test sets StoreStub.PayNext.
using System.Collections.Generic;
using CI.HttpClient.Core;

namespace UnityEngine.Purchasing
{
    // Test hook: only a test sets PayNext = true; the next InitiatePurchase is then paid and PayNext resets.
    public static class StoreStub
    {
        public static bool PayNext;
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        UserCancelled,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string localizedTitle;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (products.WithID(id) == null)
            {
                decimal price = products.all.Count + 0.99m;
                products.all.Add(new Product
                {
                    definition = new ProductDefinition { id = id, storeSpecificId = id },
                    metadata = new ProductMetadata { localizedPrice = price, localizedTitle = id, isoCurrencyCode = "USD" },
                    availableToPurchase = true
                });
            }
            return this;
        }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                bool paid = StoreStub.PayNext;
                StoreStub.PayNext = false;
                Debug.Log("[IAP] InitiatePurchase " + product.definition.id + " " + product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode + (paid ? ": paid" : ": not paid (user cancelled)"));
                MainThreadDispatcher.NextFrame(() =>
                {
                    if (paid)
                    {
                        // The returned PurchaseProcessingResult is discarded. Unity IAP keeps a
                        // Pending purchase open until it is confirmed; this stub does not.
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    else
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    }
                });
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("[IAP] Initialize with " + builder.products.all.Count + " products");
            var store = new Store { listener = listener, products = builder.products };
            // This stub never calls OnInitializeFailed, even when no products were added. Unity
            // IAP reports a failure through that callback.
            MainThreadDispatcher.NextFrame(() => listener.OnInitialized(store, store));
        }
    }
}
