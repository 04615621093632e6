using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UnityIap : MonoBehaviour, IStoreListener
{
    public static UnityIap Instance;

    // UnityIAP objects 
    public static Action<ConfigurationBuilder> OnInit;
    public static IStoreController m_StoreController;          // The Unity Purchasing system.
    public static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public bool IsRequesting;
    public Action OnBuyFailed;
    public Action OnBuyCompleted;
    public Action<string> OnPurchasingComplete ;
    public Action OnRestoreCompleted;
    public Action OnInitComplete;
    public bool IsProcessInit;
    
    #region PRODUCT_ID
    public const string RemoveAdsKey = "com.tormevex.ixralin.remove_ads";
    #endregion

    private string _curProductId;
    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {

        // If we haven't set up the Unity Purchasing Initialize
        if (m_StoreController == null)
        {
            Debug.Log("Init Iap");
            InitializePurchasing();
        }
    }
    
    // Unity IAP
    public void InitializePurchasing()
    {
        if (IsProcessInit || IsInitialized())
        {
            return;
        }
        IsProcessInit = true;
#if UNITY_ANDROID || UNITY_IOS || UNITY_IPHONE
        StandardPurchasingModule.Instance().useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        // remove ads forever
        builder.AddProduct(RemoveAdsKey, ProductType.Consumable);
        
        if (OnInit != null) OnInit(builder);

        Debug.Log("Add Iap key done");
        UnityPurchasing.Initialize(this, builder);
#endif
    }

    #region BUY_PRODUCT
    public void BuyConsumable(string id, Action onBuyCompleted = null, Action onBuyFailed = null)
    {
        if (IsRequesting) return;
        OnBuyCompleted = onBuyCompleted;
        OnBuyFailed = onBuyFailed;
        IsRequesting = true;
        BuyProductID(id);
    }

    public void BuyNonConsumable(string id, Action onBuyCompleted = null, Action onBuyFailed = null)
    {
        if (IsRequesting) return;
        OnBuyCompleted = onBuyCompleted;
        OnBuyFailed = onBuyFailed;
        IsRequesting = true;
        BuyProductID(id);
    }

    public void BuySubscription()
    {

    }
    void BuyProductID(string productId)
    {
        _curProductId = productId;
#if UNITY_ANDROID || UNITY_IOS || UNITY_IPHONE

        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            InitializePurchasing();
        }
#endif

    }

    #endregion
    
    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
#if UNITY_ANDROID || UNITY_IOS || UNITY_IPHONE

        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
		
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                
                if(OnRestoreCompleted != null) OnRestoreCompleted();
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
#endif
        IsRequesting = false;
    }
    

    //  
    // --- IStoreListener
    //

    // Returns `true` if Unity IAP is initialized and ready to make purchases.
    public bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Set Unity IAP store controller
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        IsRequesting = false;
        IsProcessInit = false;
        if (OnInitComplete != null) OnInitComplete();
        
    }
    
    public string GetLocalPrice(string id)
    {
        string price = string.Empty;
        if (m_StoreController != null)
        {
            price = m_StoreController.products.WithID(id).metadata.localizedPriceString ;
        }

        return price;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        IsRequesting = false;
        IsProcessInit = false;
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
            
        bool validPurchase = true; // Presume valid for platforms with no R.V.
        
        if (validPurchase) {
            if (OnPurchasingComplete != null) OnPurchasingComplete(args.purchasedProduct.definition.id);
            if (OnBuyCompleted != null) OnBuyCompleted();
        }
        IsRequesting = false;
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail.
        // Consider sharing this reason with the user
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        if (OnBuyFailed != null) OnBuyFailed();
        IsRequesting = false;
    }

}
