/*
 * Registers one non-consumable product with Unity Purchasing on start and keeps the store
 * controller once initialization succeeds. Callers can then start that purchase, and a processed
 * purchase of that product turns ads off through the ColorJumpManager singleton.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public const string removeAds = "remove_ads";

    IStoreController store;

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeAds, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyRemoveAds()
    {
        // Until OnInitialized runs, store is null and this call does nothing.
        store?.InitiatePurchase(removeAds);
    }

    public void OnInitialized(IStoreController controller)
    {
        store = controller;
    }

    /// <summary>
    /// Only a paid purchase removes the ads.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (e.purchasedProduct.definition.id == removeAds)
        {
            ColorJumpManager.Instance.NoAds();
        }
        // Purchases of any other product id are also reported as Complete.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A failed purchase changes nothing.
    }
}
