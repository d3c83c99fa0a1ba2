#region

using System;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Provisioning.Models;

#endregion

namespace RalnoVan.View {
    using License = RalnoVan.LicenseModule.Models.License;

    /// <summary>
    /// The bar at the right of the main menu that shows a trial's days left and asks for registration.
    /// Shown only while the license is a trial; its button raises <see cref="RegistrationRequestEvent"/>.
    /// </summary>
    public class TrialMenuBar : UserControl {
        public readonly RegisteredEventHandler<EventArgs> RegistrationRequestEvent = new RegisteredEventHandler<EventArgs>();

        private readonly Label itsDaysLeftLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight };

        private readonly Button itsRegisterButton = new Button { Dock = DockStyle.Right, AutoSize = true };

        public TrialMenuBar() {
            itsRegisterButton.Click += (sender, e) => RegistrationRequestEvent.Raise(this, EventArgs.Empty);
            Controls.Add(itsDaysLeftLabel);
            Controls.Add(itsRegisterButton);
        }

        /// <summary>
        /// Shows the bar for a trial license (with its days left) and hides it for any other or no license.
        /// </summary>
        public void UpdateMenuBarFromLicense(License license) {
            bool trial = license != null && license.ItsLicenseType == License.LicenseTypeEnum.Trial;
            itsDaysLeftLabel.Text = trial ? license.ItsTrialDaysRemaining.ToString() : string.Empty;
            Visible = trial;
        }

        /// <summary>
        /// A signed-in user needs no registration button; a guest (or none) keeps it.
        /// </summary>
        public void UpdateMenuBarFromUser(User user) {
            itsRegisterButton.Visible = user == null || !user.IsLoggedIn();
        }
    }
}
