using System.Globalization;

namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// The application values under the names the license service reads.
    /// </summary>
    public partial class ApplicationRegistrationInfo
    {
        public string ApplicationName { get { return ItsApplicationName; } }

        public string ProductName { get { return ItsApplicationName; } }

        /// <summary>
        /// The licence response the registration window shows beside the application; null until set.
        /// </summary>
        public LicenseResponse LicenseResponse { get; set; }

        public string ApplicationVersion { get { return ItsApplicationGuid; } }

        public string DataFilePath { get { return ItsDatFileName; } }

        /// <summary>
        /// An application id of 0 is unset and reads as no id.
        /// </summary>
        public string AppId { get { return ItsApplicationId == 0 ? null : ItsApplicationId.ToString(CultureInfo.InvariantCulture); } }
    }
}
