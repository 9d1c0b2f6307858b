namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents specific options for an AdViews position on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// The top center position.
        /// </summary>
        Top,

        /// <summary>
        /// The bottom center position.
        /// </summary>
        Bottom,

        /// <summary>
        /// The top left position.
        /// </summary>
        TopLeft,

        /// <summary>
        /// The top right position.
        /// </summary>
        TopRight,

        /// <summary>
        /// The bottom left position.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// The bottom right position.
        /// </summary>
        BottomRight
    };
}
