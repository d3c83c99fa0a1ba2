using RalnoVan.Infrastructure.Windows.CommandLine;
using System;

internal static class LicenseTimeHelper
{
    internal static bool HasCommandLineDuration() => CommandLineOptions.Instance.DaysToAdd != 0;

    internal static bool IsExpiredWithOffset(RalnoVan.LicenseModule.Models.License license)
    {
        var options = CommandLineOptions.Instance;
        var utcNow = DateTime.UtcNow;
        var customDate = utcNow.Add(new TimeSpan(options.DaysToAdd, 0, 0));
        return customDate > license.Expiration;
    }
}
