// Stand-in for Unity IAP's store (UnityEngine.Purchasing): Initialize hands the listener a controller
// with the builder's products; every purchase is answered unpaid (OnPurchaseFailed, PaymentDeclined)
// unless a test has set AnswersPaid.
namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(System.Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// When true, a purchase is answered paid (ProcessPurchase). Default false. Only a test's own
        /// call may set it; no start, setting or data does.
        /// </summary>
        public static bool AnswersPaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, new ProductCollection(builder.Products));
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        class StoreController : IStoreController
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
                if (AnswersPaid)
                {
                    Debug.Log("Purchasing: " + product.definition.id + " paid");
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Debug.Log("Purchasing: " + product.definition.id + " unpaid");
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }

        /// <summary>
        /// Every product here is consumable, which a restore never hands back, so it finds nothing and
        /// reports success.
        /// </summary>
        class ExtensionProvider : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T extension ? extension : default(T);
            }

            public void RestoreTransactions(System.Action<bool> callback)
            {
                callback(true);
            }
        }
    }
}
