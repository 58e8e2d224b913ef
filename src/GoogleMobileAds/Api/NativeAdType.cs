namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Google native custom template.
        /// </summary>
        CustomTemplate = 0,
    };
}
