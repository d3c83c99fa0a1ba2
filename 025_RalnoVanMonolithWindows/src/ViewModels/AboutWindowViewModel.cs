/*
 * Backs the About window: exported to MEF, it keeps the title, header, footer, the license and
 * subscription text lists, a license warning with its renew link and text, a has-license flag and
 * the sweep-device status view model, and it reaches the auth service and event aggregator through
 * readonly fields.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Tonic.Common.Interfaces;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Collections.Generic;

namespace RalnoVan.Monolith.Windows.ViewModels {
    [Export]
    public partial class AboutWindowViewModel : NotificationObject {
        #region imports
        /// <summary>
        /// Filled by MEF after construction; with no access modifier, the field is private.
        /// </summary>
        [Import]
        DeactivationWarningViewModel ItsViewModel;
        #endregion

        #region Constants
        private const string cs_companyUrl = "www.company.example";
        private const string cs_renewUrl = "https://links.example/support-renewal";
        #endregion Constants

        #region Private Members
        private readonly IEventAggregator _eventAggregator;
        private readonly ApplicationInformationBase _applicationInformation;
        private string _title;
        private string _header;
        private List<string> mySubscriptionStrings;
        private List<string> myLicenseStrings;
        private string _footer;
        private string _licenseWarning;
        private string _renewUrl;
        private string _renewString;
        private bool _hasLicenseFlag;
        private readonly IAuthService _myAuthService;
        private SweepDeviceStatusViewModel _sweepDeviceStatusViewModel;
        #endregion

        #region Constructors

        #endregion

        #region Import/Export Properties
        #endregion

        #region Commands
        #endregion

        #region View Model Properties
        /// <summary>
        /// Read-only and raises no change notification, so the view sees whatever the field held
        /// when it first read it.
        /// </summary>
        public SweepDeviceStatusViewModel ItsSweepDeviceStatusViewModel => _sweepDeviceStatusViewModel; 
        /// <summary>
        /// The notifying setters let the view refresh when the text or a list is replaced; changing
        /// items inside a list raises nothing.
        /// </summary>
        public string ItsTitle { get { return _title; } set { _title = value; NotifyPropertyChanged(); } }
        public List<string> ItsLicenseStrings { get { return myLicenseStrings; } set { myLicenseStrings = value; NotifyPropertyChanged(); } }
        public List<string> ItsSubscriptionStrings { get { return mySubscriptionStrings; } set { mySubscriptionStrings = value; NotifyPropertyChanged(); } }
        public string ItsHeader { get { return _header; } set { _header = value; NotifyPropertyChanged(); } }
        public string ItsFooter { get { return _footer; } set { _footer = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// Always the fixed company address constant.
        /// </summary>
        public string ItsCompanyUrl => cs_companyUrl;
        /// <summary>
        /// These four auto-properties raise no change notification, so a view bound to them is not
        /// told when they change after its first read.
        /// </summary>
        public string ItsLicenseWarning { get; set; }
        public string ItsRenewUrl { get; set; }
        public string ItsRenewString { get; set; }
        public bool ItsHasLicenseFlag { get; set; }
        #endregion
    }
}
