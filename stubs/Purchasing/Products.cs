// Stand-in for Unity IAP's product types (UnityEngine.Purchasing): the configuration builder, products
// and the enums the store answers with.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum FakeStoreUIMode
    {
        Default,
        StandardUser,
        DeveloperUser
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

    public class StandardPurchasingModule
    {
        private static StandardPurchasingModule s_Instance;

        /// <summary>
        /// Nothing in this stub reads it; in Unity IAP it sets the fake store's dialog mode.
        /// </summary>
        public FakeStoreUIMode useFakeStoreUIMode;

        public static StandardPurchasingModule Instance()
        {
            if (s_Instance == null)
            {
                s_Instance = new StandardPurchasingModule();
            }
            return s_Instance;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        /// <summary>
        /// Always the id here; Unity IAP can give a product another id per store.
        /// </summary>
        public string storeSpecificId => id;
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The stand-in store knows no prices, so this is empty.
        /// </summary>
        public string localizedPriceString => string.Empty;
    }

    public class Product
    {
        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true here; in Unity IAP it depends on what the store reports.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        private readonly List<Product> _products = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                _products.Add(new Product(definition));
            }
        }

        public Product WithID(string id)
        {
            return _products.Find(p => p.definition.id == id);
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        /// <summary>
        /// The module is ignored here, whereas Unity IAP builds its store configuration from the
        /// modules passed in.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// A second product with the same id is ignored.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!Products.Exists(p => p.id == id))
            {
                Products.Add(new ProductDefinition(id, type));
            }
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }
}
