// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api: AdSize, AdRequest, BannerView,
// InterstitialAd). There is no ad network here: nothing is ever loaded, so IsLoaded() is false;
// Show and Hide only set whether the banner is shown.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public int width, height;
        public AdSize(int width, int height) { this.width = width; this.height = height; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public readonly string adUnitId;
        public readonly AdSize adSize;
        public readonly object position; // an AdPosition: that enum stays with the plugin's files in src/
        public bool shown;
        public BannerView(string adUnitId, AdSize adSize, object position) { this.adUnitId = adUnitId; this.adSize = adSize; this.position = position; }
        public void LoadAd(AdRequest request) { }
        public void Show() { shown = true; }
        public void Hide() { shown = false; }
    }

    public class InterstitialAd
    {
        public readonly string adUnitId;
        public bool shown;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { }
        public bool IsLoaded() { return false; }
        public void Show() { shown = IsLoaded(); }
    }
}
