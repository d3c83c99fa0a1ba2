namespace Chanalyzer.Properties
{
    /// <summary>
    /// Chanalyzer's texts. Their values are resources this code base does not hold; each lookup answers
    /// an opaque key of its own (its name).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The crash-report service's address (see <see cref="RalnoVan.ExceptionHandling.RemoteExceptionLogger"/>):
        /// this machine, so that no report leaves it.
        /// </summary>
        internal static string ExceptionReportingServiceBaseAddressUrl => "http://localhost/";
        internal static string SetupFixed_Body => nameof(SetupFixed_Body);
        internal static string FailedToFixSetup_Body => nameof(FailedToFixSetup_Body);
        internal static string FirstRunWindowFormTitleBarText => nameof(FirstRunWindowFormTitleBarText);
        internal static string Exception_WindowTitle => nameof(Exception_WindowTitle);
        internal static string PostExceptionMessage_WindowTitle => nameof(PostExceptionMessage_WindowTitle);

        /// <summary>The status bar's device-state images (not in this code base): blank placeholders.</summary>
        internal static System.Drawing.Image okayImage { get; } = new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Image warningImage { get; } = new System.Drawing.Bitmap(16, 16);
    }
}
