using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface that all native platform clients will implement.
    interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an InterstitialAd.
        void CreateInterstitialAd(string adUnitId);

        // Loads the specified AdRequest.
        void LoadAd(AdRequest request);

        // Returns true if the InterstitialAd is loaded.
        bool IsLoaded();

        // Presents the InterstitialAd if it isLoaded.
        void ShowInterstitial();

        // Destroys the InterstitialAd freeing all memory used by it.
        void DestroyInterstitial();

        /// <summary>
        /// Gives the native client the listener for in-app purchase callbacks and an Android public
        /// key string, alongside the ad it creates.
        /// </summary>
        void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);
    }
}
