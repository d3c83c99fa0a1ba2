/*
 * Rejects product keys whose first four characters are "CHAN" and returns a notification with
 * text, a support link and link text. Any other key returns null, which callers take as no
 * objection.
 */
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using System.ComponentModel.Composition;
using bo = RalnoVan.Resources.Properties.Resources;

namespace RalnoVan.Helper
{
    public class LicenseValidator : ILicenseValidator
    {
        public LicenseVerificationResult Validate(UserRegistrationInfo info)
        {
            LicenseVerificationResult notification = null;

            // A null key throws NullReferenceException, and a key shorter than four characters
            // makes Substring throw ArgumentOutOfRangeException.
            if (info.ItsProductKey.Substring(0, 4).Equals("CHAN"))
            {
                notification = new LicenseVerificationResult();
                // Line breaks in the resource are stored as "\n" and are changed to the platform
                // newline for display.
                notification.ItsNotificationText = bo.ActivateFail_ChanProKeyInChan5.Replace("\n", System.Environment.NewLine);
                notification.ItsNotificationUri = new System.Uri(bo.ChanProKeyInChan5SupportUrl);
                notification.ItsNotificationLinkText = bo._moreInfo;
            }
            return notification;
        }
    }
}
