namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents specific options for communicating a user's gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Gender is specified as male.
        /// </summary>
        Male,

        /// <summary>
        /// Gender is specified as female.
        /// </summary>
        Female
    }
}
