/*
 * Checks a command-line hour offset for enterprise expiration; when the offset is nonzero, it
 * compares the shifted current UTC time against a license's expiration.
 */
using RalnoVan.Infrastructure.Windows.CommandLine;
using System;

internal static class LicenseTimeHelper
{
    internal static bool HasCommandLineDuration() => CommandLineParser<CommandLineOptions>.Parse().ItsEnterpriseExpirationTimeAdjustInHours != 0;

    internal static bool IsExpiredWithOffset(RalnoVan.LicenseModule.Models.License license)
    {
        var options = CommandLineParser<CommandLineOptions>.Parse();
        var utcNow = DateTime.UtcNow;
        // The offset moves the clock forward: an adjustment of 48 treats the current time as two
        // days later.
        var customDate = utcNow.Add(new TimeSpan(options.ItsEnterpriseExpirationTimeAdjustInHours, 0, 0));
        return customDate > license.Expiration;
    }
}
