// Stand-in for Unity IAP (UnityEngine.Purchasing): the store lists the configured products with
// the prices of Resources/IAPProductCatalog.json and answers every purchase as unpaid
// (PaymentDeclined); no purchase ever succeeds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Engine;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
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

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    /// <summary>
    /// Holds only the price string; Unity's metadata also carries the numeric price, currency code,
    /// title and description.
    /// </summary>
    public class ProductMetadata
    {
        public ProductMetadata(string priceString)
        {
            localizedPriceString = priceString;
        }

        public string localizedPriceString { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }

        // Nothing is ever bought, so there is never a receipt.
        public string receipt { get { return null; } }
        public string transactionID { get { return null; } }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        public Product[] all
        {
            get { return _products.ToArray(); }
        }

        public Product WithID(string id)
        {
            return _products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored here; Unity uses them to pick the store the purchases go to.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public HashSet<ProductDefinition> products
        {
            get { return new HashSet<ProductDefinition>(_products); }
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (_products.All(p => p.id != id))
            {
                _products.Add(new ProductDefinition(id, type));
            }
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // On the next frame: OnInitialized with the products (those missing from the catalog are
        // unavailable), or OnInitializeFailed(NoProductsAvailable) when none is available.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Dictionary<string, JObject> catalog = ReadCatalog();
            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                if (catalog.TryGetValue(definition.id, out JObject item))
                {
                    decimal price = item.Value<decimal?>("price") ?? 0;
                    // A fixed dollar format rather than the store's localized string: a catalog
                    // price of 0.99 shows as $0.99, and an entry without a price as $0.00.
                    string priceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
                    var metadata = new ProductMetadata(priceString);
                    products.Add(new Product(definition, metadata, true));
                }
                else
                {
                    products.Add(new Product(definition, new ProductMetadata(""), false));
                }
            }
            MainThread.Post(() =>
            {
                if (products.Any(p => p.availableToPurchase))
                {
                    listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
                }
                else
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
            });
        }

        // IAPProductCatalog.json in the Resources folder ($GAME_RESOURCES_DIR, else <app>/Resources):
        // {"products": [{"id", "price" (US dollars), "title", "description"}]}.
        private static Dictionary<string, JObject> ReadCatalog()
        {
            string root = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(AppContext.BaseDirectory, "Resources");
            }
            string path = Path.Combine(root, "IAPProductCatalog.json");
            var catalog = new Dictionary<string, JObject>();
            if (!File.Exists(path))
            {
                return catalog;
            }
            var items = JObject.Parse(File.ReadAllText(path))["products"] as JArray ?? new JArray();
            foreach (JObject item in items.OfType<JObject>())
            {
                catalog[item.Value<string>("id")] = item;
            }
            return catalog;
        }

        private sealed class StoreController : IStoreController
        {
            private readonly IStoreListener _listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                // Where a real store would ask the player to pay, a known available product fails
                // as PaymentDeclined and anything else, null included, as ProductUnavailable, on
                // the next frame.
                bool known = product != null && products.WithID(product.definition.id) != null && product.availableToPurchase;
                MainThread.Post(() => _listener.OnPurchaseFailed(product, known ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable));
            }

            public void InitiatePurchase(string productId)
            {
                InitiatePurchase(products.WithID(productId));
            }
        }

        private sealed class ExtensionProvider : IExtensionProvider
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                // Always null here; Unity gives the store's own extension object for a type that
                // store supports.
                return default(T);
            }
        }
    }
}
