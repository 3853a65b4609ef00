// Stand-in for Unity IAP (UnityEngine.Purchasing): initialises at once with the products the code declares, and every
// purchase answers unpaid (OnPurchaseFailed with PaymentDeclined). Only a test may set StandInStore.AnswerPaid, and even
// then the purchase only reaches ProcessPurchase with an unsigned receipt: the game's own receipt check still applies.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing {
    public enum InitializationFailureReason {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult {
        Complete,
        Pending
    }

    public interface IPurchasingModule {
    }

    public abstract class AbstractPurchasingModule : IPurchasingModule {
    }

    public class StandardPurchasingModule : AbstractPurchasingModule {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() {
            return instance;
        }
    }

    public class ConfigurationBuilder {
        internal readonly List<KeyValuePair<string, KeyValuePair<ProductType, IDs>>> declared = new List<KeyValuePair<string, KeyValuePair<ProductType, IDs>>>();

        /// <summary>
        /// Both modules are ignored; in Unity IAP the builder's store configuration comes from the
        /// modules passed here.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) {
            declared.Add(new KeyValuePair<string, KeyValuePair<ProductType, IDs>>(id, new KeyValuePair<ProductType, IDs>(type, storeIDs)));
            return this;
        }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct) {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreExtension {
    }

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    // The stand-in store's switches, for tests only.
    public static class StandInStore {
        // False: every purchase is declined. Nothing in the game or the player sets it.
        public static bool AnswerPaid = false;
        // The price every product shows.
        public static string PriceString = "$0.01";
    }

    public static class UnityPurchasing {
        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions {
            readonly IStoreListener listener;
            readonly ProductCollection collection;

            public Store(IStoreListener listener, ProductCollection collection) {
                this.listener = listener;
                this.collection = collection;
            }

            public ProductCollection products { get { return collection; } }

            public void InitiatePurchase(Product product) {
                if (product == null || collection.WithID(product.definition.id) == null) {
                    Debug.Log("UnityPurchasing: unknown product");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!StandInStore.AnswerPaid) {
                    Debug.Log("UnityPurchasing: payment declined for " + product.definition.id);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                string transaction = Guid.NewGuid().ToString("N");
                string json = JsonSerializer.Serialize(new Dictionary<string, object> { { "orderId", transaction }, { "productId", product.definition.storeSpecificId } });
                string payload = JsonSerializer.Serialize(new Dictionary<string, object> { { "json", json }, { "signature", string.Empty } });
                product.receipt = JsonSerializer.Serialize(new Dictionary<string, object> { { "Store", StoreName() ?? "fake" }, { "TransactionID", transaction }, { "Payload", payload } });
                Debug.Log("UnityPurchasing: paid for " + product.definition.id);
                // The returned Complete or Pending is ignored here; Unity IAP keeps a Pending
                // purchase open and delivers it again until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension {
                if (this is T) return (T)(object)this;
                return default(T);
            }

            // Nothing was ever bought here, so nothing is restored.
            public void RestoreTransactions(Action<bool> callback) {
                if (callback != null) callback(true);
            }
        }

        static string StoreName() {
            switch (Application.platform) {
                case RuntimePlatform.Android: return "GooglePlay";
                case RuntimePlatform.IPhonePlayer: return "AppleAppStore";
                case RuntimePlatform.OSXPlayer: return "MacAppStore";
                default: return null;
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            if (builder.declared.Count == 0) {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            string store = StoreName();
            List<Product> products = new List<Product>();
            foreach (KeyValuePair<string, KeyValuePair<ProductType, IDs>> entry in builder.declared) {
                string storeId = entry.Value.Value != null ? entry.Value.Value.IdFor(store) : null;
                products.Add(new Product(new ProductDefinition(entry.Key, storeId ?? entry.Key, entry.Value.Key), new ProductMetadata(StandInStore.PriceString)));
            }
            Store controller = new Store(listener, new ProductCollection(products.ToArray()));
            Debug.Log("UnityPurchasing: initialised with " + products.Count + " products");
            listener.OnInitialized(controller, controller);
        }
    }
}
