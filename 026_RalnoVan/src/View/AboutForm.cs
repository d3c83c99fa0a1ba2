using RalnoVan.Diagnostics.IoC;
using RalnoVan.Helper;
using RalnoVan.Interface;
using RalnoVan.Resources.Properties;
using RalnoVan.Html;
using RalnoVan.Infrastructure.Windows.Helpers;
using RalnoVan.Localization;
using Ninject;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.View
{
   public sealed class AboutForm : Form
   {
      #region Fields

      private readonly AboutInfo                ItsInfo;        // Version, copyright, license, etc.
      private readonly IChanalyzerAuthenticationService ItsLicenseService;

      /// <summary>
      /// Fractional days from now to the entitlement date, negative once it has passed; set only in
      /// the licensed branch and read by the expiry checks.
      /// </summary>
      private double                            ItsDaysUntilEntitlementEnds;
      /// <summary>
      /// True when the license type text contains the organization marker; it suppresses the expiry
      /// warning and selects the largest height reduction.
      /// </summary>
      private bool                              ItsOrganizationLicenseFlag;
      /// <summary>
      /// Read by the entitlement text, the expiry check and the height logic; when true, no expiry
      /// warning appears and the trial end date replaces the feature list.
      /// </summary>
      private bool                              ItsIsFreeTrialFlag;

      private PictureBox                        RalnoVanLogo;
      private IContainer                        Components;
      private Label                             lblCopyright;
      private LinkLabel                         lnklblRalnoVanWebsite;
      private Button                            btnClose;
      private Label                             lblEntitlement;
      private Label                             lblLicenseType;
      private Label                             lblLicensee;
      private LinkLabel                         lnklblManageOrganization;
      private Panel                             lblOrg;
      private Label                             lblTeamName;
      private Label                             lblOrgName;
      private Panel                             lblLic;
      private Panel                             lblVers;
      private Label                             lblLicenseKey;
      private Label                             lbl_VersionNumber;
      private Button                            btnDeactivate;
      private ImageList                         imgListLogo;
      private Label                             lblTroubleshooter;
      private Button                            btnSignOut;

      #endregion

      #region Constructors

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="info">AboutInfo containing information needed to populate the form.</param>
      public AboutForm(AboutInfo info)
      {
         // Must come first: every control field stays null until InitializeComponent creates it,
         // and PopulateFormWithSoftwareInfo writes to them.
         InitializeComponent();
         ItsInfo = info;
         // Resolved here rather than passed in; it is used only by the sign-out handler.
         ItsLicenseService = DependencyInjection.Instance.ItsKernel.Get<IChanalyzerAuthenticationService>();
         PopulateFormWithSoftwareInfo();
      }

      #endregion

      #region Private Methods

      private void PopulateFormWithSoftwareInfo()
      {
         RalnoVanLogo.Image                   = ItsInfo.ItsImage;
         Text                                 = ItsInfo.ItsAppDisplayName;
         lblEntitlement.Text                  = string.Format(RalnoVan.Resources.Properties.Resources.ProductAndVersionOnAboutForm
                                                            , ItsInfo.ItsAppName);
         lbl_VersionNumber.Text               = ItsInfo.ItsVersion;
         lblCopyright.Text                    = ItsInfo.ItsCopyright;
         lnklblRalnoVanWebsite.Text           = ItsInfo.ItsLinkToWebsite;

         // The licensed branch returns early, so the org name, the troubleshooter text and the
         // 100-pixel shrink after the else block apply only to the basic case.
         if (ItsInfo.ItsHasLicenseFlag)
         {
            // Show license key, licensee, etc.
            lblTroubleshooter.Visible            = false;
            btnSignOut.Visible                   = false;
            btnDeactivate.Visible                = true;
            lblLicenseKey.Visible                = true;
            lblLicensee.Visible                  = true;
            lblLicenseType.Visible               = true;

            // Example: an entitlement 12.7 days away gives 12.7; one that ended 3 days ago gives
            // -3.
            ItsDaysUntilEntitlementEnds          = (ItsInfo.ItsEntitlement - DateTime.Now).TotalDays;
            lblOrgName.Text                      = ItsInfo.ItsLicensee;
            lblTeamName.Text                     = ItsInfo.ItsLicenseType;
            lnklblManageOrganization.Text        = LocalizedValueResolver.Localize(ChAir.MANAGE_ORGANIZATION);

            // A null or empty base key shows the trial text in place of a key.
            lblLicenseKey.Text                   = string.Format("{0} {1}"
                                                               , RalnoVan.Resources.Properties.Resources.LicenseKeyLebel
                                                               , string.IsNullOrEmpty(ItsInfo.ItsBaseKey) ? RalnoVan.Resources.Properties.Resources.LicenseTrial : ItsInfo.ItsBaseKey);
            lblLicensee.Text                     = GetEntitlementText();
            // Must be set before the two calls below, which both read this flag.
            ItsOrganizationLicenseFlag           = ItsInfo.ItsLicenseType.Contains(RalnoVan.Resources.Properties.Resources.License_Type_Organization);

            if (ItsIsFreeTrialFlag) // Don't show licensee name for a free trial.
               lblOrgName.Visible                = false;
            if (ItsOrganizationLicenseFlag)
               lblLicensee.Visible               = false;

            ShowButtonsAndTroubleshooterTextBasedOnAccountType();
            ShortenFormBasedOnControlVisibility();
            return;
         }
         else // Basic license.
         {
            btnDeactivate.Visible                = false;
            lblLicenseKey.Visible                = false;
            lblLicenseType.Visible               = false;
            lblLicensee.Visible                  = false;
            lblTeamName.Visible                  = false;
            
            lblTroubleshooter.Visible            = true;
            btnSignOut.Visible                   = true;
         }
         // Reached only from the basic branch; lblOrgName stays visible here and shows the
         // licensee.
         lblOrgName.Text                         = ItsInfo.ItsLicensee;
         lblTroubleshooter.Text                  = ItsInfo.ItsTeamName;

         ChangeButtonEntitlementIfNeeded();
      }

      private void ChangeButtonEntitlementIfNeeded()
      {
         // Shrinks the window by 100 pixels on each call with no lower bound; it is called once,
         // from the basic branch.
         Height              -= 100;
      }

      /// <summary>
      /// Trial users get only the trial end date. Otherwise an end-date phrase appears only when
      /// the care feature key is enabled, followed by the word including and the enabled optional
      /// feature names when there are any.
      /// </summary>
      private string GetEntitlementText()
      {
         if (ItsIsFreeTrialFlag)
            return string.Format("{0} {1}", RalnoVan.Resources.Properties.Resources.TrialEnds
                                           ,ItsInfo.ItsEntitlement.ToString(RalnoVan.Resources.Properties.Resources.ConfirmActivateDateFormat));
         string entitlementText = string.Empty;
         if (ItsInfo.ItsEnabledFeatures.Contains(RalnoVan.Resources.Properties.Resources.MetaCareFeatureKey))
            entitlementText = string.Format("{0} {1}", RalnoVan.Resources.Properties.Resources.EntitlementEnds
                                             , ItsInfo.ItsEntitlement.ToString(RalnoVan.Resources.Properties.Resources.ConfirmActivateDateFormat));
         List<string> possibleFeatures = new List<string>();
         if (ItsInfo.ItsEnabledFeatures.Contains(RalnoVan.Resources.Properties.Resources.LabFeatureLicenseKey))
            possibleFeatures.Add(RalnoVan.Resources.Properties.Resources.LabFeatureLicenseName);
         if (ItsInfo.ItsEnabledFeatures.Contains(RalnoVan.Resources.Properties.Resources.ReportBuilderFeatureLicenseKey))
            possibleFeatures.Add(RalnoVan.Resources.Properties.Resources.ReportBuilderFeatureLicenseName);
         // Example: with both lab and report builder enabled, this gives their two names joined by
         // ", and ", in that order.
         var featureKeyListString = FormatWithAnd(possibleFeatures);

         return string.Format("{0} {1}{2}"
                             , entitlementText
                             , string.IsNullOrEmpty(featureKeyListString) ? string.Empty : "including", featureKeyListString);
      }

      /// <summary>
      /// Joins names in English list style: no items gives an empty string and one item gives
      /// itself. A, B, C gives A, B, and C, and A, B gives A, and B. ToList enumerates the items
      /// only once.
      /// </summary>
      private static string FormatWithAnd(IEnumerable<string> items)
      {
         List<string> strings = items.ToList();
         switch (strings.Count)
         {
            case 0:
               return string.Empty;
            case 1:
               return strings.First();
            default:
               var s = string.Join(", ", strings.Take(strings.Count - 1));
               return string.Format("{0}, and {1}", s, strings.Last());
         }
      }

      /// <summary>
      /// Shows the expiration warning and the manage link when the entitlement is close to expiring.
      /// </summary>
      private void ShowButtonsAndTroubleshooterTextBasedOnAccountType()
      {
         var ifCloseToEntitlementExpiration   = IfCloseToEntitlementExpiration();
         if (ifCloseToEntitlementExpiration)
         {
            // Zero or negative days show the expired text; otherwise the day count is truncated
            // toward zero, so 12.7 shows 12.
            if (ItsDaysUntilEntitlementEnds <= 0)
               lblLicenseType.Text            = LocalizedValueResolver.Localize(ChAir.EXPIRED);
            else
               lblLicenseType.Text            = string.Format(LocalizedValueResolver.Localize(ChAir.DAYS), (int)ItsDaysUntilEntitlementEnds);
            lblLicenseType.Visible            = true;
         }
         else
         {
            lblLicenseType.Visible            = false;
         }
         // The link's visibility and enabled state follow the same test as the warning.
         lnklblManageOrganization.Visible     = ifCloseToEntitlementExpiration;
         lnklblManageOrganization.Enabled     = ifCloseToEntitlementExpiration;
      }

      private void ShortenFormBasedOnControlVisibility()
      {
         // Example: an individual license 10 days from ending keeps 0, so the warning row keeps
         // its space; one 100 days away removes 20, and a trial or organization license removes
         // 60.
         int heightReduction  = IfCloseToEntitlementExpiration() ? 0 : 20;
         if (ItsIsFreeTrialFlag || ItsOrganizationLicenseFlag)
            heightReduction   = 60;

         // Limits the reduction to the current height so Height is never set below zero; at 30
         // pixels, a reduction of 60 subtracts only 30.
         Height              -= Height < heightReduction ? Height : heightReduction;
      }

      private bool IfCloseToEntitlementExpiration()
      {
         if (ItsIsFreeTrialFlag)
            return false;
         // Close means an individual license with 45 or fewer days left, which includes licenses
         // that have already expired.
         return ItsOrganizationLicenseFlag == false && 45 >= ItsDaysUntilEntitlementEnds;
      }

      private void LinkToWebsiteClick(object sender, LinkLabelLinkClickedEventArgs e)
      {
         LinkHelper.OpenLink(ItsInfo.ItsLinkToWebsite, RalnoVan.Resources.Properties.Resources.RalnoVanUrlForAboutDialog);
      }

      private void Manage_RalnoVan_Cloud_Link_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         // The manager URL is built from the base key.
         LinkHelper.OpenLink(BuyNowDirector.GetManagerUrl(ItsInfo.ItsBaseKey), RalnoVan.Resources.Properties.Resources.AboutManageOrganizationLink);
      }

      private void AcceptButtonClick(object sender, EventArgs e)
      {
         Close();
      }

      private void DeactivateText_OnClick(object sender, EventArgs e)
      {
         // Passes this form to the dialog, shows it modally and disposes of it once it closes.
         using (ConfirmDeactivateForm _selfDeactivation = new ConfirmDeactivateForm(this))
         {
            _selfDeactivation.ShowDialog();
         }
      }

      private void SignOut_OnClick(object sender, EventArgs e)
      {
         // Closes the dialog first, then signs out through the service resolved in the
         // constructor.
         Close();
         ItsLicenseService.SignOutCurrentUser();
      }

      #endregion

      #region Methods

      /// <summary>
      /// Components owns the image list, so disposing of it releases that list too.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (null != Components)
               Components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Creates each control, applies its size, position and text from the form's resource file by
      /// name, sets colors, wires the click handlers and adds the controls to the form, with layout
      /// suspended until all are set.
      /// </summary>
      private void InitializeComponent()
      {
         Components                              = new Container();
         System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
         this.btnClose                           = new Button();
         this.lblCopyright                       = new Label();
         this.lnklblRalnoVanWebsite              = new LinkLabel();
         this.lblEntitlement                     = new Label();
         this.lblLicensee                        = new Label();
         this.lblLicenseType                     = new Label();
         this.lnklblManageOrganization           = new LinkLabel();
         this.lblOrg                             = new Panel();
         this.lblOrgName                         = new Label();
         this.lblTeamName                        = new Label();
         this.lblLic                             = new Panel();
         this.lblVers                            = new Panel();
         this.lblLicenseKey                      = new Label();
         this.lbl_VersionNumber                  = new Label();
         this.btnDeactivate                      = new Button();
         this.imgListLogo                        = new ImageList(Components);
         this.lblTroubleshooter                  = new Label();
         this.btnSignOut                         = new Button();
         this.RalnoVanLogo                       = new PictureBox();
         ((System.ComponentModel.ISupportInitialize)(this.RalnoVanLogo)).BeginInit();
         this.lblLic.SuspendLayout();
         this.SuspendLayout();
         // 
         // btnClose
         // 
         this.btnClose.BackColor                 = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
         resources.ApplyResources(this.btnClose, "btnClose");
         this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
         this.btnClose.FlatAppearance.BorderSize = 0;
         this.btnClose.ForeColor                 = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(236)))), ((int)(((byte)(236)))));
         this.btnClose.Name                      = "btnClose";
         this.btnClose.UseVisualStyleBackColor   = false;
         this.btnClose.Click                     += new System.EventHandler(this.AcceptButtonClick);
         // 
         // lblCopyright
         // 
         this.lblCopyright.BackColor            = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(41)))));
         resources.ApplyResources(this.lblCopyright, "lblCopyright");
         this.lblCopyright.ForeColor             = System.Drawing.Color.FromArgb(((int)(((byte)(115)))), ((int)(((byte)(115)))), ((int)(((byte)(115)))));
         this.lblCopyright.Name                  = "lblCopyright";
         // 
         // lnklblRalnoVanWebsite
         // 
         this.lnklblRalnoVanWebsite.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(51)))), ((int)(((byte)(0)))));
         resources.ApplyResources(this.lnklblRalnoVanWebsite, "lnklblRalnoVanWebsite");
         this.lnklblRalnoVanWebsite.LinkColor    = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(91)))), ((int)(((byte)(81)))));
         this.lnklblRalnoVanWebsite.Name         = "lnklblRalnoVanWebsite";
         this.lnklblRalnoVanWebsite.TabStop      = true;
         this.lnklblRalnoVanWebsite.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(51)))), ((int)(((byte)(0)))));
         this.lnklblRalnoVanWebsite.LinkClicked  += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkToWebsiteClick);
         // 
         // lblEntitlement
         // 
         resources.ApplyResources(this.lblEntitlement, "lblEntitlement");
         this.lblEntitlement.ForeColor           = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
         this.lblEntitlement.Name                = "lblEntitlement";
         // 
         // lblLicensee
         // 
         resources.ApplyResources(this.lblLicensee, "lblLicensee");
         this.lblLicensee.Name                   = "lblLicensee";
         // 
         // lblLicenseType
         // 
         resources.ApplyResources(this.lblLicenseType, "lblLicenseType");
         this.lblLicenseType.ForeColor           = System.Drawing.Color.Red;
         this.lblLicenseType.Name                = "lblLicenseType";
         // 
         // lnklblManageOrganization
         // 
         this.lnklblManageOrganization.ActiveLinkColor = System.Drawing.Color.White;
         this.lnklblManageOrganization.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(51)))), ((int)(((byte)(0)))));
         resources.ApplyResources(this.lnklblManageOrganization, "lnklblManageOrganization");
         this.lnklblManageOrganization.LinkColor = System.Drawing.Color.Red;
         this.lnklblManageOrganization.Name      = "lnklblManageOrganization";
         this.lnklblManageOrganization.TabStop   = true;
         this.lnklblManageOrganization.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(Manage_RalnoVan_Cloud_Link_Clicked);
         // 
         // lblOrg
         // 
         this.lblOrg.BackColor                   = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(91)))), ((int)(((byte)(81)))));
         resources.ApplyResources(this.lblOrg, "lblOrg");
         this.lblOrg.Name                        = "lblOrg";
         // 
         // lblOrgName
         // 
         resources.ApplyResources(this.lblOrgName, "lblOrgName");
         this.lblOrgName.Name                    = "lblOrgName";
         // 
         // lblTeamName
         // 
         resources.ApplyResources(this.lblTeamName, "lblTeamName");
         this.lblTeamName.Name                   = "lblTeamName";
         // 
         // lblLic
         // 
         this.lblLic.BackColor                   = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(41)))));
         this.lblLic.Controls.Add(this.lblCopyright);
         this.lblLic.Controls.Add(this.btnClose);
         this.lblLic.Controls.Add(this.lnklblRalnoVanWebsite);
         resources.ApplyResources(this.lblLic, "lblLic");
         this.lblLic.Name                        = "lblLic";
         // 
         // lblVers
         // 
         this.lblVers.BackColor                  = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
         resources.ApplyResources(this.lblVers, "lblVers");
         this.lblVers.Name                       = "lblVers";
         // 
         // lblLicenseKey
         // 
         resources.ApplyResources(this.lblLicenseKey, "lblLicenseKey");
         this.lblLicenseKey.Name                 = "lblLicenseKey";
         // 
         // lbl_VersionNumber
         // 
         resources.ApplyResources(this.lbl_VersionNumber, "lbl_VersionNumber");
         this.lbl_VersionNumber.Name             = "lbl_VersionNumber";
         // 
         // btnDeactivate
         // 
         this.btnDeactivate.BackColor            = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
         this.btnDeactivate.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(122)))), ((int)(((byte)(122)))));
         this.btnDeactivate.FlatAppearance.BorderSize = 0;
         resources.ApplyResources(this.btnDeactivate, "btnDeactivate");
         this.btnDeactivate.ForeColor            = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(236)))), ((int)(((byte)(236)))));
         this.btnDeactivate.Name                 = "btnDeactivate";
         this.btnDeactivate.UseVisualStyleBackColor = false;
         this.btnDeactivate.Click                += new System.EventHandler(this.DeactivateText_OnClick);
         // 
         // imgListLogo
         // 
         this.imgListLogo.ColorDepth             = System.Windows.Forms.ColorDepth.Depth8Bit;
         resources.ApplyResources(this.imgListLogo, "imgListLogo");
         this.imgListLogo.TransparentColor       = System.Drawing.Color.Transparent;
         // 
         // lblTroubleshooter
         // 
         resources.ApplyResources(this.lblTroubleshooter, "lblTroubleshooter");
         this.lblTroubleshooter.Name             = "lblTroubleshooter";
         // 
         // btnSignOut
         // 
         this.btnSignOut.BackColor               = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
         this.btnSignOut.FlatAppearance.BorderSize = 0;
         resources.ApplyResources(this.btnSignOut, "btnSignOut");
         this.btnSignOut.ForeColor               = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(236)))), ((int)(((byte)(236)))));
         this.btnSignOut.Name                    = "btnSignOut";
         this.btnSignOut.UseVisualStyleBackColor = false;
         this.btnSignOut.Click                   += new System.EventHandler(this.SignOut_OnClick);
         // 
         // RalnoVanLogo
         // 
         resources.ApplyResources(this.RalnoVanLogo, "RalnoVanLogo");
         this.RalnoVanLogo.Name                  = "RalnoVanLogo";
         this.RalnoVanLogo.TabStop               = false;
         // 
         // AboutForm
         // 
         AcceptButton                            = this.btnClose;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode                      = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor                          = System.Drawing.Color.Black;
         this.Controls.Add(this.btnSignOut);
         this.Controls.Add(this.lblTroubleshooter);
         this.Controls.Add(this.btnDeactivate);
         this.Controls.Add(this.lbl_VersionNumber);
         this.Controls.Add(this.lblLicenseKey);
         this.Controls.Add(this.lblVers);
         this.Controls.Add(this.lblLic);
         this.Controls.Add(this.lblTeamName);
         this.Controls.Add(this.lblOrgName);
         this.Controls.Add(this.lblOrg);
         this.Controls.Add(this.lblLicenseType);
         this.Controls.Add(this.lnklblManageOrganization);
         this.Controls.Add(this.lblLicensee);
         this.Controls.Add(this.lblEntitlement);
         this.Controls.Add(this.RalnoVanLogo);
         this.ForeColor                          = System.Drawing.Color.LightGray;
         this.FormBorderStyle                    = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.MaximizeBox                        = false;
         this.MinimizeBox                        = false;
         this.Name                               = "AboutForm";
         this.ShowIcon                           = false;
         this.ShowInTaskbar                      = false;
         this.SizeGripStyle                      = System.Windows.Forms.SizeGripStyle.Hide;
         this.lblLic.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.RalnoVanLogo)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion
   }
}
