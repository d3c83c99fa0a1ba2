using System;
using System.Linq;
using Foundation;
using AppKit;
using RalnoVan.Inssider;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Inssider.Services;
using RalnoVan.LicenseModule.Models;
using License = RalnoVan.LicenseModule.Models.License;

namespace RalnoVan.Inssider.Mac.Controllers
{
	using License = RalnoVan.LicenseModule.Models.License;
	/// <summary>
	/// Exported to MEF so the container can create the controller and fill the Import field below;
	/// a controller built any other way leaves ItsOptInStateSynchronizer null, and WindowDidLoad
	/// needs it.
	/// </summary>
	[Register ("AboutWindowController")]
    [System.ComponentModel.Composition.Export]
	public class AboutWindowController : NSWindowController
	{
        /// <summary>
        /// Backing fields for the outlet properties below. The nib loader assigns them through the
        /// [Outlet] setters, and the rest of the class reads these fields directly.
        /// </summary>
        private NSButton itsCompanyButton;
        private NSTextField itsCopyrightLabel;
        private NSImageView itsHeaderImage;
        private NSTextField itsVersionLabel;
        private NSButton itsLearnMoreButton;
        private NSTextField itsProductName;
        private NSTextField itsProductKeyLabel;
        private NSTextField itsLicenseType;
        private NSButton itsOptInButton;
        /// <summary>
        /// Shared opt-in state. It is read once to set the checkbox and written on each checkbox
        /// click.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        private OptInStateSynchronizer ItsOptInStateSynchronizer;

        /// <summary>
        /// Outlet properties are private; only the nib connection uses them by name.
        /// </summary>
        [Outlet]
        private NSButton ItsCompanyButton
        {
            get { return itsCompanyButton; }
            set { itsCompanyButton = value; }
        }

        [Outlet]
        private NSTextField ItsCopyrightLabel
        {
            get { return itsCopyrightLabel; }
            set { itsCopyrightLabel = value; }
        }

        [Outlet]
        private NSImageView ItsHeaderImage
        {
            get { return itsHeaderImage; }
            set { itsHeaderImage = value; }
        }

        [Outlet]
        private NSTextField ItsVersionLabel
        {
            get { return itsVersionLabel; }
            set { itsVersionLabel = value; }
        }

        [Outlet]
        private NSButton ItsLearnMoreButton
        {
            get { return itsLearnMoreButton; }
            set { itsLearnMoreButton = value; }
        }

        [Outlet]
        private NSTextField ItsProductName
        {
            get { return itsProductName; }
            set { itsProductName = value; }
        }

        [Outlet]
        private NSTextField ItsProductKeyLabel
        {
            get { return itsProductKeyLabel; }
            set { itsProductKeyLabel = value; }
        }

        [Outlet]
        private NSTextField ItsLicenseType
        {
            get { return itsLicenseType; }
            set { itsLicenseType = value; }
        }

        [Outlet]
        private NSButton ItsOptInButton
        {
            get { return itsOptInButton; }
            set { itsOptInButton = value; }
        }

        /// <summary>
        /// Disposes each connected outlet and sets it to null, so the null checks make a second
        /// call do nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (ItsCompanyButton != null)
            {
                ItsCompanyButton.Dispose();
                ItsCompanyButton = null;
            }
            if (ItsCopyrightLabel != null)
            {
                ItsCopyrightLabel.Dispose();
                ItsCopyrightLabel = null;
            }
            if (ItsHeaderImage != null)
            {
                ItsHeaderImage.Dispose();
                ItsHeaderImage = null;
            }
            if (ItsVersionLabel != null)
            {
                ItsVersionLabel.Dispose();
                ItsVersionLabel = null;
            }
            if (ItsLearnMoreButton != null)
            {
                ItsLearnMoreButton.Dispose();
                ItsLearnMoreButton = null;
            }
            if (ItsProductName != null)
            {
                ItsProductName.Dispose();
                ItsProductName = null;
            }
            if (ItsProductKeyLabel != null)
            {
                ItsProductKeyLabel.Dispose();
                ItsProductKeyLabel = null;
            }
            if (ItsLicenseType != null)
            {
                ItsLicenseType.Dispose();
                ItsLicenseType = null;
            }
            if (ItsOptInButton != null)
            {
                ItsOptInButton.Dispose();
                ItsOptInButton = null;
            }
        }

        /// <summary>
        /// License shown by AwakeFromNib. Set it before the nib loads, because it is read only at
        /// that point.
        /// </summary>
        public License ItsLicense { get; set; }

		#region Constructors

		// Called when created from unmanaged code
		public AboutWindowController (nint handle) : base (handle)
		{
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public AboutWindowController (NSCoder coder) : base (coder)
		{
		}

        /// <summary>
        /// Loads the window from the nib named AboutWindow.
        /// </summary>
        public AboutWindowController () : base("AboutWindow") { }
		#endregion

        public override void WindowDidLoad()
        {
            // The version comes from the CFBundleShortVersionString resource key, and the name
            // from the CFBundleDisplayName Info.plist entry, which must be present because
            // ToString is called on the result.
            var versionString = StringExtensions.StringForResourceKey("CFBundleShortVersionString");
            var productName = NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleDisplayName").ToString();
            Window.Title = productName;
            ItsVersionLabel.StringValue = string.Format("RalnoVan {0} version {1}", productName, versionString);
            string year = DateTime.Now.Year.ToString();
            itsCopyrightLabel.StringValue = "Copyright © " + year + " RalnoVan, LLC";
            SetUpCompanyUrl();
            // The URL is looked up by resource key when the button is clicked, not when the window
            // loads.
            itsCompanyButton.Activated += ((sender,e) => "CompanyUrl".StringForResourceKey().Browse());
            SetUpOptInLearnMoreUrl();
            itsLearnMoreButton.Activated += ((sender, e) => "OptInLearnMoreUrl".StringForResourceKey().Browse());
            SetUpOptInData();
            // Sets the initial state before the handler is attached. AppKit sends no action for
            // state set in code, so this does not trigger a sync.
            itsOptInButton.State = ItsOptInStateSynchronizer.ItsOptInFlag ? NSCellStateValue.On : NSCellStateValue.Off;
            itsOptInButton.Activated += new EventHandler(OnOptIn);
        }

        /// <summary>
        /// Styles the company link in a teal color. If building the attributed string fails, the
        /// button gets the plain address instead.
        /// </summary>
        private void SetUpCompanyUrl()
        {
            try
            {
                var urlTitle = "www.wlanscan.example".ToAttributedString(NSColor.FromDeviceRgba(0.254f, 0.6f, 0.6f, 1), ".HelveticaNeueDeskInterface-Regular", 14.0f, NSTextAlignment.Left);
                itsCompanyButton.AttributedTitle = urlTitle;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AboutWindowController: Exception while adding atttributed title to company url {0}", e.Message);
                itsCompanyButton.Title = "www.wlanscan.example";
            }
        }

        /// <summary>
        /// Same pattern as the company link, smaller and right-aligned, with a plain title if
        /// styling fails.
        /// </summary>
        private void SetUpOptInLearnMoreUrl()
        {
            try
            {
                NSAttributedString title = "Learn More...".ToAttributedString(NSColor.FromDeviceRgba(0.254f, 0.6f, 0.6f, 0.8f), ".HelveticaNeueDeskInterface-Regular", 11.0f, NSTextAlignment.Right);
                itsLearnMoreButton.AttributedTitle = title;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AboutWindowController: Exception while adding atttributed title to LearnMore {0}", e.Message);
                itsLearnMoreButton.Title = "www.wlanscan.example";
            }
        }

        /// <summary>
        /// Builds the opt-in sentence around the bundle display name, centered in gray, with a
        /// plain title if styling fails.
        /// </summary>
        private void SetUpOptInData()
        {
            try
            {
                var product = NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleDisplayName").ToString();
                NSAttributedString title = ("Help make " + product + " better by sending anonymous usage stats.").ToAttributedString(NSColor.Gray, ".HelveticaNeueDeskInterface-Regular", 11.5f, NSTextAlignment.Center);

                itsOptInButton.AttributedTitle = title;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AboutWindowController: Exception while adding atttributed title to OptIn {0}", e.Message);
                itsOptInButton.Title = "www.wlanscan.example";
            }
        }

        /// <summary>
        /// Returns early when no license is set, which also skips SetHeaderImage. Otherwise
        /// "Licensed To" defaults to "None" for license types without a case. The type text is the
        /// enum name except for Pirated. For example, Trial gives "Licensed To: Trial User" and
        /// "License Type: Trial" with an empty product key.
        /// </summary>
        public override void AwakeFromNib()
        {
            if(ItsLicense == null)
            {
                return;
            }

            string licensedTo = "None";
            string licenseTypeString = ItsLicense.ItsLicenseType.ToString();
            UserRegistrationInfo regInfo = ItsLicense.ItsUserRegistrationInfo;
            string productKey = string.Empty;
            switch (ItsLicense.ItsLicenseType)
            {
                case License.LicenseTypeEnum.Pirated:
                    licensedTo = "Mr. Pirate";
                    licenseTypeString = "Pirated";
                    break;
                case License.LicenseTypeEnum.Trial:
                    licensedTo = "Trial User";
                    break;
                case License.LicenseTypeEnum.Registered:
                    // Only registered licenses read the registration info, so regInfo must be
                    // non-null for this case.
                    licensedTo = regInfo.ItsUserName;
                    productKey = regInfo.ItsCachedProductKey;
                    break;
            }

            ItsProductName.StringValue = string.Format("Licensed To: {0}", licensedTo);
            itsLicenseType.StringValue = string.Format("License Type: {0}", licenseTypeString);
            itsProductKeyLabel.StringValue = productKey;
            // Resizes each label after its text is set so longer values such as a user name are
            // not clipped.
            ItsProductName.SizeToFit();
            itsLicenseType.SizeToFit();
            itsProductKeyLabel.SizeToFit();
            SetHeaderImage();
        }

        public void SetHeaderImage()
        {
            itsHeaderImage.Image = NSImage.ImageNamed("about_window_top.png");
        }

        #region event handlers
        /// <summary>
        /// Runs after AppKit has already toggled the checkbox, so State holds the new choice, and
        /// that choice is what gets synced.
        /// </summary>
        void OnOptIn(object sender, EventArgs e)
        {
            var itsOptInFlag = itsOptInButton.State == NSCellStateValue.On;
            ItsOptInStateSynchronizer.Sync(itsOptInFlag);
        }

        #endregion
    }
}
