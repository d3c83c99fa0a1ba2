namespace RalnoVan.LicenseModule.Services
{
    /// <summary>
    /// The result of <see cref="TurboActivate.IsGenuine()"/>
    /// </summary>
    /// <remarks>
    /// After calling <see cref="TurboActivate.IsGenuine()"/>, you should call <see cref="TurboActivate.GetLastMinutesValid()"/> to see how many minutes
    /// the <see cref="IsGenuineResult"/> will be valid for. 
    /// </remarks>
    public enum IsGenuineResult
    {
        /// <summary>
        /// The user's license is valid.
        /// </summary>
        Genuine,

        /// <summary>
        /// The user's license is valid but the features have changed (e.g. downgrade).
        /// </summary>
        /// <seealso cref="TurboActivate.GetPreviousFeatureFlags()"/>
        GenuineFeaturesChanged,

        /// <summary>
        /// The user's parameters (e.g. product key) were wrongly formed, or not given at all.
        /// </summary>
        NotGenuine,

        /// <summary>
        /// The user's license may be valid, but we cannot continue processing anymore because we believe the
        /// user to be in an unsupported virtual machine.
        /// </summary>
        NotGenuineInVM,

        /// <summary>
        /// A connection to the servers couldn't be established after multiple tries.
        /// </summary>
        InternetError
    }
}
