/*
 * View model for the application's state screen, exported under its own type and disposable. It
 * publishes the current app state, header text, error message, splash image, file-loading progress
 * and several visibility flags to WPF bindings through Prism's NotificationObject. It also holds
 * subscription tokens for adapter enable and disable events, two System.Timers timers, an icon
 * frame array with an index and an animation thread. Most setters raise PropertyChanged on every
 * assignment. The envelopes collection and the troubleshoot flag only notify when the value
 * actually changes.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RalnoVan.Inssider;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.WiSpy.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Monolith.Windows.Enums;
using Microsoft.Practices.Prism.ViewModel;
using RalnoVan.Infrastructure.Events.Arguments;
using System.Collections.ObjectModel;
using System.Windows;
using WPFLocalizeExtension.Engine;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Windows;
using RalnoVan.Monolith.Windows.Resources;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    /// <summary>
    /// Exported under its concrete type, so importers ask for AppStateViewModel directly rather
    /// than through an interface.
    /// </summary>
    [Export(typeof (AppStateViewModel))]
    public class AppStateViewModel : NotificationObject, IDisposable
    {
        #region: Private member... :

        private readonly IEventAggregator _eventAggregator;
        private readonly ScanningStateModel _scanningStateModel;
        private readonly IWiSpySweepDeviceManager _sweepDeviceManager;
        private IAppSettingsAccessor _appSettingsAccessor;

        private string _appStateHeader;
        private TonicAppState _appState;

        /// <summary>
        /// Tokens from subscribing to the adapter enabled and disabled events, kept so those
        /// handlers can be unsubscribed with them.
        /// </summary>
        private SubscriptionToken _adapterEnabledToken;
        private SubscriptionToken _adapterDisabledToken;
        private string _errorMessage;

        private BitmapSource _splashImageSource;
        /// <summary>
        /// _windowIconImageIndex selects the current entry of _windowIconImageSet, so it must stay
        /// between 0 and the array length minus one.
        /// </summary>
        private BitmapSource[] _windowIconImageSet;
        private int _windowIconImageIndex;
        private Thread _animationThread;

        private string _driverLoadUrl;
        private bool _showFileLoadingView;
        private bool _showSupportUrlFlag;
        private bool _showTroubleshootButton;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so anything its handlers
        /// change on WPF objects has to be marshalled to the dispatcher.
        /// </summary>
        private System.Timers.Timer _clearErrorTimer;
        private System.Timers.Timer _adapterEnabledTimer;
        private double _itsFileLoadingProgress = 0.0;

        private bool _resumeScanningEnabled;
        private bool _selectedMenuEnabled;
        private bool _isInternetConnectionAvailable;
        private ICommand _openPcapCommand;
        private ICommand _troubleshootCommand;

        private ObservableCollection<FlyingEnvelopItem> _envelopesCollecton;

        #endregion: Private member... :

        /// <summary>
        /// These command properties raise no change notification, so they need to be assigned
        /// before bindings read them, since a later replacement is not seen by the UI.
        /// </summary>
        public ICommand ItsOpenPcapCommand { get; protected set; }

        public ICommand ItsTroubleshootCommand { get; protected set; }

        #region :.. Public Properties ..:

        /// <summary>
        /// The setter notifies even when the value is unchanged, so each progress report refreshes
        /// the bar, for example 0.25 and then 0.25 again.
        /// </summary>
        public double ItsFileLoadingProgress
        {
            get { return _itsFileLoadingProgress; }
            set
            {
                _itsFileLoadingProgress = value;
                // Prism takes the property name from the lambda, so renaming the property keeps
                // the notification in step without a string literal.
                RaisePropertyChanged(() => ItsFileLoadingProgress);
            }
        }

        /// <summary>
        /// Declare flag that determines when the Load PCAP File progress bar view is visible;
        /// </summary>
        public bool ItsShowFileLoadingViewFlag
        {
            get { return _showFileLoadingView; }
            set
            {
                _showFileLoadingView = value;
                RaisePropertyChanged(() => ItsShowFileLoadingViewFlag);
            }
        }


        /// <summary>
        /// Expression-bodied with no notification, so later changes to _driverLoadUrl are not
        /// announced to bindings.
        /// </summary>
        public string ItsDriverLoadUrl => _driverLoadUrl;

        /// <summary>
        /// Get-only auto-property, so it can only be set in a constructor.
        /// </summary>
        public string ItsSupportedAdaptersUrl { get; }

        public bool ItsShowSupportUrlFlag
        {
            get { return _showSupportUrlFlag; }
            set
            {
                _showSupportUrlFlag = value;
                RaisePropertyChanged(() => ItsShowSupportUrlFlag);
            }
        }

        /// <summary>
        /// No equality check here, so assigning the same state again still raises PropertyChanged.
        /// </summary>
        public TonicAppState ItsAppState
        {
            get { return _appState; }
            set
            {
                _appState = value;
                RaisePropertyChanged(() => ItsAppState);
            }
        }

        public ObservableCollection<FlyingEnvelopItem> ItsEnvelopesCollecton
        {
            get => _envelopesCollecton;
            set
            {
                // Reference comparison: assigning the same collection instance raises nothing,
                // while adds and removes inside it are reported by ObservableCollection itself.
                if (_envelopesCollecton != value)
                {
                    _envelopesCollecton = value;
                    RaisePropertyChanged(() => ItsEnvelopesCollecton);
                }
            }
        }

        public string ItsAppStateHeader
        {
            get { return _appStateHeader; }
            set
            {
                _appStateHeader = value;
                RaisePropertyChanged(() => ItsAppStateHeader);
            }
        }

        public string ItsErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ItsErrorMessage);
            }
        }

        /// <summary>
        /// Property for keeping track of BitmapSource (Tonic - App Image Source).
        /// </summary>
        public BitmapSource ItsSplashImageSource
        {
            get { return _splashImageSource; }
            set
            {
                _splashImageSource = value;
                RaisePropertyChanged(() => ItsSplashImageSource);
            }
        }

        public bool ItsTroubleshootButtonVisibilityFlag
        {
            get => _showTroubleshootButton;
            set
            {
                // Notifies only on an actual change, so setting true twice raises a single
                // PropertyChanged.
                if (_showTroubleshootButton != value)
                {
                    _showTroubleshootButton = value;
                    RaisePropertyChanged(() => ItsTroubleshootButtonVisibilityFlag);
                }
            }
        }

        #endregion
    }
}
