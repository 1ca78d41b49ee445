// Stand-in for the app store behind Unity IAP (the store that Unity IAP's FakeStore plays in the
// editor): it knows the products and their prices in US dollars, and answers every purchase as
// unpaid (PaymentDeclined) unless a test's own call has marked that product paid with MarkPaid.
// A paid non-consumable or subscription stays owned (for restores and later starts) until Reset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class FakeStore
    {
        /// <summary>Days a subscription runs from its purchase.</summary>
        public const int SubscriptionDays = 7;

        static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>
        {
            { "gold4000", 0.99m }, { "gold8000x2", 0.99m },
            { "gold13000", 2.99m }, { "gold26000x2", 2.99m },
            { "gold30000", 4.99m }, { "gold60000x2", 4.99m },
            { "gold70000", 9.99m }, { "gold140000x2", 9.99m },
            { "gold200000", 19.99m }, { "gold400000x2", 19.99m },
            { "gold400000", 49.99m }, { "gold800000x2", 49.99m },
            { "crystal6", 1.99m }, { "crystal299", 2.99m }, { "crystal299x2", 2.99m },
            { "crystal20", 4.99m }, { "crystal40x2", 4.99m },
            { "crystal50", 9.99m }, { "crystal100x2", 9.99m },
            { "crystal120", 19.99m }, { "crystal240x2", 19.99m },
            { "crystal400", 49.99m }, { "crystal800x2", 49.99m },
            { "crystal800", 99.99m }, { "crystal1600x2", 99.99m },
            { "removeads", 2.99m },
            { "sub_gold_renewable", 4.99m },
            { "sub_crystal_renewable", 9.99m },
            { "sub_legendary_renewable", 19.99m },
        };

        static readonly HashSet<string> paid = new HashSet<string>();
        static readonly Dictionary<string, DateTime> owned = new Dictionary<string, DateTime>();
        static int nextTransaction = 1;

        static IStoreListener listener;
        static Controller controller;

        /// <summary>Test hook: the next purchase of this product is paid.</summary>
        public static void MarkPaid(string productId)
        {
            paid.Add(productId);
        }

        /// <summary>Test hook: forgets the paid marks and the owned products.</summary>
        public static void Reset()
        {
            paid.Clear();
            owned.Clear();
        }

        internal static bool TryGetPurchaseDate(string productId, out DateTime date)
        {
            return owned.TryGetValue(productId, out date);
        }

        internal static void Initialize(IStoreListener storeListener, List<ProductDefinition> definitions)
        {
            listener = storeListener;
            controller = new Controller();
            foreach (ProductDefinition definition in definitions)
            {
                Product product = new Product(definition);
                decimal price;
                if (prices.TryGetValue(definition.id, out price))
                {
                    product.availableToPurchase = true;
                    product.metadata.localizedPrice = price;
                    product.metadata.localizedPriceString = price.ToString("0.00", CultureInfo.InvariantCulture) + "$";
                    product.metadata.isoCurrencyCode = "USD";
                }
                if (owned.ContainsKey(definition.id))
                {
                    product.receipt = Receipt(product);
                }
                controller.products.list.Add(product);
            }
            // Runs even when no listed product is available; in that case Unity IAP calls
            // OnInitializeFailed with NoProductsAvailable instead.
            listener.OnInitialized(controller, new Extensions());
        }

        static string Receipt(Product product)
        {
            product.transactionID = "fake." + nextTransaction++;
            return "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
        }

        static void Purchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!paid.Remove(product.definition.id))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            if (product.definition.type != ProductType.Consumable)
            {
                owned[product.definition.id] = DateTime.UtcNow;
            }
            product.receipt = Receipt(product);
            // The listener's answer is not read. Unity IAP keeps a purchase answered Pending and
            // hands it to ProcessPurchase again at the next initialization; this stub never does.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        class Controller : IStoreController
        {
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(Product product) { Purchase(product); }
            public void InitiatePurchase(string productId) { Purchase(products.WithID(productId)); }
        }

        class Extensions : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            /// <summary>Hands the owned products to the listener again.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                foreach (Product product in controller.products.list.Where(p => owned.ContainsKey(p.definition.id)))
                {
                    product.receipt = Receipt(product);
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                callback(true);
            }
        }
    }
}
