namespace GoogleMobileAds.Common
{
    // A ad listenter interface that all native platform clients will implement.
    interface IAdListener
    {
        // Fire the Ad Loaded event.
        void FireAdLoaded();

        // Fire the Ad Failed to Load event.
        void FireAdFailedToLoad(string message);

        // Fire the Ad Opened event.
        void FireAdOpened();

        // Fire the Ad Closing event.
        void FireAdClosing();

        // Fire the Ad Closed event.
        void FireAdClosed();

        // Fire the Ad Left Application event.
        void FireAdLeftApplication();
    }
}
