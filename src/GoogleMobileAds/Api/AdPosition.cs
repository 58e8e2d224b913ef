namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Position constants for Google mobile ads view.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positions Google ads view at top of screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Positions Google ads view at bottom of screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Positions Google ads view at top-left of screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Positions Google ads view at top-right of screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Positions Google ads view at bottom-left of screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Positions Google ads view at bottom-right of screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Positions Google ads view at center of screen.
        /// </summary>
        Center
    }
}
