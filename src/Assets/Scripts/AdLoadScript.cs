/*
 * On Awake, builds a bottom banner and an interstitial for the configured unit ids and starts
 * loading both. Both are kept in public fields for other scripts.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdLoadScript : MonoBehaviour {
	public string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
	public string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	[HideInInspector] public BannerView bannerView;
	[HideInInspector] public InterstitialAd interstitial;

	void Awake () {
		bannerView = new BannerView (bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd (new AdRequest.Builder ().Build ());
		interstitial = new InterstitialAd (interstitialAdUnitId);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}
}
