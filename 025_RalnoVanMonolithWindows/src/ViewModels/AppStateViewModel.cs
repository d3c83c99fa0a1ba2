/*
 * Holds the state the app-state view shows: whether a file is loading and its progress, the header
 * and error text, a splash image, unlicensed and troubleshoot flags, and the collections of
 * envelopes, sample files and recent capture files. It exposes commands to open a pcap, open a
 * recent file, troubleshoot and contact support. Exported to MEF and IDisposable, it keeps
 * subscription tokens for file-load complete, canceled and progress events and two System.Timers
 * timers.
 */
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Cloud.Core.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Delegates;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Utility;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Monolith.Windows.Magpie;
using RalnoVan.Monolith.Windows.Properties;
using RalnoVan.Monolith.Windows.Utility;
using RalnoVan.Monolith.Windows.Views;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.Tonic.SweepDevice.Enums;
using RalnoVan.Tonic.SweepDevice.Interfaces;
using RalnoVan.Tonic.SweepDevice.Utility;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RalnoVan.Monolith.Windows.Events;
using RalnoVan.WiFiAnalytics.Enums;

namespace RalnoVan.Monolith.Windows.ViewModels {
	[Export(typeof(AppStateViewModel))]
	public partial class AppStateViewModel : NotificationObject, IDisposable {

        #region Imports/Exports
        /// <summary>
        /// Readonly, so these services are fixed once the constructor has set them.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private readonly ISweepDeviceManager _sweepDeviceManager;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private readonly IRecentCaptureFileProvider _recentCaptureFileProvider;
        private readonly IZipFileHandlerService _zipFileHandlerService;
        private readonly IScannerController _wiFiScanner;
        private readonly ScanningStateModel _scanningStateModel;
        private readonly IRalnoVanAppUIStringsProvider _magpieUIStrings;
        #endregion

        #region Constants
        #endregion

        #region Private Members

        private string _applicationName;
        private TonicAppState _appState;
        /// <summary>
        /// One token is kept per file-load event, because Prism's event aggregator unsubscribes a
        /// handler by its token.
        /// </summary>
        private SubscriptionToken _fileLoadCompleteSubscriptionToken;
        private SubscriptionToken _fileLoadCanceledSubscriptionToken;
        private SubscriptionToken _fileLoadProgressSubscriptionToken;
        private string _bitmapPath;
        private BitmapSource _splashImageSource;
        private string _imageDirectory;
        private bool _showProgressBar;
        private bool _showFileLoadingTextblock;
        /// <summary>
        /// System.Timers timers raise Elapsed on a thread-pool thread unless a SynchronizingObject
        /// is set, so any work from them that touches WPF objects must go through the dispatcher.
        /// </summary>
        private System.Timers.Timer _fileLoadingViewTimer;
        private System.Timers.Timer _renderDelayTimer;
        private double _progressValue;
        private bool _appStateHasChanged;
        private bool _showFileLoadingView;
        private bool _showVisualizationView;
        private bool _showUnlicensedView;
        private IAuthService _authService;
        private bool _isFreeTestVersion;
        private ICommand _openPcapCommand;
        private ICommand _troubleshootCommand;
        private ICommand _contactSupportCommand;
        private ObservableCollection<FlyingEnvelopItem> _envelopesCollection;
        private ObservableCollection<string> _sampleFileCollection;
        private ObservableCollection<CaptureFileInfo> _recentFilesCollection;
        private DelegateCommand<CaptureFileInfo> _openRecentFileCommand;
        private string _errorMessage;
        private bool _troubleShootButtonVisibilityFlag;

        #endregion

        #region Constructors

        #endregion
        #region Import/Export Properties

        #endregion
        #region Commands

        /// <summary>
        /// Unlike the two commands below, this one notifies, so a command assigned after the view
        /// has bound still reaches it.
        /// </summary>
        public ICommand ItsOpenPcapCommand {
            get { return _openPcapCommand; }
            protected set { _openPcapCommand = value; RaisePropertyChanged(nameof(ItsOpenPcapCommand)); }
        }

        public ICommand ItsTroubleshootCommand { get; protected set; }

        public ICommand ItsContactSupportCommand { get; protected set; }

        #endregion
        #region View Model Properties

        /// <summary>
        /// Each set raises PropertyChanged even when the value is unchanged, because none of these
        /// setters compares the old and new values.
        /// </summary>
        public double ItsFileLoadingProgress {
            get { return _progressValue; }
            set { _progressValue = value; RaisePropertyChanged(nameof(ItsFileLoadingProgress)); }
        }

        public bool ItsShowFileLoadingViewFlag {
            get { return _showFileLoadingView; }
            set { _showFileLoadingView = value; RaisePropertyChanged(nameof(ItsShowFileLoadingViewFlag)); }
        }

        /// <summary>
        /// Looked up on every read with Resources.Culture; a missing key gives null, and a null
        /// culture falls back to the current UI culture.
        /// </summary>
        public string ItsDriverLoadUrl => Resources.ResourceManager.GetString("cfg_driverLoadUrl", Resources.Culture);

        public string ItsSupportedAdaptersUrl => Resources.ResourceManager.GetString("cfg_ralnovanSupportedAdaptersUrl", Resources.Culture);

        /// <summary>
        /// Backed by _showVisualizationView, so this flag and that field are one value.
        /// </summary>
        public bool ItsShowSupportUrlFlag {
            get { return _showVisualizationView; }
            set { _showVisualizationView = value; RaisePropertyChanged(nameof(ItsShowSupportUrlFlag)); }
        }

        public TonicAppState ItsAppState {
            get { return _appState; }
            set { _appState = value; RaisePropertyChanged(nameof(ItsAppState)); }
        }

        /// <summary>
        /// The setter raises no notification, so a bound view does not see a replaced collection;
        /// changes inside the collection are signalled by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<FlyingEnvelopItem> ItsEnvelopesCollecton {
            get { return _envelopesCollection; }
            set { _envelopesCollection = value; }
        }

        /// <summary>
        /// Private setters without notification; bound views follow item changes through
        /// ObservableCollection, not replacement of the collection.
        /// </summary>
        public ObservableCollection<string> ItsSampleFilesCollecton {
            get { return _sampleFileCollection; }
            private set { _sampleFileCollection = value; }
        }

        public ObservableCollection<CaptureFileInfo> ItsRecentFilesCollecton {
            get { return _recentFilesCollection; }
            private set { _recentFilesCollection = value; }
        }

        /// <summary>
        /// Private setter without notification, so the view uses only a command that was set before
        /// its first read.
        /// </summary>
        public DelegateCommand<CaptureFileInfo> ItsOpenRecentFileCommand
        {
            get { return _openRecentFileCommand; }
            private set { _openRecentFileCommand = value; }
        }

        public string ItsAppStateHeader {
            // Lazily loads str_NoFileLoadedHeader on a read while the field is null. Setting null
            // makes the next read load it again, so setting null and then reading gives the
            // resource text, not null.
            get => _applicationName ?? (_applicationName = Resources.ResourceManager.GetString("str_NoFileLoadedHeader", Resources.Culture));
            set { _applicationName = value; RaisePropertyChanged(nameof(ItsAppStateHeader)); }
        }

        public string ItsErrorMessage {
            get => _errorMessage;
            set { _errorMessage = value; RaisePropertyChanged(nameof(ItsErrorMessage)); }
        }
        public BitmapSource ItsSplashImageSource {
            get { return _splashImageSource; }
            set { _splashImageSource = value; RaisePropertyChanged(nameof(ItsSplashImageSource)); }
        }

        /// <summary>
        /// Backed by _showUnlicensedView, so the flag and that field are one value.
        /// </summary>
        public bool ItsUnlicensedUserFlag {
            get { return _showUnlicensedView; }
            set { _showUnlicensedView = value; RaisePropertyChanged(nameof(ItsUnlicensedUserFlag)); }
        }

        public bool ItsTroubleshootButtonVisibilityFlag {
            get { return _troubleShootButtonVisibilityFlag; }
            set { _troubleShootButtonVisibilityFlag = value; RaisePropertyChanged(nameof(ItsTroubleshootButtonVisibilityFlag)); }
        }
        #endregion
    }
}
