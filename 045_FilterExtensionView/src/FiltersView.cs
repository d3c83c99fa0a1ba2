/*
 * Shows a list of access-point filters in a GTK tree view and turns each user action on it into an
 * event; subscribers make every actual change to the filters. Filters come in through the
 * MyFilters setter, which rebuilds a one-column list store on the GTK main loop. The tree shows
 * that store through a sort model, and cell data functions read each filter's enabled flag,
 * property, operator and value when the row is drawn. Menu items, file dialogs, header clicks,
 * checkbox toggles and cell edits each raise one of the public events, carrying an expression
 * string, a file path, a flag or the affected filter. Dispose detaches the handlers that
 * CreateMainMenu and CreateToggleColumn attach.
 */
namespace FilterExtension.View
{
    using System;
    using System.Collections.Generic;
    using RalnoVan.inSSIDer.Common.Network;
    using RalnoVan.inSSIDer.Common.Extensions;
    using FilterFramework;
    using RalnoVan.inSSIDer.View.Utilities;
    using RalnoVan.inSSIDer.View.Widgets;
    using Gtk;
    
    [System.ComponentModel.ToolboxItem(true)]
    public partial class FiltersView : Gtk.Bin, IFilterView<IAccessPoint>, IWidget
    {
        #region Private members

        /// <summary>
        /// Lock object held while the MyFilters setter queues its update; no other member of this
        /// class takes it.
        /// </summary>
        readonly object _networkLock = new object();

        /// <summary>
        /// Backing store with one column, which holds each IFilter&lt;IAccessPoint&gt; object
        /// itself; every renderer and sort function reads column 0 and gets its text from that
        /// filter.
        /// </summary>
        Gtk.ListStore MyFilterListStore { get; set; }
        /// <summary>
        /// Sorted view over the list store, and the model the tree actually displays. It is static
        /// so the static column factory can register sort functions on it, and each constructor
        /// call replaces it with a model over that instance's store.
        /// </summary>
        static Gtk.TreeModelSort MyTreeModelSort { get; set; }

        /// <summary>
        /// Dialog that asks for the text of SSID, vendor and other string filters; a new one is
        /// created for each request and disposed afterwards.
        /// </summary>
        StringFilterValueDialog MyStringFilterView { get; set; }

        /// <summary>
        /// Check button used as the toggle column's header; its Active and Inconsistent flags
        /// summarise how many filters are enabled.
        /// </summary>
        Gtk.CheckButton MyFilterHeaderCheckButton { get; set; }
        /// <summary>
        /// The toggle column and its renderer are kept so Dispose can detach the header-click and
        /// checkbox-toggle handlers attached in CreateToggleColumn.
        /// </summary>
        Gtk.TreeViewColumn MyTreeViewColumn { get; set; }
        Gtk.CellRendererToggle MyCellRendererToggle { get; set; }

        /// <summary>
        /// File menu items created by CreateMainMenu, kept so Dispose can detach their Activated
        /// handlers.
        /// </summary>
        Gtk.MenuItem SaveFiltersMenuItem { get; set; }
        Gtk.MenuItem ImportFiltersMenuItem { get; set; }
        Gtk.MenuItem AppendFiltersMenuItem { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Write-only input that replaces the whole displayed filter list and resets the header
        /// checkbox to match how many filters are enabled.
        /// </summary>
        public IEnumerable<IFilter<IAccessPoint>> MyFilters
        {
            set
            {
                lock (_networkLock)
                {
                    // The rebuild is queued with Gtk.Application.Invoke so it runs on the GTK main
                    // loop, which lets callers set this property from another thread. The sequence
                    // in value is enumerated when the delegate runs, not when the setter returns.
                    Gtk.Application.Invoke(delegate
                    {
                        // Clearing first makes each assignment a full replacement, so setting the
                        // same list twice does not duplicate rows.
                        MyFilterListStore.Clear();
                        int total = 0;
                        int enabled = 0;
                        // Counts all filters and the enabled ones in one pass while appending
                        // them; for example, three filters with two enabled give total 3 and
                        // enabled 2.
                        foreach (IFilter<IAccessPoint> filter in value)
                        {
                            if (filter.IsEnabled)
                            {
                                enabled++;
                            }
                            MyFilterListStore.AppendValues(filter);
                            total++;
                        }

                        // When no filter is enabled, including when the list is empty, the header
                        // is unchecked.
                        if (enabled == 0)
                        {
                            MyFilterHeaderCheckButton.Active = false;
                            MyFilterHeaderCheckButton.Inconsistent = false;
                            return;
                        }
                        // When every filter is enabled, as with 3 of 3, the header is checked.
                        if (enabled == total)
                        {
                            MyFilterHeaderCheckButton.Active = true;
                            MyFilterHeaderCheckButton.Inconsistent = false;
                            return;
                        }
                        // In the mixed case, such as 2 of 3 enabled, the header shows the
                        // inconsistent state and Active keeps its earlier value, so the next
                        // header click flips that earlier value.
                        MyFilterHeaderCheckButton.Inconsistent = true;
                    });
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Each user action raises one of these events; the view never modifies a filter or its own
        /// store in response to one.
        /// </summary>
        public event EventHandler<SingleMessageEventArgs<bool>> FilterCheckBoxToggledEvent;
        public event EventHandler FilterClearEvent;
        public event EventHandler<SingleMessageEventArgs<IFilter<IAccessPoint>>> FilterDeleteEvent;
        public event EventHandler<SingleMessageEventArgs<string>> FiltersAppendEvent;
        public event EventHandler<SingleMessageEventArgs<string>> FiltersExportEvent;
        public event EventHandler<SingleMessageEventArgs<string>> FiltersImportEvent;
        public event EventHandler<SingleMessageEventArgs<IFilter<IAccessPoint>>> IndividualFilterVisibilityToggledEvent;
        public event EventHandler<SingleMessageEventArgs<string>> NewFilterEvent;
        public event EventHandler<DoubleMessagesEventArgs<string, string>> NewStringFilterEvent;
        public event EventHandler<DoubleMessagesEventArgs<IFilter<IAccessPoint>, string>> OperationEditedEvent;
        public event EventHandler<DoubleMessagesEventArgs<IFilter<IAccessPoint>, string>> ValueEditedEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Build runs first. The store and sort model are then created before Initialize, which
        /// assigns the sort model to the tree and registers sort functions on it, so it needs the
        /// model to exist.
        /// </summary>
        public FiltersView()
        {
            this.Build();

            // One column typed as the filter interface; each row stores a reference to a filter
            // object, not copies of its fields.
            MyFilterListStore = new ListStore(typeof(IFilter<IAccessPoint>));
            MyTreeModelSort = new TreeModelSort(MyFilterListStore);

            Initialize();
        }
        #endregion

        /// <summary>
        /// Detaches the handlers attached while building the menu and the toggle column, then
        /// disposes the widget. The column and renderer are checked for null in case the toggle
        /// column was never built.
        /// </summary>
        public override void Dispose()
        {
            SaveFiltersMenuItem.Activated -= SaveFiltersMenuItemActivated;
            ImportFiltersMenuItem.Activated -= ImportFiltersMenuItemActivated;
            AppendFiltersMenuItem.Activated -= AppendFiltersMenuItemActivated;

            if (MyTreeViewColumn != null)
            {
                MyTreeViewColumn.Clicked -= FilterToggleHeaderClicked;
            }

            if (MyCellRendererToggle != null)
            {
                MyCellRendererToggle.Toggled -= FilterVisibilityCheckboxToggled;
            }

            base.Dispose();
        }

        /// <summary>
        /// Explicit IWidget implementation that passes through the GTK widget name.
        /// </summary>
        string IWidget.Name { get { return base.Name; } }

        #region Private Methods

        /// <summary>
        /// Queues a redraw. The cell data functions read each filter's properties at draw time, so
        /// changes to existing filter objects show up without rebuilding the store.
        /// </summary>
        public void HandlePropertyChange()
        {
            QueueDraw();
        }

        #region Gui widget event handlers

        protected virtual void AddFilter(object sender, EventArgs e)
         {
            return;
        }

        /// <summary>
        /// Each fixed-property handler raises NewFilterEvent with a complete starter expression of
        /// property, operator and value, such as "Channel &gt;= 1". Parsing it and creating the
        /// filter are left to subscribers.
        /// </summary>
        protected virtual void AddChannelFilter(object sender, EventArgs e)
        {
            string filter = "Channel >= 1";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddRssiFilter(object sender, EventArgs e)
        {
            string filter = "Rssi > -100";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddMaxRateFilter(object sender, EventArgs e)
        {
            string filter = "MaxRate >= 1";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        /// <summary>
        /// The three network-type handlers differ only in the value they compare against: Adhoc,
        /// Infrastructure or Unknown.
        /// </summary>
        protected virtual void AddAdHocFilter(object sender, EventArgs e)
        {
            string filter = "NetworkType = Adhoc";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddInfrastructureFilter(object sender, EventArgs e)
        {
            string filter = "NetworkType = Infrastructure";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddUnknownNetworkTypeFilter(object sender, EventArgs e)
        {
            string filter = "NetworkType = Unknown";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        /// <summary>
        /// The RSN and WPA handlers build the same four expressions for each property, with None,
        /// WEP, TKIP or CCMP as the value.
        /// </summary>
        protected virtual void AddRsnNoneFilter(object sender, EventArgs e)
        {
            string filter = "RsnSecurity = None";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddRsnWepFilter(object sender, EventArgs e)
        {
            string filter = "RsnSecurity = WEP";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddRsnTkipFilter(object sender, EventArgs e)
        {
            string filter = "RsnSecurity = TKIP";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddRsnCcmpFilter(object sender, EventArgs e)
        {
            string filter = "RsnSecurity = CCMP";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddWpaNoneFilter(object sender, EventArgs e)
        {
            string filter = "WpaSecurity = None";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddWpaWepFilter(object sender, EventArgs e)
        {
            string filter = "WpaSecurity = WEP";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddWpaTkipFilter(object sender, EventArgs e)
        {
            string filter = "WpaSecurity = TKIP";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        protected virtual void AddWpaCcmpFilter(object sender, EventArgs e)
        {
            string filter = "WpaSecurity = CCMP";
            InvokeNewFilterEvent(new SingleMessageEventArgs<string>(filter));
        }

        /// <summary>
        /// A string-valued property has no fixed starter value, so SSID passes only the
        /// property-and-operator prefix to the value dialog.
        /// </summary>
        protected virtual void AddSsidFilter(object sender, EventArgs e)
        {
            string filter = "Ssid =";
            AddStringFilter(filter);
        }

        /// <summary>
        /// Shows the value dialog preset with the prefix. On OK it raises NewStringFilterEvent with
        /// the prefix unchanged and the entered text as two separate strings; any other response
        /// raises nothing.
        /// </summary>
        private void AddStringFilter(string filter)
        {
            MyStringFilterView = new StringFilterValueDialog();
            MyStringFilterView.SetValue(filter);

            int result = MyStringFilterView.Run();
            if (result == (int)ResponseType.Ok)
            {
                // Trim strips surrounding spaces, so "  Home " is sent as "Home"; an empty entry
                // is still sent as an empty string.
                string value = MyStringFilterView.GetValue().Trim();
                InvokeNewStringFilterEvent(new DoubleMessagesEventArgs<string, string>(filter, value));
            }

            // Hide and Dispose run after every response, so the dialog never stays open once Run
            // returns.
            MyStringFilterView.Hide();
            MyStringFilterView.Dispose();
        }

        /// <summary>
        /// Vendor filters go through the same prefix dialog as SSID.
        /// </summary>
        protected virtual void AddVendorFilter(object sender, EventArgs e)
        {
            string filter = "Vendor =";
            AddStringFilter(filter);
        }

        /// <summary>
        /// Variant bound to an action that takes the prefix from the action's tooltip. Any sender
        /// that is not a Gtk.Action throws at the cast, and a null tooltip throws at Trim. The
        /// dialog steps match those of the private overload.
        /// </summary>
        protected virtual void AddStringFilter(object sender, EventArgs e)
        {
            Gtk.Action action = (Gtk.Action)sender;
            string filter = action.Tooltip.Trim();

            MyStringFilterView = new StringFilterValueDialog();
            MyStringFilterView.SetValue(filter);

            int result = MyStringFilterView.Run();
            if (result == (int)ResponseType.Ok)
            {
                string value = MyStringFilterView.GetValue().Trim();
                InvokeNewStringFilterEvent(new DoubleMessagesEventArgs<string, string>(filter, value));
            }

            MyStringFilterView.Hide();
            MyStringFilterView.Dispose();
        }

        /// <summary>
        /// Raises FilterClearEvent without asking for confirmation; the store itself is not touched
        /// here.
        /// </summary>
        protected virtual void DeleteAllFilters(object sender, EventArgs e)
        {
            InvokeFilterClearEvent();
        }

        protected virtual void DeleteSelectedFilter(object sender, EventArgs e)
        {
            TreeIter selecteditem;
            // Without a selected row nothing happens.
            if (!tree.Selection.GetSelected(out selecteditem))
            {
                return;
            }

            // The selection iterator belongs to tree.Model, which is the sort model, so the value
            // is read from that same model rather than from the list store.
            IFilter<IAccessPoint> filter = (IFilter<IAccessPoint>)tree.Model.GetValue(selecteditem, 0);
            if (filter != null)
            {
                InvokeFilterDeleteEvent(new SingleMessageEventArgs<IFilter<IAccessPoint>>(filter));
            }
        }

        // Import filters by appending
        // Create new filters from input file
        private void AppendFiltersMenuItemActivated(object sender, EventArgs e)
        {
            // RequestFiltersInputFile returns null when the dialog is cancelled, so in that case
            // no event is raised.
            string path = RequestFiltersInputFile("Append Filters");
            if (!string.IsNullOrEmpty(path))
            {
                InvokeFiltersAppendEvent(new SingleMessageEventArgs<string>(path));
            }
        }

        /// <summary>
        /// Builds the context menu: the Add and Delete submenus, a separator, then Save, Append and
        /// Import in that display order, which differs from the order the items are created in.
        /// </summary>
        internal CustomMenu CreateMainMenu()
        {
            CustomMenu menu = new CustomMenu();

            menu.Append(AppendAddFiltersMenu());
            menu.Append(AppendDeleteFiltersMenu());

            menu.Append(new SeparatorMenuItem());
            SaveFiltersMenuItem = new MenuItem("Save Filters...");
            SaveFiltersMenuItem.Activated += new EventHandler(SaveFiltersMenuItemActivated);

            ImportFiltersMenuItem = new MenuItem("Import Filters...");
            ImportFiltersMenuItem.Activated += new EventHandler(ImportFiltersMenuItemActivated);

            AppendFiltersMenuItem = new MenuItem("Append Filters...");
            AppendFiltersMenuItem.Activated += new EventHandler(AppendFiltersMenuItemActivated);

            menu.Append(SaveFiltersMenuItem);
            menu.Append(AppendFiltersMenuItem);
            menu.Append(ImportFiltersMenuItem);

            return menu;
        }

        /// <summary>
        /// Builds the nested Add Filters submenu. Each leaf item is wired either to a handler that
        /// raises a fixed expression or to one that opens the string dialog, and the order of the
        /// Append calls is the order shown.
        /// </summary>
        private MenuItem AppendAddFiltersMenu()
        {
            MenuItem addFiltersMenuItem = new MenuItem("Add Filters");

            Menu addFiltersSubMenu = new Menu();

            addFiltersMenuItem.Submenu = addFiltersSubMenu;

            MenuItem channelMenu = new MenuItem("Channel");
            channelMenu.Activated += AddChannelFilter;

            MenuItem maxRateMenu = new MenuItem("Max Rate");
            maxRateMenu.Activated += AddMaxRateFilter;

            MenuItem netTypeMenu = new MenuItem("Network Type");
            Menu netTypeSubMenu = new Menu();
            netTypeMenu.Submenu = netTypeSubMenu;

            MenuItem netTypeAdHocMenu = new MenuItem("Adhoc");
            netTypeAdHocMenu.Activated += AddAdHocFilter;

            MenuItem netTypeInfrastructureMenu = new MenuItem("Infrastructure");
            netTypeInfrastructureMenu.Activated += AddInfrastructureFilter;

            MenuItem netTypeUnknown = new MenuItem("Unknown");
            netTypeUnknown.Activated += AddUnknownNetworkTypeFilter;

            netTypeSubMenu.Append(netTypeAdHocMenu);
            netTypeSubMenu.Append(netTypeInfrastructureMenu);
            netTypeSubMenu.Append(netTypeUnknown);

            MenuItem rssiMenu = new MenuItem("RSSI");
            rssiMenu.Activated += AddRssiFilter;

            MenuItem securityMenu = new MenuItem("Security");
            Menu securityMenuSubMenu = new Menu();
            securityMenu.Submenu = securityMenuSubMenu;

            //RSN
            MenuItem rsnMenu = new MenuItem("RSN");
            Menu rsnSubMenu = new Menu();
            rsnMenu.Submenu = rsnSubMenu;

            MenuItem rsnCcmpMenu = new MenuItem("CCMP");
            rsnCcmpMenu.Activated += AddRsnCcmpFilter;

            MenuItem rsnTkipMenu = new MenuItem("TKIP");
            rsnTkipMenu.Activated += AddRsnTkipFilter;

            MenuItem rsnWepMenu = new MenuItem("WEP");
            rsnWepMenu.Activated += AddRsnWepFilter;

            MenuItem rsnNoneMenu = new MenuItem("None");
            rsnNoneMenu.Activated += AddRsnNoneFilter;

            rsnSubMenu.Append(rsnCcmpMenu);
            rsnSubMenu.Append(rsnTkipMenu);
            rsnSubMenu.Append(rsnWepMenu);
            rsnSubMenu.Append(rsnNoneMenu);

            //WPA
            MenuItem wpaMenu = new MenuItem("WPA");
            Menu wpaSubMenu = new Menu();
            wpaMenu.Submenu = wpaSubMenu;

            MenuItem wpaCcmpMenu = new MenuItem("CCMP");
            wpaCcmpMenu.Activated += AddWpaCcmpFilter;

            MenuItem wpaTkipMenu = new MenuItem("TKIP");
            wpaTkipMenu.Activated += AddWpaTkipFilter;

            MenuItem wpaWepMenu = new MenuItem("WEP");
            wpaWepMenu.Activated += AddWpaWepFilter;

            MenuItem wpaNoneMenu = new MenuItem("None");
            wpaNoneMenu.Activated += AddWpaNoneFilter;

            wpaSubMenu.Append(wpaCcmpMenu);
            wpaSubMenu.Append(wpaTkipMenu);
            wpaSubMenu.Append(wpaWepMenu);
            wpaSubMenu.Append(wpaNoneMenu);

            securityMenuSubMenu.Append(rsnMenu);
            securityMenuSubMenu.Append(wpaMenu);

            MenuItem ssidMenu = new MenuItem("SSID");
            ssidMenu.Activated += AddSsidFilter;

            MenuItem vendorMenu = new MenuItem("Vendor");
            vendorMenu.Activated += AddVendorFilter;

            addFiltersSubMenu.Append(channelMenu);
            addFiltersSubMenu.Append(maxRateMenu);
            addFiltersSubMenu.Append(netTypeMenu);
            addFiltersSubMenu.Append(rssiMenu);
            addFiltersSubMenu.Append(securityMenu);
            addFiltersSubMenu.Append(ssidMenu);
            addFiltersSubMenu.Append(vendorMenu);

            return addFiltersMenuItem;
        }

        /// <summary>
        /// Delete Filters submenu, with one item for the selected row and one for all rows.
        /// </summary>
        private MenuItem AppendDeleteFiltersMenu()
        {
            MenuItem deleteFiltersMenuItem = new MenuItem("Delete Filters");

            Menu deleteFiltersSubMenu = new Menu();

            deleteFiltersMenuItem.Submenu = deleteFiltersSubMenu;

            MenuItem deleteSelectedMenuItem = new MenuItem("Delete Selected");
            deleteSelectedMenuItem.Activated += DeleteSelectedFilter;

            MenuItem deleteAllMenuItem = new MenuItem("Delete All");
            deleteAllMenuItem.Activated += DeleteAllFilters;

            deleteFiltersSubMenu.Append(deleteSelectedMenuItem);
            deleteFiltersSubMenu.Append(deleteAllMenuItem);

            return deleteFiltersMenuItem;
        }

        /// <summary>
        /// Operator column: editable text whose edits go to OperatorEditFunc, drawn by
        /// RenderOperator and sorted by OperatorSortFunc. The model has a single data column, so
        /// sortid serves only as the key for that custom sort function.
        /// </summary>
        private TreeViewColumn CreateOperatorColumn(int sortid)
        {
            TreeViewColumn column = new TreeViewColumn();
            column.Title = "Operator";
            column.Resizable = true;

            column.Alignment = 0.5f;
            column.Clickable = true;
            column.SortColumnId = sortid;
            column.SortIndicator = true;

            CellRendererText myCellRendererText = new CellRendererText();
            myCellRendererText.ForegroundGdk = GtkColorScheme.LimeGreen;

            myCellRendererText.Xalign = 0.5f;
            myCellRendererText.Edited += OperatorEditFunc;
            myCellRendererText.Editable = true;
            column.PackStart(myCellRendererText, true);
            column.SetCellDataFunc(myCellRendererText, RenderOperator);
            MyTreeModelSort.SetSortFunc(sortid, OperatorSortFunc);
            return column;
        }

        /// <summary>
        /// Read-only property column; it is static because it touches only static members, and
        /// Expand lets it share spare width with the value column.
        /// </summary>
        private static TreeViewColumn CreatePropertyColumn(int sortid)
        {
            TreeViewColumn column = new TreeViewColumn();
            column.Title = "Property";
            column.Resizable = true;
            column.Expand = true;

            column.Alignment = 0.5f;
            column.Clickable = true;
            column.SortColumnId = sortid;
            column.SortIndicator = true;

            CellRendererText myCellRendererText = new CellRendererText();
            myCellRendererText.ForegroundGdk = GtkColorScheme.LimeGreen;
            myCellRendererText.Xalign = 0.0f;
            column.PackStart(myCellRendererText, true);
            column.SetCellDataFunc(myCellRendererText, RenderProperty);
            MyTreeModelSort.SetSortFunc(sortid, PropertySortFunc);
            return column;
        }

        /// <summary>
        /// Builds the enable column, whose header is a check button that acts as toggle-all. Header
        /// clicks and cell toggles only raise events. The cell's Active value comes from func at
        /// draw time, so a checkbox changes only after the filter's IsEnabled changes and the row
        /// is redrawn.
        /// </summary>
        private TreeViewColumn CreateToggleColumn(Gtk.TreeCellDataFunc func, float columnAlign, float cellAlign)
        {
            // Use the header of the column as a "Toggle All" checkbox
            CheckButton filterHeaderCheckButton = new CheckButton();
            // Starts checked before any filter list has arrived; the MyFilters setter resets it
            // later.
            filterHeaderCheckButton.Active = true;

            MyFilterHeaderCheckButton = filterHeaderCheckButton;

            MyTreeViewColumn = new TreeViewColumn
            {
                Expand = false,
                Resizable = false,
                Alignment = columnAlign,
                Widget = MyFilterHeaderCheckButton,
                Clickable = true,
                SortIndicator = false,
            };

            // Clickable makes the column header emit Clicked, which FilterToggleHeaderClicked
            // turns into a toggle-all request.
            MyTreeViewColumn.Clicked += FilterToggleHeaderClicked;

            CellRendererToggle cellRendererToggle = new CellRendererToggle();
            cellRendererToggle.Xalign = cellAlign;
            cellRendererToggle.Activatable = true;
            cellRendererToggle.Mode = CellRendererMode.Activatable;

            MyCellRendererToggle = cellRendererToggle;

            MyCellRendererToggle.Toggled += FilterVisibilityCheckboxToggled;

            MyTreeViewColumn.PackStart(MyCellRendererToggle, true);
            MyTreeViewColumn.SetCellDataFunc(MyCellRendererToggle, func);
            MyFilterHeaderCheckButton.Show();
            return MyTreeViewColumn;
        }

        /// <summary>
        /// Value column: editable, with edits sent to ValueEditFunc and sorting done by comparing
        /// RightExpression strings.
        /// </summary>
        private TreeViewColumn CreateValueColumn(int sortid)
        {
            TreeViewColumn column = new TreeViewColumn();
            column.Title = "Value";
            column.Resizable = true;
            column.Expand = true;

            column.Alignment = 0.5f;
            column.Clickable = true;
            column.SortColumnId = sortid;
            column.SortIndicator = true;

            CellRendererText myCellRendererText = new CellRendererText();
            myCellRendererText.ForegroundGdk = GtkColorScheme.LimeGreen;
            myCellRendererText.Xalign = 0.5f;
            myCellRendererText.Edited += ValueEditFunc;
            myCellRendererText.Editable = true;
            column.PackStart(myCellRendererText, true);
            column.SetCellDataFunc(myCellRendererText, RenderValue);
            MyTreeModelSort.SetSortFunc(sortid, ValueSortFunc);
            return column;
        }

        /// <summary>
        /// Flips the header's Active flag and raises the new state; a checked header becomes
        /// unchecked and sends false. Inconsistent is not cleared here.
        /// </summary>
        private void FilterToggleHeaderClicked(object sender, EventArgs e)
        {
            bool visible = !MyFilterHeaderCheckButton.Active;

            MyFilterHeaderCheckButton.Active = visible;

            InvokeFilterCheckBoxToggledEvent(new SingleMessageEventArgs<bool>(visible));
        }

        private void FilterVisibilityCheckboxToggled(object o, ToggledArgs args)
        {
            TreeIter selectedItem;
            // args.Path is a path in the sort model the tree displays, so it is resolved against
            // MyTreeModelSort. Resolving it in the list store would pick the wrong row whenever
            // sorting has reordered the rows.
            MyTreeModelSort.GetIter(out selectedItem, new TreePath(args.Path));
            var filter = (IFilter<IAccessPoint>)MyTreeModelSort.GetValue(selectedItem, 0);
            InvokeIndividualFilterVisibilityToggledEvent(new SingleMessageEventArgs<IFilter<IAccessPoint>>(filter));
        }

        /// <summary>
        /// Row shading from the path's first index: row 0 and other even rows get EvenRowColor,
        /// while odd rows and a null path get OddRowColor. The path comes from the model being
        /// drawn, so shading follows display order after sorting.
        /// </summary>
        private static Gdk.Color GetAlternateColor(TreePath path)
        {
            Gdk.Color color = GtkColorScheme.OddRowColor;
            if (path == null)
            {
                return color;
            }

            // The list is flat, so only the top-level index matters.
            int row = path.Indices[0];
            if (row % 2 == 0)
            {
                color = GtkColorScheme.EvenRowColor;
            }

            return color;
        }

        /// <summary>
        /// Same flow as appending, but raises FiltersImportEvent.
        /// </summary>
        private void ImportFiltersMenuItemActivated(object sender, EventArgs e)
        {
            string path = RequestFiltersInputFile("Import Filters");
            if (!string.IsNullOrEmpty(path))
            {
                InvokeFiltersImportEvent(new SingleMessageEventArgs<string>(path));
            }
        }

        /// <summary>
        /// Sets up the tree with a black base, grid lines and clickable headers, and gives it the
        /// sort model. It then adds the toggle column, which has no sort id, followed by three
        /// sortable columns with ids 1, 2 and 3.
        /// </summary>
        private void Initialize()
        {
            tree.ModifyBase(Gtk.StateType.Normal, GtkColorScheme.Black);
            tree.EnableGridLines = TreeViewGridLines.Both;
            tree.RulesHint = false;
            tree.HeadersClickable = true;
            tree.HeadersVisible = true;

            tree.Model = MyTreeModelSort;

            tree.AppendColumn(CreateToggleColumn(RenderVisible, 0.5f, 0.5f));
            int columnid = 0;
            tree.AppendColumn(CreatePropertyColumn(++columnid));
            // Property, id 1, becomes the initial ascending sort right after its sort function is
            // registered.
            MyTreeModelSort.SetSortColumnId(columnid, SortType.Ascending);
            tree.AppendColumn(CreateOperatorColumn(++columnid));
            tree.AppendColumn(CreateValueColumn(++columnid));
        }

        /// <summary>
        /// Resolves the edited row in the sort model and raises its filter with the raw new text.
        /// Nothing is validated here, and the cell keeps showing the filter's current operator on
        /// the next draw unless a subscriber changes it.
        /// </summary>
        private void OperatorEditFunc(object o, EditedArgs args)
        {
            TreeIter selecteditem;
            MyTreeModelSort.GetIter(out selecteditem, new TreePath(args.Path));

            var filter = (IFilter<IAccessPoint>)MyTreeModelSort.GetValue(selecteditem, 0);
            if (filter != null)
            {
                InvokeOperationEditedEvent(new DoubleMessagesEventArgs<IFilter<IAccessPoint>, string>(filter, args.NewText));
            }
        }

        /// <summary>
        /// Orders rows by Operator using string CompareTo; if either row holds no filter, the pair
        /// counts as equal.
        /// </summary>
        private static int OperatorSortFunc(Gtk.TreeModel model, TreeIter a, TreeIter b)
        {
            IFilter<IAccessPoint> filterA = (IFilter<IAccessPoint>)model.GetValue(a, 0);
            IFilter<IAccessPoint> filterB = (IFilter<IAccessPoint>)model.GetValue(b, 0);

            if (filterA != null && filterB != null)
            {
                return filterA.Operator.CompareTo(filterB.Operator);
            }
            return 0;
        }

        /// <summary>
        /// Same pattern as the operator sort, but compares LeftExpression, the full property text
        /// including any "My" prefix.
        /// </summary>
        private static int PropertySortFunc(Gtk.TreeModel model, TreeIter a, TreeIter b)
        {
            IFilter<IAccessPoint> filterA = (IFilter<IAccessPoint>)model.GetValue(a, 0);
            IFilter<IAccessPoint> filterB = (IFilter<IAccessPoint>)model.GetValue(b, 0);

            if (filterA != null && filterB != null)
            {
                return filterA.LeftExpression.CompareTo(filterB.LeftExpression);
            }
            return 0;
        }

        /// <summary>
        /// Cell data functions run for each visible row on every draw. They read column 0, set the
        /// text and the alternating background, and return early when the row holds no filter.
        /// </summary>
        private static void RenderOperator(Gtk.TreeViewColumn column, CellRenderer cell, Gtk.TreeModel model, TreeIter iter)
        {
            CellRendererText actualcell = (CellRendererText)cell;

            IFilter<IAccessPoint> filter = (IFilter<IAccessPoint>)model.GetValue(iter, 0);
            if (filter == null)
            {
                return;
            }
                
            actualcell.Text = filter.Operator;
            SetHighlight(model.GetPath(iter), actualcell);
        }

        private static void RenderProperty(Gtk.TreeViewColumn column, CellRenderer cell, Gtk.TreeModel model, TreeIter iter)
        {
            CellRendererText actualcell = (CellRendererText)cell;

            IFilter<IAccessPoint> filter = (IFilter<IAccessPoint>)model.GetValue(iter, 0);
            if (filter == null)
            {
                return;
            }

            // A leading "My" is dropped for display, so "MyRssi" shows as "Rssi"; sorting still
            // uses the full LeftExpression.
            string text = filter.LeftExpression;
            if (text.StartsWith("My"))
            {
                text = text.Remove(0, "My".Length);
            }
            actualcell.Text = text;
            SetHighlight(model.GetPath(iter), actualcell);
        }

        private static void RenderValue(Gtk.TreeViewColumn column, CellRenderer cell, Gtk.TreeModel model, TreeIter iter)
        {
            CellRendererText actualcell = (CellRendererText)cell;

            IFilter<IAccessPoint> filter = (IFilter<IAccessPoint>)model.GetValue(iter, 0);
            if (filter == null)
            {
                return;
            }

            actualcell.Text = filter.RightExpression;
            SetHighlight(model.GetPath(iter), actualcell);
        }

        /// <summary>
        /// The checkbox state mirrors IsEnabled; toggling the cell writes nothing back here.
        /// </summary>
        private static void RenderVisible(Gtk.TreeViewColumn column, CellRenderer cell, Gtk.TreeModel model, TreeIter iter)
        {
            CellRendererToggle actualcell = (CellRendererToggle)cell;
            IFilter<IAccessPoint> filter = (IFilter<IAccessPoint>)model.GetValue(iter, 0);
            if (filter != null)
            {
                actualcell.Active = filter.IsEnabled;
                SetHighlight(model.GetPath(iter), actualcell);
            }
        }

        /// <summary>
        /// Shows a modal open dialog filtered to *.insf, with an all-files option. It returns the
        /// chosen filename on Open, and null on Cancel or on closing the dialog.
        /// </summary>
        internal string RequestFiltersInputFile(string title)
        {
            using (FileChooserDialog fc = new FileChooserDialog(title, null, FileChooserAction.Open,
                                                                "Cancel", ResponseType.Cancel,
                                                                "Open", ResponseType.Accept))
            {
                fc.DoOverwriteConfirmation = true;
                FileFilter filter = new FileFilter() { Name = "inSSIDer Filter" };
                filter.AddPattern("*.insf");
                fc.AddFilter(filter);

                filter = new FileFilter() { Name = "All files" };
                filter.AddPattern("*");
                fc.AddFilter(filter);

                if (fc.Run() == (int)ResponseType.Accept)
                {
                    fc.HideAll();
                    string path = fc.Filename;
                    fc.Dispose();
                    return path;
                }
                fc.HideAll();
                fc.Dispose();
            }
            return null;
        }

        /// <summary>
        /// Save variant that asks before overwriting an existing file and returns null unless Save
        /// is pressed.
        /// </summary>
        internal string RequestFiltersOutputFile()
        {
            using (FileChooserDialog fc = new FileChooserDialog("Save Filters", null, FileChooserAction.Save,
                                                               "Cancel", ResponseType.Cancel,
                                                               "Save", ResponseType.Accept))
            {
                fc.DoOverwriteConfirmation = true;

                FileFilter filter = new FileFilter() { Name = "inSSIDer Filter" };
                filter.AddPattern("*.insf");
                fc.AddFilter(filter);

                filter = new FileFilter() { Name = "All files" };
                filter.AddPattern("*");
                fc.AddFilter(filter);

                if (fc.Run() == (int)ResponseType.Accept)
                {
                    fc.HideAll();
                    string path = fc.Filename;
                    string extension = System.IO.Path.GetExtension(path);

                    // With the inSSIDer filter selected, a missing or different extension gets
                    // .insf appended. "scan" becomes "scan.insf", "scan.txt" becomes
                    // "scan.txt.insf", and "scan.INSF" stays as it is because the test lowercases
                    // the extension. With All files chosen, the name is kept.
                    if (fc.Filter.Name.Equals("inSSIDer Filter"))
                    {
                        if (string.IsNullOrEmpty(extension) || !extension.ToLower().Equals(".insf"))
                        {
                            path += ".insf";
                        }
                    }
                    fc.Dispose();
                    return path;
                }
                fc.HideAll();
                fc.Dispose();
            }
            return null;
        }

        private void SaveFiltersMenuItemActivated(object sender, EventArgs e)
        {
            string path = RequestFiltersOutputFile();
            if (!string.IsNullOrEmpty(path))
            {
                InvokeFiltersExportEvent(new SingleMessageEventArgs<string>(path));
            }
        }

        /// <summary>
        /// Sets the background on any renderer type, so text cells and toggle cells share the same
        /// row shading.
        /// </summary>
        private static void SetHighlight(TreePath path, CellRenderer actualcell)
        {
            actualcell.CellBackgroundGdk = GetAlternateColor(path);
        }

        /// <summary>
        /// Works like OperatorEditFunc: resolves the path in the sort model, then raises the filter
        /// with the new text unchanged.
        /// </summary>
        private void ValueEditFunc(object o, EditedArgs args)
        {
            TreeIter selecteditem;
            MyTreeModelSort.GetIter(out selecteditem, new TreePath(args.Path));

            var filter = (IFilter<IAccessPoint>)MyTreeModelSort.GetValue(selecteditem, 0);
            if (filter != null)
            {
                InvokeValueEditedEvent(new DoubleMessagesEventArgs<IFilter<IAccessPoint>, string>(filter, args.NewText));
            }
        }

        /// <summary>
        /// Same comparison pattern as the other sort functions, applied to RightExpression.
        /// </summary>
        private static int ValueSortFunc(Gtk.TreeModel model, TreeIter a, TreeIter b)
        {
            IFilter<IAccessPoint> filterA = (IFilter<IAccessPoint>)model.GetValue(a, 0);
            IFilter<IAccessPoint> filterB = (IFilter<IAccessPoint>)model.GetValue(b, 0);

            if (filterA != null && filterB != null)
            {
                return filterA.RightExpression.CompareTo(filterB.RightExpression);
            }
            return 0;
        }
        #endregion

        #region Event Invocation
        /// <summary>
        /// Each invoker copies the delegate to a local before the null check, so a handler removed
        /// between the check and the call cannot lead to a null invocation. With no subscribers,
        /// the action is dropped silently.
        /// </summary>
        private void InvokeFilterCheckBoxToggledEvent(SingleMessageEventArgs<bool> e)
        {
            EventHandler<SingleMessageEventArgs<bool>> evt = FilterCheckBoxToggledEvent;
            if (evt != null)
            {
                evt(this, e);
            }
        }

        /// <summary>
        /// The clear request carries no data, so EventArgs.Empty is passed.
        /// </summary>
        private void InvokeFilterClearEvent()
        {
            EventHandler evt = FilterClearEvent;
            if (evt != null)
            {
                evt(this, EventArgs.Empty);
            }
        }

        private void InvokeFilterDeleteEvent(SingleMessageEventArgs<IFilter<IAccessPoint>> args)
        {
            EventHandler<SingleMessageEventArgs<IFilter<IAccessPoint>>> evt = FilterDeleteEvent;
            if (evt != null)
            {
                evt(this, args);
            }
        }

        private void InvokeFiltersAppendEvent(SingleMessageEventArgs<String> args)
        {
            EventHandler<SingleMessageEventArgs<string>> evt = FiltersAppendEvent;
            if (evt != null)
            {
                evt(this, args);
            }
        }

        private void InvokeFiltersExportEvent(SingleMessageEventArgs<string> args)
        {
            EventHandler<SingleMessageEventArgs<string>> evt = FiltersExportEvent;
            if (evt != null)
            {
                evt(this, args);
            }
        }

        private void InvokeFiltersImportEvent(SingleMessageEventArgs<string> args)
        {
            EventHandler<SingleMessageEventArgs<string>> evt = FiltersImportEvent;
            if (evt != null)
            {
                evt(this, args);
            }
        }

        private void InvokeIndividualFilterVisibilityToggledEvent(SingleMessageEventArgs<IFilter<IAccessPoint>> args)
        {
            EventHandler<SingleMessageEventArgs<IFilter<IAccessPoint>>> evt = IndividualFilterVisibilityToggledEvent;
            if (evt != null)
            {
                evt(this, args);
            }
        }

        private void InvokeNewFilterEvent(SingleMessageEventArgs<string> args)
        {
            EventHandler<SingleMessageEventArgs<string>> evt = NewFilterEvent;
            if (evt != null)
            {
                evt(this, args);
            }
        }

        private void InvokeNewStringFilterEvent(DoubleMessagesEventArgs<string, string> args)
        {
            EventHandler<DoubleMessagesEventArgs<string, string>> evt = NewStringFilterEvent;
            if (evt != null)
            {
                evt(this, args);
            }
        }

        private void InvokeOperationEditedEvent(DoubleMessagesEventArgs<IFilter<IAccessPoint>, string> args)
        {
            EventHandler<DoubleMessagesEventArgs<IFilter<IAccessPoint>, string>> evt = OperationEditedEvent;
            if (evt != null)
            {
                evt(this, args);
            }
        }

        private void InvokeValueEditedEvent(DoubleMessagesEventArgs<IFilter<IAccessPoint>, string> args)
        {
            EventHandler<DoubleMessagesEventArgs<IFilter<IAccessPoint>, string>> evt = ValueEditedEvent;
            if (evt != null)
            {
                evt(this, args);
            }
        }
        #endregion

        #endregion
    }
}
