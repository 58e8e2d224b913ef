/*
 * Contract for a native ad loader: LoadAd takes an AdRequest, and results come back through a
 * failure event or a custom-template loaded event.
 */
namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a Native Ad.
        void LoadAd(AdRequest request);
    }
}
