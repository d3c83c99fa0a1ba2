namespace RalnoVan.Infrastructure.Windows.Bootup
{
    using System;

    /// <summary>
    /// The names the version view model uses for members of the application information.
    /// </summary>
    public abstract partial class ApplicationInformationBase
    {
        public Version AppVersion => GetVersion();
    }
}
