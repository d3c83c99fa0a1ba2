/*
 * A borderless, slightly transparent popup that shows one label per tab page in a single-column
 * table and lets the user move a highlight with the keyboard or click a label. Labels are stored
 * in ItsControls by tab index, but SelectedIndex is a position among the table's children.
 * ShowTabWidget reorders those children to follow ItsRecentTabs before showing the form modally.
 * Releasing the key with value 17, or clicking a label, runs CloseWidget. CloseWidget hides the
 * form and publishes a TabSelectedEvent with the label's tab index, trimmed text and ItsBogusKey.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using Ninject;
using Color = System.Drawing.Color;
using Control = System.Windows.Forms.Control;
using Font = System.Drawing.Font;
using FormBorderStyle = System.Windows.Forms.FormBorderStyle;
using Label = System.Windows.Forms.Label;
using Padding = System.Windows.Forms.Padding;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Region = System.Drawing.Region;
using Size = System.Drawing.Size;
using SystemColors = System.Drawing.SystemColors;
using TabControl = System.Windows.Forms.TabControl;
using TableLayoutPanel = System.Windows.Forms.TableLayoutPanel;
using MessageBox = System.Windows.MessageBox;
using System.Drawing.Drawing2D;

namespace RalnoVan.View
{
    public partial class CtrlTabWidget : Form
    {
        /// <summary>
        /// Set to 1, 2 or 3 by the digit keys in OnWidgetKeyDown and starts at 3; its value goes
        /// out with each TabSelectedEvent.
        /// </summary>
        private int ItsBogusKey
        {
            get => _bogusKey;
            set => _bogusKey = value;
        }
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int AnimateWindow(IntPtr hwnd, int time, int flags);
        [DllImport("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse);
        private readonly Dictionary<int, Control> _controls = new Dictionary<int, Control>(5);
        private readonly IEventAggregator _eventAggregator;
        private Dictionary<int, Control> ItsControls => _controls;
        public List<int> ItsRecentTabs { get; set; }
        private TabControl.TabPageCollection _tabPages;
        private int _bogusKey;
        private IContainer components;
        private TableLayoutPanel _tblModeTabs;
        private Label lblMetaView;
        private Label lblChannelPlanner;
        private Label lblMetaSpec;
        private Label lblWiAnalyzer;
        private ImageList _imageList;
        /// <summary>
        /// Rebuilds every label from scratch: the recent order, the index map and the table are
        /// cleared, then each page gets the next index as its map key and label Tag, so the recent
        /// order and child order both start as 0..n-1. The region is reapplied afterwards so it
        /// uses the current size.
        /// </summary>
        public TabControl.TabPageCollection ItsTabPages
        {
            set
            {
                _tabPages = value;
                int index = 0;
                ItsRecentTabs.Clear();
                ItsControls.Clear();
                _tblModeTabs.Controls.Clear();
                foreach (TabPage tabPage in _tabPages)
                {
                    ItsRecentTabs.Add(index);
                    ItsControls.Add(index, CreateTabLabel(tabPage, index++));
                }
                ApplyRoundedRegion();
            }
        }
        private int _selectedIndex;
        /// <summary>
        /// InitializeComponent must run first because the ItsTabPages setter fills _tblModeTabs and
        /// uses _imageList, and ItsRecentTabs must exist before the setter clears it.
        /// </summary>
        public CtrlTabWidget(IEventAggregator eventAggregator, TabControl.TabPageCollection tabs)
        {
            _eventAggregator = eventAggregator;
            InitializeComponent();
            ItsRecentTabs = new List<int>(tabs.Count);
            ItsTabPages = tabs;
            ApplyRoundedRegion();
            ItsBogusKey = 3;
        }
        public void AddPage(TabPage page)
        {
            ItsControls.Add(ItsControls.Count, CreateTabLabel(page, ItsControls.Count));
            ApplyRoundedRegion();
        }
        /// <summary>
        /// A child position in _tblModeTabs.Controls, not a tab index; CloseWidget recovers the tab
        /// index from the label's Tag.
        /// </summary>
        private int SelectedIndex
        {
            get => _selectedIndex;
            set => _selectedIndex = value;
        }
        /// <summary>
        /// Each tab's label moves to the child position its index holds in ItsRecentTabs; with
        /// [2,0,1], children go from [L0,L1,L2] to [L1,L0,L2], [L0,L2,L1], then [L2,L0,L1]. All
        /// labels are grayed, then the second child is highlighted when next is true, or the last
        /// one otherwise.
        /// </summary>
        public void ShowTabWidget(Control parent, bool next)
        {
            StartPosition = FormStartPosition.CenterParent;
            int index;
            for (index = 0; index < ItsRecentTabs.Count; index++)
            {
                Control control = ItsControls[index];
                int childIndex = ItsRecentTabs.IndexOf(index);
                _tblModeTabs.Controls.SetChildIndex(control, childIndex);
                control.BackColor = Color.LightGray;
            }
            SelectedIndex = next ? 1 : ItsControls.Count - 1;
            _tblModeTabs.Controls[SelectedIndex].BackColor = Color.White;
            ShowDialog(parent);
        }
        /// <summary>
        /// Runs a 100 ms show animation and attaches the key handlers that CloseWidget detaches
        /// again.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            AnimateWindow(Handle, 100, 393216 + 16);
            KeyUp += OnWidgetKeyUp;
            KeyDown += OnWidgetKeyDown;
        }
        /// <summary>
        /// The label fills its table cell, takes the page's image from _imageList, and puts a
        /// leading space before the text, which CloseWidget trims off. The label is added to the
        /// table here, and its Tag holds the tab index.
        /// </summary>
        private Control CreateTabLabel(TabPage page, int index)
        {
            Label label = new Label
            {
                BackColor = Color.LightGray,
                Dock = DockStyle.Fill,
                Font = new Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0),
                ForeColor = Color.Black,
                ImageList = _imageList,
                ImageIndex = page.ImageIndex,
                ImageAlign = System.Drawing.ContentAlignment.MiddleLeft,
                Margin = new System.Windows.Forms.Padding(0),
                Name = page.Text,
                Size = new System.Drawing.Size(197, 29),
                TabIndex = 1,
                Tag = index,
                Text = $@" {page.Text}",
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };
            label.Click += this.OnLabelClick;
            _tblModeTabs.Controls.Add(label);
            return label;
        }
        /// <summary>
        /// Tab and J step forward, while K or Shift+Tab step back, wrapping at both ends; with
        /// three labels, forward from 2 gives 0. Any other key only matters if it is the digit 1, 2
        /// or 3 on the main row or number pad, which sets ItsBogusKey.
        /// </summary>
        private void OnWidgetKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.J:
                case Keys.K:
                    _tblModeTabs.Controls[SelectedIndex].BackColor = Color.LightGray;
                    if (e.Shift || e.KeyCode == Keys.K)
                    {
                        --SelectedIndex;
                        if (SelectedIndex < 0)
                        {
                            SelectedIndex = ItsControls.Count - 1;
                        }
                    }
                    else
                    {
                        ++SelectedIndex;
                        if (SelectedIndex >= ItsControls.Count)
                        {
                            SelectedIndex = 0;
                        }
                    }
                    _tblModeTabs.Controls[SelectedIndex].BackColor = Color.White;
                    break;
                default:
                    switch (e.KeyValue)
                    {
                        case '1':
                        case (int)Keys.NumPad1:
                            ItsBogusKey = 1;
                            break;
                        case '2':
                        case (int)Keys.NumPad2:
                            ItsBogusKey = 2;
                            break;
                        default:
                            switch (e.KeyValue)
                            {
                                case '3':
                                case (int)Keys.NumPad3:
                                    ItsBogusKey = 3;
                                    break;
                            }
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Closing waits for the key with value 17 to be released, so earlier presses only move the
        /// highlight or set ItsBogusKey.
        /// </summary>
        private void OnWidgetKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 17)
            {
                CloseWidget();
            }
        }
        /// <summary>
        /// Clips the form to a rounded rectangle 10 px short of its right and bottom edges,
        /// matching the table's padding, with 8×8 corners; a 284×75 form is clipped to
        /// (0,0)-(274,65).
        /// </summary>
        private void ApplyRoundedRegion()
        {
            Region = Region.FromHrgn(CreateRoundRectRgn(0, 0, Width - 10, Height - 10, 8, 8));
        }
        /// <summary>
        /// The key handlers are detached first so no further keys change the selection, then the
        /// form hides with a 100 ms animation before anything is published.
        /// </summary>
        private void CloseWidget()
        {
            KeyUp -= OnWidgetKeyUp;
            KeyDown -= OnWidgetKeyDown;
            AnimateWindow(Handle, 100, 327680 + 16);
            // After hiding, the Tag string is parsed with the invariant culture to get the tab
            // index back, and the trimmed text drops the space added in CreateTabLabel.
            Hide();
            ((BaseEvent<TabSelectedEventArgs>)_eventAggregator.GetEvent<TabSelectedEvent>()).Publish(new TabSelectedEventArgs(Convert.ToInt32(_tblModeTabs.Controls[SelectedIndex].Tag.ToString(), CultureInfo.InvariantCulture), _tblModeTabs.Controls[SelectedIndex].Text.Trim(), ItsBogusKey));
        }
        private void OnLabelClick(object sender, EventArgs e)
        {
            _tblModeTabs.Controls[SelectedIndex].BackColor = Color.LightGray;
            SelectedIndex = _tblModeTabs.Controls.IndexOf((Control)sender);
            CloseWidget();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the single-column table that holds the labels and loads the image list from the
        /// form's resources. The form itself is borderless, 95% opaque, and grows and shrinks with
        /// its content.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CtrlTabWidget));
            _tblModeTabs = new TableLayoutPanel();
            _imageList = new ImageList(components);
            lblWiAnalyzer = new Label();
            lblMetaSpec = new Label();
            lblChannelPlanner = new Label();
            lblMetaView = new Label();
            this.SuspendLayout();
            _tblModeTabs.AutoSize = true;
            _tblModeTabs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tblModeTabs.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            _tblModeTabs.ColumnCount = 1;
            _tblModeTabs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tblModeTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            _tblModeTabs.Location = new System.Drawing.Point(0, 0);
            _tblModeTabs.Margin = new System.Windows.Forms.Padding(0);
            _tblModeTabs.Name = "_tblModeTabs";
            _tblModeTabs.Padding = new System.Windows.Forms.Padding(0, 0, 10, 10);
            _tblModeTabs.Size = new System.Drawing.Size(284, 75);
            _tblModeTabs.TabIndex = 1;
            _imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("rm.ImageStream")));
            _imageList.TransparentColor = System.Drawing.Color.Transparent;
            _imageList.Images.SetKeyName(0, "Interferers");
            _imageList.Images.SetKeyName(1, "Eye");
            _imageList.Images.SetKeyName(2, "Compass");
            _imageList.Images.SetKeyName(3, "mirror");
            _imageList.Images.SetKeyName(4, "SpecAn");
            _imageList.Images.SetKeyName(5, "publicPrivate");
            _imageList.Images.SetKeyName(6, "wp3-icon_small-02.png");
            lblWiAnalyzer.Location = new System.Drawing.Point(0, 0);
            lblWiAnalyzer.Name = "lblWiAnalyzer";
            lblWiAnalyzer.Size = new System.Drawing.Size(100, 23);
            lblWiAnalyzer.TabIndex = 0;
            lblMetaSpec.Location = new System.Drawing.Point(0, 0);
            lblMetaSpec.Name = "lblMetaSpec";
            lblMetaSpec.Size = new System.Drawing.Size(100, 23);
            lblMetaSpec.TabIndex = 0;
            lblChannelPlanner.Location = new System.Drawing.Point(0, 0);
            lblChannelPlanner.Name = "lblChannelPlanner";
            lblChannelPlanner.Size = new System.Drawing.Size(100, 23);
            lblChannelPlanner.TabIndex = 0;
            lblMetaView.Location = new System.Drawing.Point(0, 0);
            lblMetaView.Name = "lblMetaView";
            lblMetaView.Size = new System.Drawing.Size(100, 23);
            lblMetaView.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            ClientSize = new System.Drawing.Size(284, 75);
            Controls.Add(_tblModeTabs);
            Name = "CtrlTabWidget";
            ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Opacity = 0.95D;
            Text = "CtrlTabWidget";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
