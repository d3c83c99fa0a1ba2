using System;
using System.Collections.Generic;
using RalnoVan.inSSIDer.Common.Extensions;
using RalnoVan.inSSIDer.Common.Network;

namespace RalnoVan.inSSIDer.Common.Views
{
    /// <summary>
    /// Builds the windows and hands out the views the controllers drive.
    /// </summary>
    public interface IViewManager
    {
        IMainView MainView { get; }
        INetworkTableView NetworkTableView { get; }

        /// <summary>
        /// Starts the toolkit and builds the main window.
        /// </summary>
        void Init();
    }

    /// <summary>
    /// The main window: adapter choice, scan button, the network table and the extensions' views.
    /// </summary>
    public interface IMainView
    {
        event EventHandler OnMainViewClosing;

        /// <summary>
        /// The user asked to start or stop scanning with the given adapter.
        /// </summary>
        event EventHandler<SingleMessageEventArgs<WirelessNetworkDevice>> NetworkScanStateChangedEvent;

        IEnumerable<IAccessPoint> MyAccessPointCollection { set; }
        IList<WirelessNetworkDevice> MyWirelessDevices { set; }

        void InitializeComponents(List<Lazy<IExtension, IInssiderExtensionMetadata>> extensions);
        void Run();
        void SetActiveDevice(WirelessNetworkDevice device);
        void SwitchNetworkScanState(ScanningState state);
    }

    /// <summary>
    /// The table of access points.
    /// </summary>
    public interface INetworkTableView
    {
        event EventHandler<DoubleMessagesEventArgs<IAccessPoint, string>> AliasEditedEvent;
        event EventHandler<SingleMessageEventArgs<bool>> GraphCheckBoxToggledEvent;
        event EventHandler<SingleMessageEventArgs<IAccessPoint>> IndividualGraphHighlightToggledEvent;
        event EventHandler<SingleMessageEventArgs<IAccessPoint>> IndividualGraphVisibilityToggledEvent;

        void HandlePropertyChange();
    }
}
