// Stand-in for Unity IAP (billing): the store initializes with the products it is given and
// answers every purchase unpaid. Only a test's own call (ApprovePurchases) makes it approve.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }
    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true here; in Unity IAP it is false for products that the store did not return as
        /// purchasable.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }
    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }
    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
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
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class IDs
    {
        /// <summary>
        /// The store-specific IDs are dropped here, so each product keeps its plain id in every
        /// store. Unity IAP maps the id to the one given for the current store.
        /// </summary>
        public void Add(string id, params string[] stores) { }
    }
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }
    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { ids.Add(id); return this; }
    }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(Product product)
            {
                Engine.Later(() =>
                {
                    if (approve) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            public void RestoreTransactions(Action<bool> callback) { Engine.Later(() => callback(true)); }
        }

        static Store store;
        static bool approve;

        /// <summary>For tests only: from now on the store approves purchases.</summary>
        internal static void ApprovePurchases() { approve = true; }
        internal static void Reset() { approve = false; store = null; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var s = new Store { listener = listener };
            foreach (string id in builder.ids) s.products.all.Add(new Product { definition = new ProductDefinition { id = id } });
            store = s;
            // OnInitializeFailed is never called here; Unity IAP calls it when the store cannot
            // initialize.
            Engine.Later(() => listener.OnInitialized(s, s));
        }
    }
}
