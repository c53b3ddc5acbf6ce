using UnityEngine;

/// <summary>
/// Holds the remove-ads purchase entry point used by the no-ads button.
/// </summary>
public class IAPManager : MonoBehaviour
{
    public void BuyRemoveAds()
    {
    }
}
