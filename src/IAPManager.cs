/*
 * The in-app store. InitializePurchasing lists, once, the products of the IAPProductCatalog
 * resource ({"products": [{"id": ...}]}) with Unity IAP. A purchase the store reports paid goes to
 * the listener set by SetPurchasedListener; a failed one is logged and its message phrase goes to
 * the failure listener of BuyProduct.
 */
using System;
using BRIVETO.Json;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : IStoreListener
{
    private const string CatalogPath = "IAPProductCatalog";

    private static IAPManager _instance;

    private IStoreController _storeController;
    private bool _initializing;
    private Action<Product> _purchasedListener;
    private Action<string> _failedListener;

    public static IAPManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAPManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Replaces the listener set before.
    /// </summary>
    public void SetPurchasedListener(Action<Product> listener)
    {
        _purchasedListener = listener;
    }

    /// <summary>
    /// Does nothing while the store is initialized or being initialized.
    /// </summary>
    public void InitializePurchasing()
    {
        if (_storeController != null || _initializing)
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        TextAsset catalog = Resources.Load<TextAsset>(CatalogPath);
        if (catalog != null)
        {
            JsonReader products = new JsonReader(catalog.text).Get("products");
            for (int i = 0, count = products != null ? products.Count : 0; i < count; i++)
            {
                builder.AddProduct(products.Get(i).GetString("id"), ProductType.Consumable);
            }
        }

        _initializing = true;
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// The store's price of the product in the player's currency; empty before the store is
    /// initialized or for a product it does not sell.
    /// </summary>
    public string GetLocalizePrice(string productId)
    {
        Product product = _storeController != null ? _storeController.products.WithID(productId) : null;
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }

    /// <summary>
    /// Asks the store to buy the product. A paid one goes to the purchased listener; a failure
    /// gives failed the message phrase to show.
    /// </summary>
    public void BuyProduct(string productId, Action<string> failed)
    {
        _failedListener = failed;
        if (_storeController == null)
        {
            Fail("shop.iap.not_ready");
            return;
        }
        _storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _initializing = false;
        _storeController = controller;
        Debug.Log("IAP initialized with " + controller.products.all.Length + " products");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        _initializing = false;
        Debug.LogWarning("IAP initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (_purchasedListener != null)
        {
            _purchasedListener(e.purchasedProduct);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.LogWarning("IAP purchase failed: " + (product != null ? product.definition.id : "unknown product") + ", " + reason);
        Fail(reason == PurchaseFailureReason.UserCancelled ? "shop.iap.cancelled" : "shop.iap.failed");
    }

    private void Fail(string phrase)
    {
        Action<string> failed = _failedListener;
        _failedListener = null;
        if (failed != null)
        {
            failed(phrase);
        }
    }
}
