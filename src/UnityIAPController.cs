using System;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Wraps Unity IAP: registers the coin and spin products, starts purchases, and passes results and
/// restores on through events.
/// </summary>
public class UnityIAPController : IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;

    public event MainGameController.DChanged OnPurchased;
    public event MainGameController.DChanged OnFailed;
    public event MainGameController.DChanged OnRestored;

    public UnityIAPController()
    {
       var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // These ids must match the store listings exactly; the store looks up every product by id.
        builder.AddProduct("com.renverex.spades.50000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.150000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.350000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.800000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.2200000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.5spins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.200000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.300000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.700000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.1600000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.spades.4400000coins", ProductType.Consumable);
        // Initialization is asynchronous; until OnInitialized runs, every purchase or restore call
        // stops at the IsInitialized check.
        UnityPurchasing.Initialize(this, builder);
        // Empty handlers keep the events from ever being null, so raising them never throws when
        // nobody has subscribed.
        OnPurchased += (args) =>
        {
            
        };
        OnFailed += (args) =>
        {

        };
        OnRestored += (args) =>
        {

        };
    }

    /// <summary>
    /// itemIndex indexes products.all, whose order comes from the store controller, not from the
    /// list above; an out-of-range index throws before the try block.
    /// </summary>
    public void InitiatePurchase(int itemIndex)
    {
        if (!IsInitialized())
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
            return;
        }
        Debug.Log(controller.products.all.Length);
        var product = controller.products.all[itemIndex];
        try
        {
            if (IsInitialized())
            {

                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    controller.InitiatePurchase(product);
                }
                else
                {
                    Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.LogError("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("BuyProductID: FAIL. Exception during purchase.");
            Debug.LogException(e);
        }

    }

    public void InitiatePurchase(string productId)
    {
        if (!IsInitialized())
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
            return;
        }
        Debug.Log(controller.products.all.Length);
        // WithID returns null for an unknown id, which falls through to the not-available log
        // below.
        var product = controller.products.WithID(productId);
        if (product != null)
            Debug.Log(product.definition.id);
        try
        {
            if (IsInitialized())
            {

                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    controller.InitiatePurchase(product);
                }
                else
                {
                    Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.LogError("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("BuyProductID: FAIL. Exception during purchase.");
            Debug.LogException(e);
        }

    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return controller != null && extensions != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Purchasing has succeeded initializing. Collect our Purchasing references.
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sleeping and retrying.
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // A consumable product has been purchased by this user.

        Debug.Log("Purchase OK: " + args.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + args.purchasedProduct.receipt);
        Debug.Log("Type: " + args.purchasedProduct.definition.type);

  
        // Subscribers get the product id and its receipt string.
        OnPurchased(args.purchasedProduct.definition.id, args.purchasedProduct.receipt);


        // Return a flag indicating wither this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {

        Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.id, p));
        // Subscribers get the product id and the failure reason.
        OnFailed(i.definition.id, p);

    }

    public void RestoreTransactions(params object[] args)
    {
        Debug.Log (" RESTORE TRANSACTIONS");
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.LogError("RestorePurchases FAIL. Not initialized.");
            // Subscribers always get exactly one OnRestored call per restore request, with false
            // here when the store is not ready.
            OnRestored(false);
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = extensions.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // True here means the restore request was accepted; the products themselves come
                // back through ProcessPurchase.
                OnRestored(result);
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            // Off Apple platforms true is reported even though nothing was restored.
            OnRestored(true);
        }
    }
}
