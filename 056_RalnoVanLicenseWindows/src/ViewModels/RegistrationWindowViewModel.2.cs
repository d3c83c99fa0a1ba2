using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.LicenseModule.Services;
using RalnoVan.Constants;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using INetworkConnectionService = RalnoVan.Infrastructure.Interfaces.INetworkConnectionService;
using LicenseType = RalnoVan.LicenseModule.Models.License.LicenseTypeEnum;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Logging;

namespace RalnoVan.License.Windows.ViewModels
{
    /// <summary>
    /// ViewModel for RegistrationWindow
    /// </summary>
    public partial class RegistrationWindowViewModel : NotificationObject
    {
        #region Variables

            #region Members
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseService _licenseService;
        internal LicenseVerificationResult verificationResult;
        private readonly ILicenseValidator _licenseValidator;
        private readonly INetworkConnectionService _networkConnectionReferenceService;

        private bool _itsCanRequestATrialKeyFlag;
        private string _itsBuyButtonText;
        private bool _attemptingRegistrationFlag;
        private ICommand _buyAnUpgradeCommand;
        private ICommand _requestATrialKeyCommand;
        private bool _itsDisplayBuyButtonFlag;
        private bool _itsDisplayDeactivateButtonFlag;

        private ApplicationRegistrationInfo _itsApplicationRegistrationInfo;
        private ICommand _requestAnUpgradeCommand;
        private ICommand _clearNotificationCommand;
        private DelegateCommand _registerCommand;
        private UserRegistrationInfo _itsUserRegistrationInfo;
        private Uri _itsNotificationUri;
        private string _itsMetaCareExpirationDate;
        private string _registrationResult;
        private LicenseResponse _itsLicenseResponse;
            #endregion
        #endregion

        #region ViewModel Properties
        
        /// <summary>
        /// Common reference to store information between registration and possible deactivation requests
        /// </summary>
        public ApplicationRegistrationInfo ItsApplicationRegistrationInfo
        {
            // The setter always raises ItsApplicationRegistrationInfo, even when the same instance
            // is assigned again. That also re-reads any binding on it.
            get { return _itsApplicationRegistrationInfo; }
            set
            {
                _itsApplicationRegistrationInfo = value; 
                OnPropertyChanged("ItsApplicationRegistrationInfo");
            }
        }
        
        /// <summary>
        /// Gets a bool indicating whether the Deactivate button is currently displayed
        /// </summary>
        public bool ItsDisplayDeactivateButtonFlag
        {
            // This has no setter, so bindings only read it. A change to
            // _itsDisplayDeactivateButtonFlag reaches the view only if it is announced under this
            // property's name.
            get
            {
                return _itsDisplayDeactivateButtonFlag;
            }
        }

        /// <summary>
        /// Gets a bool indicating whether the Buy button is currently displayed
        /// </summary>
        public bool ItsDisplayBuyButtonFlag
        {
            // Read-only like the Deactivate flag. Writes go through _itsDisplayBuyButtonFlag and
            // need their own change notification.
            get
            {
                return _itsDisplayBuyButtonFlag;
            }
        }

        /// <summary>
        /// Gets a bool indicating whether a request can be made to get a trial key
        /// </summary>
        public bool ItsCanRequestATrialKeyFlag
        {
            // Read-only, and backed only by _itsCanRequestATrialKeyFlag.
            get { return _itsCanRequestATrialKeyFlag; }
        }

        /// <summary>
        /// Gets a bool indicating whether a button will display which will allow the user to use their cached license key
        /// </summary>
        public bool ItsDisplayCachedKeyFlag
        {
            get
            {
                // True when the entitlement has expired, or when the current license response is
                // an Evaluation. A null info or a null response counts as not Evaluation. The
                // value is computed on every read and never announced, so a bound view sees a
                // change only when the binding reads again.
                return (ItsEntitlementExpiredFlag || (ItsApplicationRegistrationInfo != null && ItsApplicationRegistrationInfo.LicenseResponse != null && ItsApplicationRegistrationInfo.LicenseResponse.LicenseType == LicenseType.Evaluation));
            }
        }

        public bool ItsAttemptingRegistrationFlag
        {
            get { return _attemptingRegistrationFlag; }
            set
            {
                // Raised on every assignment, even when the value is unchanged.
                _attemptingRegistrationFlag = value;
                OnPropertyChanged("ItsAttemptingRegistrationFlag");
            }
        }
        public string ItsBuyButtonText
        {
            get { return _itsBuyButtonText; }
            set
            {
                _itsBuyButtonText = value;
                OnPropertyChanged("ItsBuyButtonText");
            }
        }

        public ICommand ItsBuyCommand
        {
            // Backed by _buyAnUpgradeCommand. The notification name must stay "ItsBuyCommand" for
            // the view to pick up a replacement.
            get { return _buyAnUpgradeCommand; }
            set
            {
                _buyAnUpgradeCommand = value;
                OnPropertyChanged("ItsBuyCommand");
            }
        }

        public ICommand ItsRequestATrialKeyCommand 
        {
            get { return _requestATrialKeyCommand; }
            set
            {
                _requestATrialKeyCommand = value;
                OnPropertyChanged("ItsRequestATrialKeyCommand");
            }
        }

        /// <summary>
        /// Gets/sets the ICommand to record the user has seen a notification
        /// </summary>
        public ICommand ItsClearNotificationCommand
        {
            // The setter raises no notification, so a command assigned after the view binds is not
            // seen.
            get { return _clearNotificationCommand; }
            set { _clearNotificationCommand = value; }
        }

        /// <summary>
        /// Gets/sets a bool indicating whether the user's license has expired
        /// </summary>
        public bool ItsEntitlementExpiredFlag
        {
            // An auto-property with no notification. Changing it also changes
            // ItsDisplayCachedKeyFlag, and neither is announced.
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the user-specified text for the notification
        /// </summary>
        public string ItsNotificationText
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets/sets the user-specified text for the hyperlink shown in the notification
        /// </summary>
        public string ItsNotificationLinkText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the user-specified URL for the hyperlink shown in the notification
        /// </summary>
        public Uri ItsNotificationUri
        {
            // Like the text properties above, assigning this raises no change notification.
            get { return _itsNotificationUri; }
            set { _itsNotificationUri = value; }
        }

        /// <summary>
        /// Gets/sets the ICommand to quit the application
        /// </summary>
        public ICommand ItsQuitCommand
        {
            // Backed by the field _requestAnUpgradeCommand, so this property and that field always
            // hold the same command.
            get { return _requestAnUpgradeCommand; }
            set
            {
                _requestAnUpgradeCommand = value;
                OnPropertyChanged("ItsQuitCommand");
            }
        }

        /// <summary>
        /// Gets/sets the ICommand to register the user with RalnoVan and the current application
        /// </summary>
        public DelegateCommand ItsRegisterCommand
        {
            // This is bound by RegisterButton, but the setter raises no notification. The command
            // has to be in place before the window binds.
            get { return _registerCommand; }
            set { _registerCommand = value; }
        }

        /// <summary>
        /// Gets/sets a bool indicating whether the registration process has completed
        /// </summary>
        public bool ItsRegistrationCompletedFlag { get; set; }

        /// <summary>
        /// Gets/sets the UserRegistrationInfo for this view model
        /// </summary>
        public UserRegistrationInfo ItsUserRegistrationInfo
        {
            // Assignment is not announced, so bindings keep the instance they first read.
            get { return _itsUserRegistrationInfo; }
            set { _itsUserRegistrationInfo = value; }
        }

        public string ItsMetaCareExpirationDate
        {
            get { return _itsMetaCareExpirationDate; }
            // Only this class can set the date. It is kept as a string, so any formatting is
            // applied before it is assigned.
            private set
            {
                _itsMetaCareExpirationDate = value;
                OnPropertyChanged("ItsMetaCareExpirationDate");
            }
        }
        #endregion
    }
}
