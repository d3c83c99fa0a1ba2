using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using Microsoft.Practices.Prism.ViewModel;
using Timer = System.Timers.Timer;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    /// <summary>
    /// Exported under its own type. AppStateView imports it into ItsViewModel, whose setter makes
    /// it that view's DataContext. It is disposable because it holds event subscriptions and
    /// timers.
    /// </summary>
    [Export(typeof(AppStateViewModel))]
    public partial class AppStateViewModel : NotificationObject, IDisposable
    {
        #region private members

        private readonly IEventAggregator _eventAggregator;
        private readonly ISweepDeviceManager _sweepDeviceManager;

        /// <summary>
        /// Current setting preferences for the user
        /// </summary>
        private IAppSettingsAccessor _ltmAppSettings;

        private readonly IRecentCaptureFileProvider _recentCaptureFileProvider;
        private readonly IZipFileHandlerService _zipHandler;

        /// <summary>
        /// provides direct control over the scanning process.
        /// </summary>
        private readonly IScannerController _scannerController;

        /// <summary>
        /// Represents the current state of the scanning engine.
        /// </summary>
        private readonly ScanningStateModel _scanningStateModel;

        /// <summary>
        /// Token to unsubscribe from app state events
        /// </summary>
        private SubscriptionToken _appStateNotificationToken;
        /// <summary>
        /// Tokens are kept so each event subscription can be removed by token; losing one leaves no
        /// handle to unsubscribe that handler.
        /// </summary>
        private SubscriptionToken _scanningStateHandlerToken;
        private SubscriptionToken _primaryUpdateAvailableHandlerToken;

        private string _appStateHeader;
        private string _errorMessage;
        private BitmapSource _splashImageSource;
        private string _driverLoadUrl;
        private TonicAppState _appState;

        private bool _showSupportUrlFlag;
        private bool _unlicensedUserFlag;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so handlers that touch bound
        /// UI state must marshal to the dispatcher. Both timers are disposable.
        /// </summary>
        private Timer _blinkingTextTimer;
        private Timer _progressBarTimer;
        /// <summary>
        /// Timer intervals are in milliseconds; for example, 500 makes Elapsed fire twice a second.
        /// </summary>
        private double _timerInterval;
        private bool _fileLoadingFlag;
        private double _fileLoadingProgress;
        private bool _showFileLoadingViewFlag;

        /// <summary>
        /// Indicates if the troubleshoot button should be visible or not
        /// </summary>
        private bool _troubleshootButtonVisibilityFlag;
        
        /// <summary>
        /// The logged in user
        /// </summary>
        User _user;

        /// <summary>
        /// An indicator that help that we are showing the
        /// make an account message, rather than "Switch To Monitor Mode"
        /// </summary>
        private bool _makeFreeAccountWelcomeMessage;

        #region Command Bindings

        private ICommand _openPcapCommand;
        private ICommand _troubleshootCommand;
        private ICommand _contactSupportCommand;
        private ObservableCollection<FlyingEnvelopItem> _envelopesCollecton;
        private ObservableCollection<string> _sampleFilesCollecton;
        private ObservableCollection<CaptureFileInfo> _recentFilesCollecton;
        /// <summary>
        /// The command parameter is the clicked CaptureFileInfo, one of the items in
        /// ItsRecentFilesCollecton.
        /// </summary>
        private DelegateCommand<CaptureFileInfo> _openRecentFileCommand;
        #endregion

        #endregion

        /// <summary>
        /// Bindings refer to these property names as strings, so renaming one breaks the matching
        /// binding without a compile error.
        /// </summary>
        public ICommand ItsOpenPcapCommand { get; protected set; }
        public ICommand ItsTroubleshootCommand { get; protected set; }
        public ICommand ItsContactSupportCommand { get; protected set; }

        /// <summary>
        /// The progress of the file being loaded
        /// </summary>
        public double ItsFileLoadingProgress
        {
            get => _fileLoadingProgress;
            set => SetProperty(ref _fileLoadingProgress, value);
        }

        /// <summary>
        /// The boolean to show the intermediary view that occurs on access to the monolith
        /// </summary>
        public bool ItsShowFileLoadingViewFlag
        {
            get => _showFileLoadingViewFlag;
            set => SetProperty(ref _showFileLoadingViewFlag, value);
        }

        /// <summary>
        /// Url to use to navigate to the driver download portion of the web site
        /// </summary>
        public string ItsDriverLoadUrl => _driverLoadUrl;

        /// <summary>
        /// Url to use to navigate to the supported adapters portion of the web site
        /// </summary>
        public string ItsSupportedAdaptersUrl { get; }

        /// <summary>
        /// Determines whether or not the support url should be shown
        /// </summary>
        public bool ItsShowSupportUrlFlag
        {
            // Writes go through SetProperty so bindings are notified. Assigning the backing field
            // directly skips that and leaves the view stale.
            get => _showSupportUrlFlag;
            set => SetProperty(ref _showSupportUrlFlag, value);
        }

        /// <summary>
        /// The current application state
        /// </summary>
        public TonicAppState ItsAppState
        {
            get => _appState;
            set => SetProperty(ref _appState, value);
        }

        /// <summary>
        /// The envelope items to display on the monolith
        /// </summary>
        public ObservableCollection<FlyingEnvelopItem> ItsEnvelopesCollecton
        {
            get => _envelopesCollecton;
            set => SetProperty(ref _envelopesCollecton, value);
        }

        /// <summary>
        /// Sample files to show for start up
        /// </summary>
        public ObservableCollection<string> ItsSampleFilesCollecton
        {
            // The private setter means only this class swaps the collection. Item additions and
            // removals notify through the ObservableCollection itself; replacing the whole
            // collection notifies through SetProperty.
            get => _sampleFilesCollecton;
            private set => SetProperty(ref _sampleFilesCollecton, value);
        }

        /// <summary>
        /// Recently opened capture files
        /// </summary>
        public ObservableCollection<CaptureFileInfo> ItsRecentFilesCollecton
        {
            get => _recentFilesCollecton;
            private set => SetProperty(ref _recentFilesCollecton, value);
        }

        /// <summary>
        /// The command to hook up to when the user clicks one of the recently opened files
        /// from the startup screen
        /// </summary>
        public DelegateCommand<CaptureFileInfo> ItsOpenRecentFileCommand
        {
            // The private setter means the command is created inside this class and cannot be
            // replaced from outside.
            get => _openRecentFileCommand;
            private set => SetProperty(ref _openRecentFileCommand, value);
        }

        public string ItsAppStateHeader
        {
            get => _appStateHeader;
            set => SetProperty(ref _appStateHeader, value);
        }

        public string ItsErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public BitmapSource ItsSplashImageSource
        {
            get => _splashImageSource;
            set => SetProperty(ref _splashImageSource, value);
        }

        public bool ItsUnlicensedUserFlag
        {
            get => _unlicensedUserFlag;
            set => SetProperty(ref _unlicensedUserFlag, value);
        }

        private bool _dataSaverFlag;

        public bool ItsTroubleshootButtonVisibilityFlag
        {
            get => _troubleshootButtonVisibilityFlag;
            set => SetProperty(ref _troubleshootButtonVisibilityFlag, value);
        }

    }

}
