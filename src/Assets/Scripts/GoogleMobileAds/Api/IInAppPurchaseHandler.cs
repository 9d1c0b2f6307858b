/*
 * Declares what an app supplies for in-app purchases: a public key, SKU validation and a
 * finished-purchase callback.
 */
namespace GoogleMobileAds.Api
{
    public interface IInAppPurchaseHandler
    {
        string AndroidPublicKey { get; }

        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);
    }
}
