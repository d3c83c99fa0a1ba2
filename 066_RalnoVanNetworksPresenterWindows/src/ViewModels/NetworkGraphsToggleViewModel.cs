/*
 * An MEF-exported view model built on NotificationObject that holds an event aggregator, a
 * scanning-state model, seven boolean flags named after graph views, and four commands that take a
 * Button parameter. Each command is read through a public property with a private setter, so only
 * this class can assign it. The two sweep-device properties can be set by any caller.
 */
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFiAnalytics.Models;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFiAnalytics.Events;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.Views;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class NetworkGraphsToggleViewModel : NotificationObject
    {
        /// <summary>
        /// It is readonly, so it can be assigned only in a field initializer or a constructor.
        /// </summary>
        private readonly IEventAggregator itsEventAggregator;
        private ScanningStateModel itsScanState;
        /// <summary>
        /// These fields have no access modifier, so they are private, and each starts as false.
        /// </summary>
        bool itsWifiNetworksFlag;
        bool itsCurrentTraceFlag;
        bool itsWifiSpectrumFlag;
        bool itsApDensityFlag;
        bool itsSpectrumDensityFlag;
        bool itsReallocationFlag;
        bool itsAllowableEmitterSpanFlag;

        /// <summary>
        /// Backing fields for the command properties below; each stays null until it is assigned.
        /// </summary>
        DelegateCommand<Button> networkAPsCommand;
        DelegateCommand<Button> apDensityCommand;
        DelegateCommand<Button> currentTraceCommand;
        DelegateCommand<Button> spectrumDensityCommand;

        /// <summary>
        /// Flag indicating if the user has a sweep device or not.
        /// </summary>
        public bool ItsHasSweepDeviceFlag { get; set; }
        /// <summary>
        /// Sweep data available flag
        /// </summary>
        public bool ItsSweepDataAvailableFlag { get; set; }

        /// <summary>
        /// Command raised when the user has toggled the Network APs button.
        /// </summary>
        public DelegateCommand<Button> ItsNetworkAPsCommand
        {
            get { return networkAPsCommand; }
            // The setter only stores the field and raises no property-change notification.
            private set { networkAPsCommand = value; }
        }

        public DelegateCommand<Button> ItsApDensityCommand
        {
            get { return apDensityCommand; }
            private set { apDensityCommand = value; }
        }


        public DelegateCommand<Button> ItsCurrentTraceCommand
        {
            get { return currentTraceCommand; }
            private set { currentTraceCommand = value; }
        }


        public DelegateCommand<Button> ItsSpectrumDensityCommand
        {
            get { return spectrumDensityCommand; }
            private set { spectrumDensityCommand = value; }
        }
    }
}
