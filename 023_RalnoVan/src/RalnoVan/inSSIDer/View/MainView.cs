using System;
using System.Collections.Generic;
using System.Linq;
using Gtk;
using RalnoVan.inSSIDer.Common.Extensions;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.Common.Views;
using RalnoVan.inSSIDer.View.Widgets;

namespace RalnoVan.inSSIDer.View
{
    /// <summary>
    /// The main window: a menu bar, the adapter choice with the scan button, the network table,
    /// and below it one page per extension view. Setters may be called from any thread; they change
    /// the widgets on Gtk's main loop.
    /// </summary>
    public class MainView : Window, IMainView
    {
        private readonly MenuBar _menuBar = new MenuBar();
        private readonly ComboBox _deviceCombo = ComboBox.NewText();
        private readonly Button _scanButton = new Button("Start");
        private readonly Label _statusLabel = new Label();
        private readonly Notebook _extensionBook = new Notebook();
        private IList<WirelessNetworkDevice> _devices = new List<WirelessNetworkDevice>();

        public MainView()
            : base("inSSIDer")
        {
            DefaultWidth = 1100;
            DefaultHeight = 700;

            var fileMenu = new Menu();
            var preferencesItem = new MenuItem("Preferences...");
            preferencesItem.Activated += (sender, e) => new PreferencesView().ShowAll();
            var quitItem = new MenuItem("Quit");
            quitItem.Activated += (sender, e) => Close();
            fileMenu.Append(preferencesItem);
            fileMenu.Append(quitItem);
            _menuBar.Append(new MenuItem("File") { Submenu = fileMenu });

            var toolbar = new HBox(false, 6) { BorderWidth = 4 };
            toolbar.PackStart(new Label("Adapter:"), false, false, 0);
            toolbar.PackStart(_deviceCombo, false, false, 0);
            toolbar.PackStart(_scanButton, false, false, 0);
            toolbar.PackStart(_statusLabel, false, false, 6);
            _scanButton.Clicked += ScanButtonClicked;

            MyNetworkTableView = new NetworkTableView();
            var paned = new VPaned { Position = 420 };
            paned.Pack1(MyNetworkTableView, true, true);
            paned.Pack2(_extensionBook, true, true);

            var box = new VBox(false, 0);
            box.PackStart(_menuBar, false, false, 0);
            box.PackStart(toolbar, false, false, 0);
            box.PackStart(paned, true, true, 0);
            Add(box);

            DeleteEvent += (sender, e) => Close();
        }

        public event EventHandler OnMainViewClosing;

        public event EventHandler<SingleMessageEventArgs<WirelessNetworkDevice>> NetworkScanStateChangedEvent;

        public NetworkTableView MyNetworkTableView { get; private set; }

        public IEnumerable<IAccessPoint> MyAccessPointCollection
        {
            set
            {
                // The scanner goes on changing its list, so the table gets a copy.
                List<IAccessPoint> accessPoints = value == null ? new List<IAccessPoint>() : value.ToList();
                MyNetworkTableView.MyAccessPoints = accessPoints;
                Application.Invoke(delegate { _statusLabel.Text = string.Format("{0} networks", accessPoints.Count); });
            }
        }

        public IList<WirelessNetworkDevice> MyWirelessDevices
        {
            set
            {
                IList<WirelessNetworkDevice> devices = new List<WirelessNetworkDevice>(value);
                Application.Invoke(delegate
                {
                    _devices = devices;
                    ((ListStore)_deviceCombo.Model).Clear();
                    foreach (WirelessNetworkDevice device in devices)
                        _deviceCombo.AppendText(device.Driver);
                });
            }
        }

        public void InitializeComponents(List<Lazy<IExtension, IInssiderExtensionMetadata>> extensions)
        {
            foreach (Lazy<IExtension, IInssiderExtensionMetadata> extension in extensions)
            {
                var widget = extension.Value.MyWidget as Widget;
                if (widget != null)
                    _extensionBook.AppendPage(widget, new Label(extension.Metadata.Name));

                var menu = extension.Value.MyMenu as Menu;
                if (menu != null)
                    _menuBar.Append(new MenuItem(extension.Metadata.Name) { Submenu = menu });
            }
        }

        public void Run()
        {
            ShowAll();
            Application.Run();
        }

        public void SetActiveDevice(WirelessNetworkDevice device)
        {
            Application.Invoke(delegate { _deviceCombo.Active = _devices.IndexOf(device); });
        }

        public void SwitchNetworkScanState(ScanningState state)
        {
            Application.Invoke(delegate { _scanButton.Label = state == ScanningState.Scanning ? "Stop" : "Start"; });
        }

        private void Close()
        {
            // The table saves its column order on Dispose; the controllers then save the settings.
            MyNetworkTableView.Dispose();

            var handler = OnMainViewClosing;
            if (handler != null)
                handler(this, EventArgs.Empty);

            Application.Quit();
        }

        private void ScanButtonClicked(object sender, EventArgs e)
        {
            WirelessNetworkDevice device = _deviceCombo.Active >= 0 && _deviceCombo.Active < _devices.Count
                ? _devices[_deviceCombo.Active]
                : null;

            var handler = NetworkScanStateChangedEvent;
            if (handler != null)
                handler(this, new SingleMessageEventArgs<WirelessNetworkDevice>(device));
        }
    }
}
