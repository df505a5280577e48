// Stand-in for Unity's purchasing package, a billing service: the store answers unpaid. Purchases
// are declined, a restore finds nothing, the app receipt is empty and cannot be refreshed. Only a
// test's own call makes a paid Product, with a receipt in this store's JSON form
// ({"productId": ..., and "autoRenewing" / "expired" where the store knows them}).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Each callback here runs synchronously inside the call that causes it, before that call
    /// returns, whereas Unity's purchasing reports initialization and purchases later,
    /// asynchronously.
    /// </summary>
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum Result
    {
        True,
        False,
        Unsupported
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : class;
    }

    public interface IAppleExtensions
    {
        void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
        void RestoreTransactions(Action<bool> callback);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
    }

    public interface IAppleConfiguration
    {
        string appReceipt { get; }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = storeSpecificId = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition;
        // Null for a product that was not paid for.
        public string receipt;

        public Product(ProductDefinition definition, string receipt)
        {
            this.definition = definition;
            this.receipt = receipt;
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

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder : IAppleConfiguration
    {
        internal List<ProductDefinition> m_products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : class
        {
            return this as T;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_products.Add(new ProductDefinition(id, type));
            return this;
        }

        public string appReceipt { get { return string.Empty; } }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.m_products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StandInStore store = new StandInStore(listener, builder.m_products);
            listener.OnInitialized(store, store);
        }
    }

    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        IStoreListener m_listener;
        List<ProductDefinition> m_products;

        public StandInStore(IStoreListener listener, List<ProductDefinition> products)
        {
            m_listener = listener;
            m_products = products;
        }

        public void InitiatePurchase(string productId)
        {
            ProductDefinition definition = m_products.Find(p => p.id == productId);
            if (definition == null)
            {
                m_listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
            }
            else
            {
                m_listener.OnPurchaseFailed(new Product(definition, null), PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : class
        {
            return this as T;
        }

        public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback)
        {
            errorCallback();
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }

        public Dictionary<string, string> GetIntroductoryPriceDictionary()
        {
            // Always empty, while Unity's Apple extension fills this with introductory-price
            // entries keyed by product id.
            return new Dictionary<string, string>();
        }
    }

    public class StoreSubscriptionInfoNotSupportedException : Exception
    {
        public StoreSubscriptionInfoNotSupportedException(string message) : base(message)
        {
        }
    }

    public class SubscriptionInfo
    {
        string m_productId;
        Result m_autoRenewing, m_expired;

        internal SubscriptionInfo(string productId, Result autoRenewing, Result expired)
        {
            m_productId = productId;
            m_autoRenewing = autoRenewing;
            m_expired = expired;
        }

        public string getProductId() { return m_productId; }
        public Result isAutoRenewing() { return m_autoRenewing; }
        public Result isExpired() { return m_expired; }
    }

    public class SubscriptionManager
    {
        Product m_product;

        public SubscriptionManager(Product product, string introJson)
        {
            // The introductory-price JSON is ignored, so this stub's SubscriptionInfo has no
            // introductory-price data, while Unity's SubscriptionManager reads it.
            m_product = product;
        }

        // Read from the product's receipt; what the receipt does not say is Unsupported.
        public SubscriptionInfo getSubscriptionInfo()
        {
            if (string.IsNullOrEmpty(m_product.receipt))
            {
                throw new StoreSubscriptionInfoNotSupportedException("No receipt for " + m_product.definition.id);
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(m_product.receipt))
                {
                    JsonElement root = doc.RootElement;
                    return new SubscriptionInfo(root.GetProperty("productId").GetString(), read(root, "autoRenewing"), read(root, "expired"));
                }
            }
            catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
            {
                throw new StoreSubscriptionInfoNotSupportedException("Unreadable receipt for " + m_product.definition.id);
            }
        }

        static Result read(JsonElement root, string name)
        {
            JsonElement value;
            if (!root.TryGetProperty(name, out value)) return Result.Unsupported;
            return value.GetBoolean() ? Result.True : Result.False;
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public static class AppleTangle
    {
        // No certificate ships with this build.
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleValidator
    {
        byte[] m_rootCertificate;

        public AppleValidator(byte[] appleRootCertificate)
        {
            m_rootCertificate = appleRootCertificate;
        }

        // Without a root certificate no receipt can be trusted.
        public AppleReceipt Validate(byte[] receiptData)
        {
            // The receipt bytes are ignored and every call throws, while Unity's validator returns
            // the parsed AppleReceipt when the receipt's signature checks out against the root
            // certificate.
            throw new IAPSecurityException(m_rootCertificate.Length == 0 ? "No root certificate" : "Receipt signature not verifiable");
        }
    }

    public class AppleReceipt
    {
        public string bundleID;
        public DateTime receiptCreationDate;
        public DateTime expirationDate;
        public AppleInAppPurchaseReceipt[] inAppPurchaseReceipts;
    }

    public class AppleInAppPurchaseReceipt
    {
        public string originalTransactionIdentifier;
        public string productID;
        public string transactionID;
        public DateTime purchaseDate;
        public DateTime originalPurchaseDate;
        public DateTime cancellationDate;
        public DateTime subscriptionExpirationDate;
        public int isFreeTrial;
        public int isIntroductoryPricePeriod;
        public int productType;
        public int quantity;
    }
}
