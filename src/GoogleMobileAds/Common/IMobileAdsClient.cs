/*
 * Contract for setup of the whole ads SDK: initialize with an app id, set the app's volume or mute
 * it, and set the iOS background pause.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
