namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Denotes the initialization state of an AdapterStatus. Useful for determining whether an ad
    /// network is ready to service ad requests.
    /// </summary>
    public enum AdapterState
    {
        /// <summary>
        /// The adapter is not ready.
        /// </summary>
        NotReady,

        /// <summary>
        /// The adapter is initialized and ready.
        /// </summary>
        Ready
    }
}
