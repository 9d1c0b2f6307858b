using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    // Interface that all native platform clients will implement.
    interface IGoogleMobileAdsBannerClient
    {
        // Creates a BannerView with the specifed width and height in density
        // indpendent points. The ad is anchored to the adPosition specified
        // and above all other views.
        void CreateBannerView(string adUnitId, AdSize adSize,
                              AdPosition position);

        // Loads the specified AdRequest.
        void LoadAd(AdRequest request);

        // Shows the ad by adding it to the window's view hierarchy.
        void ShowBannerView();

        // Hides the ad by removing it from the view window.
        void HideBannerView();

        // Destroys the BannerView freeing all memory used by it.
        void DestroyBannerView();
    }
}
