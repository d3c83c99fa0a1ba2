namespace RalnoVan.Wifi.Filters.View
{
    using RalnoVan.Filters.Views;
    using RalnoVan.Wifi.Resource;
    using System.Windows.Forms;

    /// <summary>
    /// The filter bar docked above the Wi-Fi table (WifiView lays it out): one row of the 038 filter
    /// controls WifiFiltersController listens to, and one row of the filter tabs it adds and removes.
    /// </summary>
    public class WifiFiltersView : UserControl
    {
        private readonly FlowLayoutPanel controlsPanel;
        private readonly FlowLayoutPanel tabsPanel;

        public WifiFiltersView()
        {
            this.SsidVendorFilterControl = new TextFilterControl();
            this.MacAddressFilterControl = new TextFilterControl();
            this.SecurityControl = new DropDownFilterControl();
            this.PhyTypeFilterControl = new DropDownFilterControl();
            this.ChannelBandFilterControl = new ChannelBandFilterControl();
            this.SignalStrengthControl = new ToggleTextFilterControl(RM.GetString("SignalFilterBelow"), RM.GetString("SignalFilterAbove"));
            this.HiddenSsidControl = new CheckBoxFilterControl();

            this.controlsPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false };
            this.controlsPanel.Controls.AddRange(new Control[] {
                this.SsidVendorFilterControl, this.MacAddressFilterControl, this.ChannelBandFilterControl, this.SecurityControl,
                this.PhyTypeFilterControl, this.SignalStrengthControl, this.HiddenSsidControl });
            this.tabsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            this.Controls.Add(this.tabsPanel);
            this.Controls.Add(this.controlsPanel);
        }

        public TextFilterControl SsidVendorFilterControl { get; private set; }

        public TextFilterControl MacAddressFilterControl { get; private set; }

        public DropDownFilterControl SecurityControl { get; private set; }

        public DropDownFilterControl PhyTypeFilterControl { get; private set; }

        public ChannelBandFilterControl ChannelBandFilterControl { get; private set; }

        public ToggleTextFilterControl SignalStrengthControl { get; private set; }

        public CheckBoxFilterControl HiddenSsidControl { get; private set; }

        /// <summary>The filter tabs shown, in the order they were added.</summary>
        public Control.ControlCollection WifiFilterTabs
        {
            get { return this.tabsPanel.Controls; }
        }

        public void AddTab(FilterTab tab)
        {
            this.tabsPanel.Controls.Add(tab);
        }

        public void RemoveTab(FilterTab tab)
        {
            this.tabsPanel.Controls.Remove(tab);
        }
    }
}
