using System.Collections.Generic;
using System.Globalization;

namespace RalnoVan.LicenseModule.Helpers
{
    /// <summary>
    /// The activation state of a licence key as the licence survey value stores it, written from its
    /// one caller (LocalLicenseStorageService): the number of the key's activations, written out.
    /// </summary>
    internal static class RemoteResponseHandler
    {
        internal static int ConvertLicenseStatusToInt(List<int> activationIds)
        {
            return activationIds.Count;
        }

        internal static string GetLicenseStatusMessages()
        {
            return "{0} activation(s)";
        }

        internal static string BuildLicenseStatusForNetSurvey(ref int status, string statusMessage)
        {
            return string.Format(CultureInfo.InvariantCulture, statusMessage, status);
        }
    }
}
