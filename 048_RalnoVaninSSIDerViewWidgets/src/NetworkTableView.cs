#region Using Directives

using System;
using Gtk;
using Gdk;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;

using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.Common.Views;
using RalnoVan.inSSIDer.View.Utilities;
using RalnoVan.inSSIDer.View.Properties;
using RalnoVan.inSSIDer.Common;

#endregion

namespace RalnoVan.inSSIDer.View.Widgets
{
	using Resources = RalnoVan.inSSIDer.View.Properties.Resources;
	/// <summary>
	/// Wraps the TreeView element.
	/// </summary>
	[ToolboxItem(true)]
	public class NetworkTableView
		: Bin, INetworkTableView
	{
		private ScrolledWindow GtkScrolledWindow;

		private TreeView tree;

		private SparkCellRenderer _sparkCell;

		/// <summary>
		/// A lock object guarding updates to the network list.
		/// </summary>
		private readonly object _networkLock = new object();

		/// <summary>
		/// An IEnumerable that is of the access points that need to be graphed.
		/// </summary>
		/// <value>My ap list.</value>
		public IEnumerable<IAccessPoint> MyAccessPoints
		{
		    set {
		        // Only the queuing of the update happens under this lock. The delegate runs later
		        // on the GTK main loop, and `value` is not enumerated until then.
		        lock (_networkLock)
		        {
		            // The store and the header check button are GTK objects, so they are only
		            // changed from inside Application.Invoke.
		            Gtk.Application.Invoke(
		                delegate
		                {
		                    // The whole list is rebuilt on every assignment rather than merged.
		                    // Any row missing from `value` disappears, and the sort model reorders
		                    // the new rows by the current sort column.
		                    MyNetworkListStore.Clear();
		                    int total = 0;
		                    int graphed = 0;
		                    // `total` and `graphed` count the same rows, so `graphed` can never be
		                    // larger than `total`.
		                    foreach (var accessPoint in value)
		                    {
		                        if (accessPoint.IsGraph)
		                            graphed++;

		                        // Each row has a single column, index 0, holding the access point
		                        // object. Every render and sort function reads column 0, so a
		                        // second column would need changes throughout.
		                        MyNetworkListStore.AppendValues(new object[] {accessPoint});

		                        total++;
		                    }

		                    // This makes the header check button three-state. No graphed rows,
		                    // including an empty list, gives unchecked. All graphed gives checked.
		                    // A mix gives inconsistent. For example, 3 graphed out of 5 shows
		                    // inconsistent.
		                    if (graphed == 0)
		                    {
		                        MyGraphHeaderCheckButton.Active = false;
		                        MyGraphHeaderCheckButton.Inconsistent = false;
		                    }
		                    else if (graphed == total)
		                    {
		                        MyGraphHeaderCheckButton.Active = true;
		                        MyGraphHeaderCheckButton.Inconsistent = false;
		                    }
		                    else
		                    {
		                        // In the mixed case only Inconsistent is set, so Active keeps
		                        // whatever value it had before.
		                        MyGraphHeaderCheckButton.Inconsistent = true;
		                    }
		                });
		        }
		    }
		}

		/// <summary>
		/// A TreeView column cell renderer that can be toggled.
		/// </summary>
		/// <value>My cell renderer toggle.</value>
		private CellRendererToggle MyCellRendererToggle { get; set; }

		/// <summary>
		/// The columns that will be created to create the TreeView.
		/// </summary>
		/// <value>My columns.</value>
		private SortedDictionary<string, TreeViewColumn> MyColumns { get; set; }

		private CheckButton MyGraphHeaderCheckButton { get; set; }

		/// <summary>
		/// A model that holds all of the rows in the TreeView.
		/// </summary>
		/// <value>My network list store.</value>
		private ListStore MyNetworkListStore { get; set; }

		/// <summary>
		/// A model that sits on top of the model above and provides a way to sort.
		/// </summary>
		/// <value>The model of my tree.</value>
		private TreeModelSort MyTreeModelSort { get; set; }

		/// <summary>
		/// A column that contains the graph toggling checkbox cell renderer.
		/// </summary>
		/// <value>My tree view column.</value>
		private TreeViewColumn MyTreeViewColumn { get; set; }

		/// <summary>
		/// Fired when an item is done editing its alias.
		/// </summary>
		public event EventHandler<DoubleMessagesEventArgs<IAccessPoint, string>> AliasEditedEvent;

		/// <summary>
		/// Fired when the header graph checkbox is toggled.
		/// </summary>
		public event EventHandler<SingleMessageEventArgs<bool>> GraphCheckBoxToggledEvent;

		/// <summary>
		/// Fired when an access point is changed to highlighted or not.
		/// </summary>
		public event EventHandler<SingleMessageEventArgs<IAccessPoint>> IndividualGraphHighlightToggledEvent;

		/// <summary>
		/// Fired when an access point is changed to graphable or not.
		/// </summary>
		public event EventHandler<SingleMessageEventArgs<IAccessPoint>> IndividualGraphVisibilityToggledEvent;

		/// <summary>
		/// Builds the widget layout.
		/// </summary>
		protected virtual void Build()
		{
			// Stetic has to be initialized and attached to this Bin before any child is added.
			Stetic.Gui.Initialize(this);
			Stetic.BinContainer.Attach(this);
			// Build only creates the scrolled window and the tree. The model, columns and handlers
			// are added later by the constructor.
			Name = "RalnoVan.inSSIDer.View.Widgets.NetworkTableView";

			GtkScrolledWindow = new ScrolledWindow {Name = "GtkScrolledWindow", ShadowType = ShadowType.In};

			// With Reorderable set, rows can be dragged. Column moves are limited separately by
			// OnColumnDrag.
			tree = new TreeView
			{
				CanFocus = true,
				Name = "tree",
				Reorderable = true,
				HoverSelection = true,
				HoverExpand = true
			};
			GtkScrolledWindow.Add(tree);
			Add(GtkScrolledWindow);

			if (Child != null)
				Child.ShowAll();

			// The widget starts hidden, so the container that owns it has to show it.
			Hide();
		}

		/// <summary>
		/// Fires the alias edited event.
		/// </summary>
		/// <param name="args">Arguments.</param>
		private void InvokeAliasEditedEvent(DoubleMessagesEventArgs<IAccessPoint, string> args)
		{
			// The delegate is copied into a local first, so a handler that unsubscribes between
			// the null check and the call cannot cause a null invocation.
			EventHandler<DoubleMessagesEventArgs<IAccessPoint, string>> handler = AliasEditedEvent;
			if (handler != null)
				handler(this, args);
		}

		/// <summary>
		/// Fires the graph check box toggled event.
		/// </summary>
		/// <param name="e">Arguments.</param>
		private void InvokeGraphCheckBoxToggledEvent(SingleMessageEventArgs<bool> e)
		{
			EventHandler<SingleMessageEventArgs<bool>> handler = GraphCheckBoxToggledEvent;
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Fires the individual graph highlight toggled event.
		/// </summary>
		/// <param name="args">Arguments.</param>
		private void InvokeIndividualGraphHighlightToggledEvent(SingleMessageEventArgs<IAccessPoint> args)
		{
			EventHandler<SingleMessageEventArgs<IAccessPoint>> handler = IndividualGraphHighlightToggledEvent;
			if (handler != null)
				handler(this, args);
		}

		/// <summary>
		/// Fires the individual graph visibility toggled event.
		/// </summary>
		/// <param name="args">Arguments.</param>
		private void InvokeIndividualGraphVisibilityToggledEvent(SingleMessageEventArgs<IAccessPoint> args)
		{
			EventHandler<SingleMessageEventArgs<IAccessPoint>> handler = IndividualGraphVisibilityToggledEvent;
			if (handler != null)
				handler(this, args);
		}

        #region NetworkTableView

        /// <summary>
        /// Initializes a new instance of the <see cref="RalnoVan.inSSIDer.View.Widgets.NetworkTableView"/> class.
        /// </summary>
        public NetworkTableView() : base()
		{
			// Order matters here. Build creates `tree`, and the store and sort model must both
			// exist before Initialize. Initialize assigns tree.Model and registers sort functions
			// on MyTreeModelSort.
			Build();

			MyNetworkListStore = new ListStore(typeof(IAccessPoint));

			// All sorting happens in this wrapper. Paths and iters from the tree view therefore
			// belong to the sort model, not to the list store.
			MyTreeModelSort = new TreeModelSort(MyNetworkListStore);

			// Columns are keyed by their localized title, and the saved column order refers to
			// those same titles.
			MyColumns = new SortedDictionary<string, TreeViewColumn>();

			Initialize();
		}

		/// <summary>
		/// Releases all resources used by the <see cref="RalnoVan.inSSIDer.View.Widgets.NetworkTableView"/> object.
		/// </summary>
		public override void Dispose()
		{
			// The order must be saved first, while `tree` still holds its columns and the sort
			// model still reports its sort column.
			SaveColumnsOrder();

			UnhookEvents();

			// The spark renderer is held in a field so it can be released here. Only the last RSSI
			// column created is tracked.
			if (_sparkCell!= null)
				_sparkCell.Dispose();

			base.Dispose();
		}

		/// <summary>
		/// Handles a property change on an access point in the list.
		/// </summary>
		public void HandlePropertyChange()
		{
			QueueDraw();
		}

		/// <summary>
		/// Updates the AP's alias.
		/// </summary>
		/// <param name="o">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void AliasEditFunc(object o, EditedArgs args)
		{
			TreeIter iter;
			// `args.Path` refers to the sorted view, so the iter must come from MyTreeModelSort,
			// not from the list store.
			MyTreeModelSort.GetIter(out iter, new TreePath(args.Path));
			var ap = (IAccessPoint)MyTreeModelSort.GetValue(iter, 0);
			// A row with no access point produces no event, so listeners never receive a null
			// access point from this handler.
			if (ap == null)
				return;

			// Fire event, notifying listeners that the AP's alias has been changed.
			InvokeAliasEditedEvent(new DoubleMessagesEventArgs<IAccessPoint, string>(ap, args.NewText));
		}

		/// <summary>
		/// Sorts the AP's alias'.
		/// </summary>
		/// <returns>The sort function.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int AliasSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			// If either row is missing or has an empty alias, the two rows compare as equal and
			// keep their relative order.
			if (apA == null || apB == null || String.IsNullOrEmpty(apA.MyAlias) || String.IsNullOrEmpty(apB.MyAlias))
				return 0;

			// Comparison uses culture-sensitive String.CompareTo.
			return apA.MyAlias.CompareTo(apB.MyAlias);
		}

		/// <summary>
		/// Sorts the AP's channels.
		/// </summary>
		/// <returns>The sort function.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int ChannelSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			// A null row on either side compares as equal. The other sort functions use the same
			// rule.
			if (apA == null || apB == null)
				return 0;

			return apA.MyChannel.CompareTo(apB.MyChannel);
		}

		/// <summary>
		/// Creates the alias column.
		/// </summary>
		/// <returns>The alias column.</returns>
		/// <param name="title">Title.</param>
		/// <param name="func">Func.</param>
		/// <param name="compFunc">Func.</param>
		/// <param name="sortid">Sortid.</param>
		/// <param name="columnAlign">Column align.</param>
		/// <param name="cellAlign">Cell align.</param>
		private TreeViewColumn CreateAliasColumn(string title, TreeCellDataFunc func, TreeIterCompareFunc compFunc,
		                                         int sortid, float columnAlign, float cellAlign)
		{
			// SortColumnId ties a click on this header to the compare function registered below
			// under the same id.
			var column = new TreeViewColumn
			{
				Title = title,
				Resizable = true,
				Expand = true,
				Alignment = columnAlign,
				Clickable = true,
				SortColumnId = sortid,
				SortIndicator = true,
				Reorderable = true
			};

			var cell = new CellRendererText
			{
				ForegroundGdk = GtkColorScheme.LimeGreen,
				Xalign = cellAlign,
				Editable = true
			};
			// An edit does not change the access point here. It only raises AliasEditedEvent with
			// the new text.
			cell.Edited += AliasEditFunc;

			column.PackStart(cell, true);
			column.SetCellDataFunc(cell, func);

			// Registering a second function under the same `sortid` replaces the first, so each
			// column needs its own id.
			MyTreeModelSort.SetSortFunc(sortid, compFunc);

			return column;
		}

		/// <summary>
		/// Creates any TreeViewColumn.
		/// </summary>
		/// <returns>The create column.</returns>
		/// <param name="title">Title.</param>
		/// <param name="func">Func.</param>
		/// <param name="compFunc">Comp func.</param>
		/// <param name="sortid">Sortid.</param>
		/// <param name="columnAlign">Column align.</param>
		/// <param name="cellAlign">Cell align.</param>
		private TreeViewColumn CreateColumn(string title, TreeCellDataFunc func, TreeIterCompareFunc compFunc,
		                                           int sortid, float columnAlign, float cellAlign)
		{
			var column = new TreeViewColumn
			{
				Title = title,
				Resizable = true,
				Expand = true,
				Alignment = columnAlign,
				Clickable = true,
				SortColumnId = sortid,
				SortIndicator = true,
				Reorderable = true
			};

			var cell = new CellRendererText
			{
				ForegroundGdk = GtkColorScheme.LimeGreen,
				Xalign = cellAlign
			};
			column.PackStart(cell, true);
			column.SetCellDataFunc(cell, func);

			MyTreeModelSort.SetSortFunc(sortid, compFunc);

			return column;
		}

		/// <summary>
		/// Creates all TreeView columns.
		/// </summary>
		private void CreateColumns()
		{
			// The toggle column is appended first and is never put into MyColumns. Because it has
			// no title, it stays leftmost and is left out of the saved order.
			tree.AppendColumn(CreateToggleColumn(RenderVisible, 0.5f, 0.5f));

			// The pre-increment numbers the sort ids from 1 through 11, one per titled column.
			int idBuilder = 0;
			// Resource titles must be distinct, because SortedDictionary.Add throws on a duplicate
			// key. Changing a title's text also breaks the match with a previously saved order.
			MyColumns.Add(Resources.SsidColumnTitle, CreateColumn(Resources.SsidColumnTitle, RenderSsid,
			                                                      SsidSortFunc, ++idBuilder, 0.5f, 0.0f));
			MyColumns.Add(Resources.MacAddressColumnTitle, CreateColumn(Resources.MacAddressColumnTitle, RenderMac,
			                                                            MacSortFunc, ++idBuilder, 0.5f, 0.5f));
			MyColumns.Add(Resources.RssiColumnTitle, CreateRssiColumn(Resources.RssiColumnTitle, RendeRssiSparkLines,
			                                                          RssiSortFunc, ++idBuilder, 0.5f));
			MyColumns.Add(Resources.ChannelColumnTitle, CreateColumn(Resources.ChannelColumnTitle, RenderChannel,
			                                                         ChannelSortFunc, ++idBuilder, 0.5f, 0.5f));
			MyColumns.Add(Resources.VendorColumnTitle, CreateColumn(Resources.VendorColumnTitle, RenderVendor,
			                                                        VendorSortFunc, ++idBuilder, 0.5f, 0.0f));
			MyColumns.Add(Resources.MaxRateColumnTitle, CreateColumn(Resources.MaxRateColumnTitle, RenderMaxRate,
			                                                         MaxRateSortFunc, ++idBuilder, 0.5f, 0.5f));
			MyColumns.Add(Resources.NetworkTypeColumnTitle, CreateColumn(Resources.NetworkTypeColumnTitle,
			                                                             RenderNetworkType, NetworkTypeSortFunc,
			                                                             ++idBuilder, 0.5f, 0.5f));
			MyColumns.Add(Resources.WPASecurityColumnTitle, CreateColumn(Resources.WPASecurityColumnTitle, RenderWpa,
			                                                             WpaSecuritySortFunc, ++idBuilder, 0.5f, 0.5f));
			MyColumns.Add(Resources.RSNSecurityColumnTitle, CreateColumn(Resources.RSNSecurityColumnTitle, RenderRsn,
			                                                             RsnSecuritySortFunc, ++idBuilder, 0.5f, 0.5f));
			MyColumns.Add(Resources.FirstSeenColumnTitle, CreateColumn(Resources.FirstSeenColumnTitle, RenderFirstSeen,
			                                                           FirstSeenTimeSortFunc, ++idBuilder, 0.5f, 0.5f));
			MyColumns.Add(Resources.LastSeenColumnTitle, CreateColumn(Resources.LastSeenColumnTitle, RenderLastSeen,
			                                                          LastSeenTimeSortFunc, ++idBuilder, 0.5f, 0.5f));
			// Columns are only added to the tree here, in the saved order first and then the rest.
			RestoreColumns();
		}

		/// <summary>
		/// Creates the RSSI column.
		/// </summary>
		/// <returns>The RSSI column.</returns>
		/// <param name="title">Title.</param>
		/// <param name="func">Func.</param>
		/// <param name="compFunc">Func.</param>
		/// <param name="sortid">Sortid.</param>
		/// <param name="columnAlign">Column align.</param>
		private TreeViewColumn CreateRssiColumn(string title, TreeCellDataFunc func, TreeIterCompareFunc compFunc,
		                                        int sortid, float columnAlign)
		{
			var column = new TreeViewColumn
			{
				Title = title,
				Resizable = true,
				Expand = true,
				Alignment = columnAlign,
				Clickable = true,
				SortColumnId = sortid,
				SortIndicator = true,
				Reorderable = true
			};

			// The cell is right-aligned (Xalign 1.0).
			_sparkCell = new SparkCellRenderer {Xalign = 1.0f};
			column.PackStart(_sparkCell, true);
			column.SetCellDataFunc(_sparkCell, func);

			MyTreeModelSort.SetSortFunc(sortid, compFunc);

			return column;
		}

		/// <summary>
		/// Creates the toggle column.
		/// </summary>
		/// <returns>The toggle column.</returns>
		/// <param name="func">Func.</param>
		/// <param name="columnAlign">Column align.</param>
		/// <param name="cellAlign">Cell align.</param>
		private TreeViewColumn CreateToggleColumn(TreeCellDataFunc func, float columnAlign, float cellAlign)
		{
			// The header check button starts checked, before any list is assigned.
			MyGraphHeaderCheckButton = new CheckButton {Active = true};
			// Gdk.Color takes byte channels, so 255, 255, 255 is white.
			MyGraphHeaderCheckButton.ModifyBase(StateType.Normal, new Color(255, 255, 255));

			// This column has no SortColumnId, so clicking its header runs
			// GraphToggleHeaderClicked instead of sorting.
			MyTreeViewColumn = new TreeViewColumn
			{
				Expand = false,
				Resizable = false,
				Alignment = columnAlign,
				Widget = MyGraphHeaderCheckButton,
				Clickable = true,
				SortIndicator = false,
				Reorderable = false
			};
			MyTreeViewColumn.Clicked += GraphToggleHeaderClicked;

			// The cell must be Activatable, or clicks would never raise Toggled.
			MyCellRendererToggle = new CellRendererToggle {Xalign = cellAlign, Activatable = true, Mode = CellRendererMode.Activatable};
			MyCellRendererToggle.Toggled += GraphVisibilityCheckboxToggled;

			MyTreeViewColumn.PackStart(MyCellRendererToggle, true);
			MyTreeViewColumn.SetCellDataFunc(MyCellRendererToggle, func);

			MyGraphHeaderCheckButton.Show();

			return MyTreeViewColumn;
		}

		/// <summary>
		/// Sorts the AP first seen timestamps.
		/// </summary>
		/// <returns>The seen time sort func.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int FirstSeenTimeSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MyFirstSeenTimeStamp.CompareTo(apB.MyFirstSeenTimeStamp);
		}

		/// <summary>
		/// Determines if a row is even or odd.
		/// </summary>
		/// <returns>The alternate color.</returns>
		/// <param name="path">Path.</param>
		private static Color GetAlternateColor(TreePath path)
		{
			Color renderColor = GtkColorScheme.OddRowColor;
			if (path == null)
				return renderColor;

			// Indices[0] is the row's position in the sorted view, so the stripes follow display
			// order. For example, rows 0 and 2 are even and row 3 is odd.
			int[] indicies = path.Indices;

			if ((indicies[0] % 2) == 0)
				renderColor = GtkColorScheme.EvenRowColor;

			return renderColor;
		}

		/// <summary>
		/// Callback rendering function for the graph visible column header in the TreeView - checkbutton clicked.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void GraphToggleHeaderClicked(object sender, EventArgs e)
		{
			// Since GTK fires the clicked event after/before it changes the button,
			// negate it so actual representation matched the visual representation.
			bool isGraph = !MyGraphHeaderCheckButton.Active;
			// The button's new state is stored before the event fires, so handlers and later
			// MyAccessPoints updates see the same value.
			MyGraphHeaderCheckButton.Active = isGraph;

			var args = new SingleMessageEventArgs<bool>(isGraph);
			InvokeGraphCheckBoxToggledEvent(args);
		}

		/// <summary>
		/// Graphs the checkbox toggled.
		/// </summary>
		/// <param name="o">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void GraphVisibilityCheckboxToggled(object o, ToggledArgs args)
		{
			TreeIter iter;
			// The toggle path also belongs to the sorted view. The cell itself is not flipped
			// here. The new state appears only when IsGraph changes and the row is redrawn.
			MyTreeModelSort.GetIter(out iter, new TreePath(args.Path));
			var ap = (IAccessPoint)MyTreeModelSort.GetValue(iter, 0);

			// Unlike the alias edit, this raises the event even if the row has no access point.
			var same_args = new SingleMessageEventArgs<IAccessPoint>(ap);
			InvokeIndividualGraphVisibilityToggledEvent(same_args);
		}

		/// <summary>
		/// Setup events for signal handling.
		/// </summary>
		private void HookupEvents()
		{
			tree.RowActivated += TreeRowActivated;
			// Column drags are limited by OnColumnDrag. Row activation toggles highlighting.
			tree.ColumnDragFunction = OnColumnDrag;
		}

		/// <summary>
		/// Initializes the widget.
		/// </summary>
		private void Initialize()
		{
			// The base color is set to black, which the lime-green cell text is drawn against.
			tree.ModifyBase(StateType.Normal, GtkColorScheme.Black);
			tree.EnableGridLines = TreeViewGridLines.Both;
			tree.RulesHint = false;
			tree.HeadersClickable = true;
			tree.HeadersVisible = true;
			// The tree's model must be assigned before CreateColumns, because RestoreColumns may
			// set the sort column on this model.
			tree.Model = MyTreeModelSort;

			HookupEvents();
			CreateColumns();
		}

		/// <summary>
		/// Sorts the AP last seen timestamps.
		/// </summary>
		/// <returns>The last seen time sort func.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int LastSeenTimeSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MyLastSeenTimeStamp.CompareTo(apB.MyLastSeenTimeStamp);
		}

		/// <summary>
		/// Sorts the AP Mac's.
		/// </summary>
		/// <returns>The sort function.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int MacSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MyMacAddress.CompareTo(apB.MyMacAddress);
		}

		/// <summary>
		/// Sorts the AP max rates.
		/// </summary>
		/// <returns>The sort function.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int MaxRateSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MyMaxRate.CompareTo(apB.MyMaxRate);
		}

		/// <summary>
		/// Sorts the AP network types.
		/// </summary>
		/// <returns>The sort function.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int NetworkTypeSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MyNetworkType.CompareTo(apB.MyNetworkType);
		}

		/// <summary>
		/// Determines whether a dragged column may be dropped before the next column.
		/// </summary>
		/// <param name="treeView">Tree view.</param>
		/// <param name="column">Column.</param>
		/// <param name="prevColumn">Previous column.</param>
		/// <param name="nextColumn">Next column.</param>
		private static bool OnColumnDrag(TreeView treeView, TreeViewColumn column, TreeViewColumn prevColumn,
		                                 TreeViewColumn nextColumn)
		{
			// A drop is allowed only directly before a titled column. Dropping at the far right
			// end, where `nextColumn` is null, is refused. Dropping before the untitled toggle
			// column is also refused, which keeps the toggle column first.
			return nextColumn != null && !String.IsNullOrEmpty(nextColumn.Title);
		}

		/// <summary>
		/// Renders the AP alias.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderAlias(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			actualcell.Text = ap.MyAlias;

			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the AP channel.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderChannel(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			actualcell.Text = ap.MyChannel.ToString();

			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the AP first seen timestamp.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderFirstSeen(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			// ToLongTimeString shows only the time of day in the current culture, so the date is
			// not shown.
			actualcell.Text = ap.MyFirstSeenTimeStamp.ToLongTimeString();
			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the AP last seen timestamp.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderLastSeen(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			actualcell.Text = ap.MyLastSeenTimeStamp.ToLongTimeString();
			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the AP Mac.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderMac(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			actualcell.Text = ap.MyMacAddress;

			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the AP max rate.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderMaxRate(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			actualcell.Text = ap.MyMaxRate.ToString();

			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the AP network type.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderNetworkType(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			actualcell.Text = ap.MyNetworkType.ToString();

			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the AP rsn security info.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderRsn(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			actualcell.Text = ap.MyRsnSecurity.ToString();

			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the AP SSID.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderSsid(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			// Unlike most renderers, this one still reaches SetHighlight when the row is null.
			// SetHighlight then returns without changing anything.
			if (ap != null)
				actualcell.Text = ap.MySsid;

			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the RSSI spark lines.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RendeRssiSparkLines(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (SparkCellRenderer)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			actualcell.Text = ap.MyRssi.ToString();
			// The text color depends on the signal value, so this column is not drawn in the lime
			// green used by the text columns.
			actualcell.Foreground = ColorUtilities.GetSignalColor(ap.MyRssi);
			SetHighlight(model.GetPath(iter), ap, actualcell);

			// When Sparks is null, the renderer's Sparks property is not assigned for this row.
			if (ap.Sparks == null)
				return;

			actualcell.Sparks = ap.Sparks;
		}

		/// <summary>
		/// Renders the AP vendor info.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderVendor(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap != null)
				actualcell.Text = ap.MyVendor;

			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Renders the AP visiblilty.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderVisible(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererToggle)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			// The check mirrors IsGraph. Toggling it only raises an event, so this line is what
			// actually updates the checkbox.
			actualcell.Active = ap.IsGraph;
			// The toggle cell's background uses the access point's own graph color instead of
			// striping or highlighting, so each row's check shows its chart color.
			actualcell.CellBackgroundGdk = GtkColorScheme.FromArgb(ap.MyColor.Red, ap.MyColor.Green, ap.MyColor.Blue);
		}

		/// <summary>
		/// Renders the access point WPA security info.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="cell">Cell.</param>
		/// <param name="model">Model.</param>
		/// <param name="iter">Iterator.</param>
		private static void RenderWpa(TreeViewColumn column, CellRenderer cell, TreeModel model, TreeIter iter)
		{
			var actualcell = (CellRendererText)cell;

			var ap = (IAccessPoint)model.GetValue(iter, 0);
			if (ap == null)
				return;

			actualcell.Text = ap.MyWpaSecurity.ToString();

			SetHighlight(model.GetPath(iter), ap, actualcell);
		}

		/// <summary>
		/// Restores any neccessary columns.
		/// </summary>
		private void RestoreColumns()
		{
			// The saved order is a list of column titles. Titles with no matching column are
			// skipped.
			StringCollection orderList = SettingsFactory.NetworkTableColumnsOrder;
			string sortedColumnTitle = SettingsFactory.NetworkTableSortedColumn;
			var sortedType = (SortType)SettingsFactory.NetworkTableColumnSortType;

			if (orderList != null)
			{
				TreeViewColumn column;
				foreach (string title in orderList)
				{
					if (MyColumns.TryGetValue(title, out column))
					{
						tree.AppendColumn(column);
						// Each restored column is removed from MyColumns so the loop below does
						// not append it a second time. MyColumns therefore ends up holding only
						// the columns that were not placed by the saved order.
						MyColumns.Remove(title);

						// The saved sort is restored only if the sorted column's title is also in
						// the saved order list.
						if (column.Title.Equals(sortedColumnTitle))
							MyTreeModelSort.SetSortColumnId(column.SortColumnId, sortedType);
					}
				}
			}

			// Columns not in the saved order are appended after it. They come in SortedDictionary
			// key order, which is alphabetical by title, not creation order.
			foreach (TreeViewColumn column in MyColumns.Values)
				tree.AppendColumn(column);
		}

		/// <summary>
		/// Sorts the AP rsn security info.
		/// </summary>
		/// <returns>The security sort func.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int RsnSecuritySortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MyRsnSecurity.CompareTo(apB.MyRsnSecurity);
		}

		/// <summary>
		/// Sorts the AP RSSI values.
		/// </summary>
		/// <returns>The sort function.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int RssiSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MyRssi.CompareTo(apB.MyRssi);
		}

		/// <summary>
		/// Saves the columns in their display order to the application settings.
		/// </summary>
		private void SaveColumnsOrder()
		{
			var columnsOrder = new StringCollection();
			int columnId;
			SortType sortType;

			// The id and direction read here are compared against each titled column below. Only a
			// matching column's title and direction are written to settings.
			MyTreeModelSort.GetSortColumnId(out columnId, out sortType);

			foreach (TreeViewColumn column in tree.Columns)
			{
				// The untitled toggle column is skipped. RestoreColumns always adds it first, so
				// it never needs saving.
				if (String.IsNullOrEmpty(column.Title))
					continue;

				columnsOrder.Add(column.Title);

				if (column.SortColumnId == columnId)
				{
					SettingsFactory.NetworkTableSortedColumn = column.Title;
					SettingsFactory.NetworkTableColumnSortType = (int)sortType;
				}
			}

			// The order is replaced as a whole, so columns that are no longer in the tree drop out
			// of the settings.
			SettingsFactory.NetworkTableColumnsOrder = columnsOrder;
		}

		/// <summary>
		/// Renders the cell as highlighted or not.
		/// </summary>
		/// <param name="path">Path.</param>
		/// <param name="ap">Ap.</param>
		/// <param name="actualcell">Actualcell.</param>
		private static void SetHighlight(TreePath path, IAccessPoint ap, CellRenderer actualcell)
		{
			if (ap == null)
				return;

			// A highlighted row's color takes precedence over the even/odd stripes.
			actualcell.CellBackgroundGdk = ap.IsHighlight
			                               	? GtkColorScheme.SelectedRowColor
			                               	: GetAlternateColor(path);
		}

		/// <summary>
		/// Sorts the AP SSID.
		/// </summary>
		/// <returns>The sort function.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int SsidSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MySsid.CompareTo(apB.MySsid);
		}

		/// <summary>
		/// Fired when a row is activated.
		/// </summary>
		/// <param name="o">Sender.</param>
		/// <param name="args">Arguments.</param>
		private void TreeRowActivated(object o, RowActivatedArgs args)
		{
			TreeSelection selection = tree.Selection;
			TreeModel model;
			TreeIter selectedRow;

			// The row comes from the current selection, not from `args.Path`. If nothing is
			// selected, no event is raised.
			if (!selection.GetSelected(out model, out selectedRow))
				return;

			var ap = (IAccessPoint)model.GetValue(selectedRow, 0);

			InvokeIndividualGraphHighlightToggledEvent(new SingleMessageEventArgs<IAccessPoint>(ap));
		}

		/// <summary>
		/// Unhooks any event handlers.
		/// </summary>
		private void UnhookEvents()
		{
			// These are the handlers attached in HookupEvents and CreateToggleColumn. The null
			// checks cover the case where the toggle column was never created.
			tree.RowActivated -= TreeRowActivated;

			if (MyTreeViewColumn != null)
				MyTreeViewColumn.Clicked -= GraphToggleHeaderClicked;

			if (MyCellRendererToggle != null)
				MyCellRendererToggle.Toggled -= GraphVisibilityCheckboxToggled;
		}

		/// <summary>
		/// Sorts the AP vendor info.
		/// </summary>
		/// <returns>The sort function.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int VendorSortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MyVendor.CompareTo(apB.MyVendor);
		}

		/// <summary>
		/// Sorts the AP WPA security info.
		/// </summary>
		/// <returns>The security sort func.</returns>
		/// <param name="model">Model.</param>
		/// <param name="a">The first row.</param>
		/// <param name="b">The second row.</param>
		private static int WpaSecuritySortFunc(TreeModel model, TreeIter a, TreeIter b)
		{
			var apA = (IAccessPoint)model.GetValue(a, 0);
			var apB = (IAccessPoint)model.GetValue(b, 0);

			if (apA == null || apB == null)
				return 0;

			return apA.MyWpaSecurity.CompareTo(apB.MyWpaSecurity);
		}

        #endregion
    }
}
