/*
 * Carries a notification's text, link text and target URI; all three are plain get-and-set
 * properties with no checks, and each starts null.
 */
using System;

namespace RalnoVan.LicenseModule.Models
{
    public class LicenseVerificationResult
    {
        private string iTsNotificationText;
        private string itsNotificationLinkText;
        private Uri itsNotificationUri;

        public string ItsNotificationText { get { return iTsNotificationText; } set { iTsNotificationText = value; } }
        public string ItsNotificationLinkText { get { return itsNotificationLinkText; } set { itsNotificationLinkText = value; } }
        public Uri ItsNotificationUri { get { return itsNotificationUri; } set { itsNotificationUri = value; } }
    }
}
