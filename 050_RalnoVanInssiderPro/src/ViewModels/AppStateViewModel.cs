/*
 * Drives the startup and splash screen state of the app. It starts in SettingUpHardwareScan and
 * animates eight splash frames on a thread-pool task, which also refreshes the actions text while
 * scanning. When the scanner controller reports it is initialized, the state moves to Scanning,
 * unless a pcap file named on the command line has already moved it to DataAvailable. The first
 * non-empty network collection also moves it to DataAvailable, which ends the animation loop. The
 * forward changes from those handlers publish AppStateChangedEvent, and the two one-time handlers
 * remove their own subscriptions using stored tokens.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.InssiderPro;
using RalnoVan.InssiderPro.Enums;
using RalnoVan.InssiderPro.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiScanner.Windows.Events;
using Microsoft.Practices.Prism.ViewModel;

namespace RalnoVan.InssiderPro.ViewModels
{
    /// <summary>
    /// MEF shares one instance of this view model among all importers in the container.
    /// </summary>
    [Export(typeof(AppStateViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AppStateViewModel : NotificationObject, IDisposable
    {

        #region Fields
        private readonly IEventAggregator m_EventAggregator;
        private readonly ScanningStateModel m_ScanningStateModel;

        /// <summary>
        /// The setter is private, so only the handlers below change the state. The enum's declared
        /// order matters, because UpdateAppStateBeforeScannerInit compares states with &gt;=.
        /// </summary>
        public InssiderAppState ItsAppState
        {
            get { return m_AppState; }
            private set
            {
                if (value == m_AppState)
                    return;

                m_AppState = value;
                RaisePropertyChanged(() => ItsAppState);
            }
        }
        private InssiderAppState m_AppState;

        public string ItsAppStateHeader
        {
            get { return m_AppStateHeader; }
            set
            {
                // The incoming value must not be null, because Equals is called on it.
                // ItsActionsMessage compares with == instead and accepts null.
                if (value.Equals(m_AppStateHeader))
                    return;
                m_AppStateHeader = value;
                RaisePropertyChanged(() => ItsAppStateHeader);
            }
        }
        private string m_AppStateHeader;

        public string ItsAppStateMessage
        {
            get { return m_AppStateMessage; }
            set
            {
                if (value.Equals(m_AppStateMessage))
                    return;
                m_AppStateMessage = value;
                RaisePropertyChanged(() => ItsAppStateMessage);
            }
        }
        private string m_AppStateMessage;

        public string ItsActionsMessage
        {
            get { return m_ActionsMessage; }
            set
            {
                if (value == m_ActionsMessage)
                    return;

                m_ActionsMessage = value;
                RaisePropertyChanged(() => ItsActionsMessage);
            }
        }
        private string m_ActionsMessage;

        private BitmapSource m_SplashImageSource;
        public BitmapSource ItsSplashImageSource
        {
            get { return m_SplashImageSource; }
            set
            {
                if (value == m_SplashImageSource)
                    return;
                m_SplashImageSource = value;
                RaisePropertyChanged(() => ItsSplashImageSource);
            }
        }

        /// <summary>
        /// Tokens are kept so that OnNetworksUpdated and OnScannerControllerInitialized can
        /// unsubscribe themselves after the transition they handle.
        /// </summary>
        private SubscriptionToken m_EssidCollectionUpdatedEvent = null;
        private SubscriptionToken m_ScannerControllerInitializedEvent;
        /// <summary>
        /// Frames and the current frame index are read and advanced only by the UpdateSplashImage
        /// loop.
        /// </summary>
        private BitmapSource[] m_SplashImageSources;
        private int m_SplashImageIndex;
        private Thread m_SplashImageThread;
        #endregion

        #region Constructors

        [ImportingConstructor]
        public AppStateViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel)
        {
            m_EventAggregator = eventAggregator;
            m_ScanningStateModel = scanningStateModel;

            // The state must be set before the animation task starts, because the loop reads
            // ItsAppState on every tick. Subscriptions come last, so the state is set before any
            // handler can run.
            InitAppState();
            InitSplashImageSource();
            InitSubscribers();
        }

        #endregion

        #region Private Methods
        private void InitAppState()
        {
            ItsAppState = InssiderAppState.SettingUpHardwareScan;
            ShowSettingUpHardwareState();
        }

        private void InitSplashImageSource()
        {
            m_SplashImageSources = new BitmapSource[8];
            // Eight frames are loaded, numbered 0 to 7 in their file names, from a path relative
            // to the application.
            for (int animationFrame = 0; animationFrame < 8; animationFrame++)
            {
                m_SplashImageSources[animationFrame] = new BitmapImage(new Uri(string.Format(@"..\Images\SplashAnimation\INSSIDER_SPLASH_V2_{0}.png", animationFrame), UriKind.Relative));
            }
            ItsSplashImageSource = m_SplashImageSources[0];
            // The loop runs off the UI thread until the state reaches DataAvailable.
            Task.Run(UpdateSplashImage);
        }

        private void InitSubscribers()
        {
            m_ScannerControllerInitializedEvent = m_EventAggregator.GetEvent<ScannerControllerInitializedEvent>().Subscribe(OnScannerControllerInitialized, true);
            m_EventAggregator.GetEvent<ScanningDataException>().Subscribe(OnScanningDataExceptionReceived);
            m_EssidCollectionUpdatedEvent = m_EventAggregator.GetEvent<EssidCollectionUpdatedEvent>().SubscribeOnUIThread(OnNetworksUpdated, true);
            m_EventAggregator.GetEvent<AirplaneModeEvent>().Subscribe(OnAirplaneModeChanged);
            m_EventAggregator.GetEvent<ScannerFailureEvent>().SubscribeOnUIThread(OnScannerFailureReceived);
        }

        private void UpdateStateTextFromScannerType()
        {
            // This runs on every 120 ms animation tick. In Scanning it overwrites
            // ItsActionsMessage each time, including messages set by the airplane-mode, exception
            // or scanner-init handlers. In other states the message is left as it is.
            switch (ItsAppState)
            {
                case InssiderAppState.SettingUpHardwareScan:
                    ItsActionsMessage = "";
                    break;
                case InssiderAppState.Scanning:
                    ItsActionsMessage = string.Format("Scanning with {0} Hardware", m_ScanningStateModel.ItsScannerType);
                    break;
            }
        }

        private void ShowSettingUpHardwareState()
        {
            ItsAppStateHeader = "Launching INSSIDER PRO";
            ItsAppStateMessage = "Your session is almost ready.";
        }

        private void OnAirplaneModeChanged(bool isAirplaneModeActive)
        {
            // Only activation is handled, and turning airplane mode off changes nothing here.
            if (isAirplaneModeActive)
            {
                ItsActionsMessage = "Detecting hardware changes...";
                m_EventAggregator.GetEvent<ToastEvent>()
                    .Publish(new NotificationEventArgs("Resetting your adapter for a hardware scan soon."));
            }
        }
        private void OnScanningDataExceptionReceived(Exception exception)
        {
            ItsActionsMessage = "Restarting Hardware Scan";
        }

        private void OnScannerControllerInitialized(EventArgs eventArgs)
        {
            // The null check covers the handler running before the subscription token has been
            // assigned.
            if (m_ScannerControllerInitializedEvent != null)
            {
                m_EventAggregator.GetEvent<ScannerControllerInitializedEvent>().Unsubscribe(m_ScannerControllerInitializedEvent);
            }
            // The pcap check runs first so that, if it switches to DataAvailable, the state check
            // below skips the Scanning transition.
            CheckPendingPcapOpenRequest();

            if (ItsAppState != InssiderAppState.DataAvailable)  //if the user opens a pcap file before the scanner controller can load, the appstate will already be in DataAvailable
                UpdateAppStateBeforeScannerInit();
        }

        private void UpdateAppStateBeforeScannerInit()
        {
            // States at or after Scanning in the enum are never moved back to Scanning.
            if (ItsAppState >= InssiderAppState.Scanning)
                return;
            
            ItsAppState = InssiderAppState.Scanning;
            ItsActionsMessage = string.Format("Looking for Networks with {0}...", m_ScanningStateModel.ItsScannerType);
            // Requests a scan of all networks when the state enters Scanning.
            m_EventAggregator.GetEvent<StateChangeRequestScanAllNetworksEvent>().Publish(EventArgs.Empty);
            ItsAppStateHeader = "Finding all nearby WiFi Networks..";
            ItsAppStateMessage = "Street name coming soon!";
            m_EventAggregator.GetEvent<AppStateChangedEvent>().Publish(ItsAppState);
        }

        private void OnNetworksUpdated(System.Collections.Generic.ICollection<RalnoVan.WiFi.Core.Interfaces.IEssidDetails> data)
        {

            Trace.WriteLine("Ssid Count: " + data.Count);

            // An empty collection keeps the subscription, so a later non-empty update can still
            // end the splash.
            if (data.Count <= 0)
                return;

            if (m_EssidCollectionUpdatedEvent != null)
            {
                m_EventAggregator.GetEvent<EssidCollectionUpdatedEvent>().Unsubscribe(m_EssidCollectionUpdatedEvent);
            }

            // Besides notifying listeners, DataAvailable makes the animation loop exit at its next
            // tick.
            ItsAppState = InssiderAppState.DataAvailable;
            m_EventAggregator.GetEvent<AppStateChangedEvent>().Publish(ItsAppState);
            Trace.WriteLine("Networks Updated from Scanner");
        }

        private void OnScannerFailureReceived(string message)
        {
            m_EventAggregator.GetEvent<BottomNotificationEvent>().Publish(new NotificationEventArgs(message));
        }

        private void UpdateSplashImage()
        {
            while (true)
            {
                try
                {
                    // Each frame shows for 120 ms, so a full cycle of eight frames takes about 960
                    // ms.
                    Thread.Sleep(120);
                }
                catch (ThreadInterruptedException)
                {
                    return;
                }
                catch (ThreadAbortException)
                {
                    return;
                }

                // The loop ends for good here, and the last frame shown stays in
                // ItsSplashImageSource.
                if (ItsAppState == InssiderAppState.DataAvailable)
                    return;

                UpdateStateTextFromScannerType();

                ItsSplashImageSource = m_SplashImageSources[m_SplashImageIndex];
                m_SplashImageIndex += 1;
                // The index wraps around, so after frame 7 it becomes 8 % 8 = 0.
                m_SplashImageIndex %= m_SplashImageSources.Length;
            }
        }

        #endregion

        #region Public Methods
        #endregion

        public void Dispose()
        {
            CloseThreads();
        }

        private void CloseThreads()
        {
        }

        private void CheckPendingPcapOpenRequest()
        {
            // Element 0 is the program itself, so a pcap path can only be the first real argument
            // at index 1.
            var args = Environment.GetCommandLineArgs();
            if (args.Length < 2)
                return;

            var pcapPath = args[1];
            // A path that does not exist is ignored, and the normal scanner transition follows.
            if(File.Exists(pcapPath))
            {
                // Listeners receive the switch to DataAvailable.
                ItsAppState = InssiderAppState.DataAvailable;
                m_EventAggregator.GetEvent<AppStateChangedEvent>().Publish(ItsAppState);
                // The state change is published before the parse request, so listeners already see
                // DataAvailable when parsing starts.
                m_EventAggregator.GetEvent<PcapParseRequestEvent>().Publish(pcapPath);
            }
        }
    }
}
