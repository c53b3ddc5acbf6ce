// Stand-in for Unity IAP (UnityEngine.Purchasing), the store, which is not rebuilt here: it answers
// every purchase unpaid (failed) and prints that answer. Only a test's own call to PayForTest makes it
// pay; the program starts with it unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static bool pays;

        /// <summary>
        /// The listener is told it is ready within this call; Unity IAP answers later, once the
        /// store has replied.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) => listener.OnInitialized(new Store { listener = listener, products = builder.products });

        /// <summary>For tests only: the purchases after this call are paid.</summary>
        public static void PayForTest() => pays = true;

        class Store : IStoreController
        {
            internal IStoreListener listener;
            internal List<Product> products;

            public void InitiatePurchase(string productId)
            {
                Product product = products.Find(p => p.definition.id == productId);
                Console.WriteLine("store: " + productId + (pays ? " paid" : " unpaid, purchase failed"));
                // ProcessPurchase's answer is ignored, so a purchase is never left pending as
                // Unity IAP allows.
                if (pays) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
