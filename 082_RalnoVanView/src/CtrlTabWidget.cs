/*
 * Shows a borderless, rounded, slightly transparent popup with one label per tab page, ordered by
 * a recent-use list, where the user cycles a white highlight and picks a tab. The label at index n
 * of ItsDisplayToTabMapping is built from the nth page and carries n in its Tag. Panel order and
 * the selection index ItsCurrentSecondaryTab can therefore differ from that ordinal. ShowTabWidget
 * reorders the labels, sets the first highlight and opens the form modally, and OnLoad attaches
 * the key handlers. A Ctrl key release or a click ends in DismissWindows, which detaches the
 * handlers, hides the form and raises TabSelectedEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.View
{
    public class CtrlTabWidget : Form
    {
        [DllImport("user32", CallingConvention = CallingConvention.StdCall)]
        private static extern int AnimateWindow (IntPtr hwnd, int time, int flags);

        /// <summary>
        /// Win32 AnimateWindow flags, OR-ed together for the slide-in on load and the slide-out on
        /// dismissal.
        /// </summary>
        private const int ItsHWndAnimateShow = 0x00020000;
        private const int ItsHWndCenter = 0x00000010;
        private const int ItsHWndAnimateHide = 0x00010000;
        private const int ItsHWndSlide = 0x00040000;

        private IContainer components;
        private TableLayoutPanel ItsDisplayLayoutPanel;
        private Label ItsSpectralTabLabel;
        private Label ItsTransmitterTabLabel;
        private Label ItsBluetoothTabLabel;
        private Label ItsDensityTabLabel;
        private Label ItsSnrTabLabel;
        private ImageList ItsTabDisplayImageList;
        /// <summary>
        /// Maps each tab ordinal to its label; its Count is the wrap bound for the selection index.
        /// </summary>
        private readonly Dictionary<int, Control> ItsDisplayList = new Dictionary<int, Control> (5);

        private TabControl.TabPageCollection ItsTabView;
        /// <summary>
        /// Backs ItsDefaultNewView, the view number sent with every TabSelectedEvent; the
        /// constructor sets it to 3 and key presses change it.
        /// </summary>
        private int ItsCurrentPrimaryTab;
        private List<int> itsRecentTabs;
        /// <summary>
        /// Backs ItsCurrentSelectedDisplay, an index into ItsDisplayLayoutPanel.Controls (display
        /// order), not a tab ordinal.
        /// </summary>
        private int ItsCurrentSecondaryTab;
        /// <summary>
        /// Raised once per dismissal with the chosen label's ordinal, its trimmed text and the
        /// current ItsDefaultNewView.
        /// </summary>
        public RegisteredEventHandler<TabSelectedEventArgs> TabSelectedEvent = new RegisteredEventHandler<TabSelectedEventArgs> ();

        [DllImport ("Gdi32.dll")]
        private static extern IntPtr CreateRoundRectRgn (int ItsR1, int ItsR2, int ItsR3, int ItsR4, int ItsR5, int ItsR6);

        public CtrlTabWidget (TabControl.TabPageCollection tabs)
        {
            // Must run first, because the ItsTabPages setter clears and fills
            // ItsDisplayLayoutPanel.
            InitializeComponent ();

            // Created before ItsTabPages is assigned, since that setter clears and refills this
            // list.
            ItsRecentTabs = new List<int> (tabs.Count);

            ItsTabPages = tabs;
            SetRoundRectangleRegion ();
            ItsCurrentPrimaryTab = 3;
        }

        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            components = new Container ();
            ComponentResourceManager resources = new ComponentResourceManager (typeof (CtrlTabWidget));
            ItsDisplayLayoutPanel = new TableLayoutPanel();
            ItsSnrTabLabel = new Label();
            ItsTabDisplayImageList = new ImageList(components);
            ItsDensityTabLabel = new Label();
            ItsBluetoothTabLabel = new Label();
            ItsTransmitterTabLabel = new Label();
            ItsSpectralTabLabel = new Label();
            SuspendLayout ();
            // 
            // ItsDisplayLayoutPanel
            // 
            ItsDisplayLayoutPanel.AutoSize = true;
            ItsDisplayLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ItsDisplayLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            ItsDisplayLayoutPanel.ColumnCount = 1;
            int num16 = ItsDisplayLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            ItsDisplayLayoutPanel.Dock = DockStyle.Fill;
            ItsDisplayLayoutPanel.Location = new Point(0, 0);
            ItsDisplayLayoutPanel.Margin = new Padding(0);
            ItsDisplayLayoutPanel.Name = "ItsDisplayLayoutPanel";
            // The 10-pixel right and bottom padding matches the 10 pixels SetRoundRectangleRegion
            // trims off the region.
            ItsDisplayLayoutPanel.Padding = new Padding(0, 0, 10, 10);
            ItsDisplayLayoutPanel.Size = new Size(284, 75);
            ItsDisplayLayoutPanel.TabIndex = 1;
            // 
            // ItsSnrTabLabel
            // 
            ItsSnrTabLabel.Location = new Point(0, 0);
            ItsSnrTabLabel.Name = "ItsSnrTabLabel";
            ItsSnrTabLabel.Size = new Size(100, 23);
            ItsSnrTabLabel.TabIndex = 0;
            // 
            // ItsTabDisplayImageList
            // 
            ItsTabDisplayImageList.ImageStream = (ImageListStreamer)resources.GetObject("ItsTabDisplayImageList.ImageStream");
            ItsTabDisplayImageList.TransparentColor = Color.Transparent;
            ItsTabDisplayImageList.Images.SetKeyName(0, "MiniSpectAnalyzerIcon4.ico");
            ItsTabDisplayImageList.Images.SetKeyName(1, "WifiBarGraphDisplay1.ico");
            ItsTabDisplayImageList.Images.SetKeyName(2, "Transmitter1.ico");
            ItsTabDisplayImageList.Images.SetKeyName(3, "DensityDisplay1.ico");
            ItsTabDisplayImageList.Images.SetKeyName(4, "SnrTab.ico");
            // 
            // ItsDensityTabLabel
            // 
            ItsDensityTabLabel.Location = new Point(0, 0);
            ItsDensityTabLabel.Name = "ItsDensityTabLabel";
            ItsDensityTabLabel.Size = new Size(100, 23);
            ItsDensityTabLabel.TabIndex = 0;
            // 
            // ItsBluetoothTabLabel
            // 
            ItsBluetoothTabLabel.Location = new Point(0, 0);
            ItsBluetoothTabLabel.Name = "ItsBluetoothTabLabel";
            ItsBluetoothTabLabel.Size = new Size(100, 23);
            ItsBluetoothTabLabel.TabIndex = 0;
            // 
            // ItsTransmitterTabLabel
            // 
            ItsTransmitterTabLabel.Location = new Point(0, 0);
            ItsTransmitterTabLabel.Name = "ItsTransmitterTabLabel";
            ItsTransmitterTabLabel.Size = new Size(100, 23);
            ItsTransmitterTabLabel.TabIndex = 0;
            // 
            // ItsSpectralTabLabel
            // 
            ItsSpectralTabLabel.Location = new Point(0, 0);
            ItsSpectralTabLabel.Name = "ItsSpectralTabLabel";
            ItsSpectralTabLabel.Size = new Size(100, 23);
            ItsSpectralTabLabel.TabIndex = 0;
            // 
            // CtrlTabWidget
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(284, 75);
            Controls.Add(ItsDisplayLayoutPanel);
            ForeColor = SystemColors.ControlDarkDark;
            FormBorderStyle = FormBorderStyle.None;
            Name = "CtrlTabWidget";
            Opacity = 0.95;
            Text = "CtrlTabWidget";
            ResumeLayout (false);
            PerformLayout ();
        }

        private int ItsDefaultNewView
        {
            get { return ItsCurrentPrimaryTab; }
            set { ItsCurrentPrimaryTab = value; }
        }

        private Dictionary<int, Control> ItsDisplayToTabMapping
        {
            get { return ItsDisplayList; }
        }

        // The MRU list
        public List<int> ItsRecentTabs
        {
            get { return itsRecentTabs; }
            set { itsRecentTabs = value; }
        }

        public TabControl.TabPageCollection ItsTabPages
        {
            set
            {
                ItsTabView = value;
                // Rebuilding resets the recent-use order to plain ordinals 0..n-1, one per page.
                ItsRecentTabs.Clear ();
                int ordinal = 0;

                ItsDisplayToTabMapping.Clear ();
                ItsDisplayLayoutPanel.Controls.Clear ();

                foreach (TabPage page in ItsTabView)
                {
                    ItsRecentTabs.Add (ordinal);
                    // The ordinal goes in as both the dictionary key and the label's Tag, then
                    // increments for the next page.
                    ItsDisplayToTabMapping.Add (ordinal, CreateLabel (page, ordinal++));
                }
				// Recomputed here because the auto-sizing form has just grown or shrunk to fit the
				// new labels.
				SetRoundRectangleRegion ();
            }
        }

        private int ItsCurrentSelectedDisplay
        {
            get { return ItsCurrentSecondaryTab; }
            set { ItsCurrentSecondaryTab = value; }
        }

        public void AddPage (TabPage page)
        {
            // The next free ordinal is the current Count, so keys stay 0..n-1; the ordinal is not
            // added to ItsRecentTabs.
            ItsDisplayToTabMapping.Add (ItsDisplayToTabMapping.Count, CreateLabel (page, ItsDisplayToTabMapping.Count));
            SetRoundRectangleRegion ();
        }

        public void ShowTabWidget (Control parent, bool next)
        {
            StartPosition = FormStartPosition.CenterParent;

            // order the displays by most recent use
            for (int ordinal = 0; ordinal < ItsRecentTabs.Count; ordinal++)
            {
                // Moves each label to its ordinal's position in ItsRecentTabs. Example: with
                // [2,0,1], label 2 ends at index 0, label 0 at 1 and label 1 at 2.
                Control ctrl = ItsDisplayToTabMapping[ordinal];
                ItsDisplayLayoutPanel.Controls.SetChildIndex (ctrl, ItsRecentTabs.IndexOf (ordinal));

                // make them all a light gray
                ctrl.BackColor = Color.LightGray;
            }

            // Forward starts on display index 1, the second entry in recent-use order; backward
            // starts on the last entry.
            if (next)
            {
                ItsCurrentSelectedDisplay = 1;
            }
            else
            {
                ItsCurrentSelectedDisplay = ItsDisplayToTabMapping.Count - 1;
            }
            ItsDisplayLayoutPanel.Controls[ItsCurrentSelectedDisplay].BackColor = Color.White;
            // Blocks until the form goes away; callers get the choice through TabSelectedEvent,
            // not through this result.
            DialogResult result = ShowDialog(parent);
        }

        protected override void OnLoad (EventArgs e)
        {
            base.OnLoad (e);
            // Slides the form in over 100 ms before the key handlers are attached.
            int retVal = AnimateWindow (Handle, 100, ItsHWndSlide | ItsHWndAnimateShow | ItsHWndCenter);
            // Attached on every load and detached in DismissWindows, so a reshown widget never
            // handles a key twice.
            KeyUp += DismissWidgetDisplay_OnCtrlKeyUp;
            KeyDown += SelectTabToDisplay_OnKeyStroke;
        }

    	Control CreateLabel (TabPage label, int index)
        {
            // Tag keeps the tab ordinal so the choice can be recovered after the label is moved in
            // display order.
            Label lbl = new Label
						{
							BackColor = Color.LightGray,
							Dock = DockStyle.Fill,
							Font = new Font ("Microsoft Sans Serif", 8.25F, FontStyle.Regular,
							                 GraphicsUnit.Point, ((Byte) (0))),
							ForeColor = Color.Black,
							ImageList = ItsTabDisplayImageList,
							ImageIndex = label.ImageIndex,
							ImageAlign = ContentAlignment.MiddleLeft,
							Margin = new Padding (0),
							Name = label.Text,
							Size = new Size (197, 29),
							TabIndex = 1,
							Tag = index,
							Text = label.Text,
							TextAlign = ContentAlignment.MiddleLeft
						};
			lbl.Click += OnClickHandler;
            // Adding to the panel appends the label; ShowTabWidget later moves it to its display
            // position.
            ItsDisplayLayoutPanel.Controls.Add (lbl);
            return lbl;
        }

        void SelectTabToDisplay_OnKeyStroke (object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Tab) || (e.KeyCode == Keys.J) || (e.KeyCode == Keys.K))
            {
                // Clears the old highlight before the index moves, so only one label stays white.
                ItsDisplayLayoutPanel.Controls[ItsCurrentSelectedDisplay].BackColor = Color.LightGray;
                // rotate selection
                if (e.Shift || e.KeyCode == Keys.K)
                {
                    // scroll backwards
                    ItsCurrentSelectedDisplay--;
                    // Wraps below zero to the last label. Example: with 5 labels, index 0 becomes
                    // -1 and then 4.
                    if (ItsCurrentSelectedDisplay < 0)
                    {
                        ItsCurrentSelectedDisplay = ItsDisplayToTabMapping.Count - 1;
                    }
                }
                else
                {
                    ItsCurrentSelectedDisplay++;
                    // Wraps past the end to the first label. Example: with 5 labels, index 4
                    // becomes 5 and then 0.
                    if (ItsCurrentSelectedDisplay >= ItsDisplayToTabMapping.Count)
                    {
                        ItsCurrentSelectedDisplay = 0;
                    }
                }
                ItsDisplayLayoutPanel.Controls[ItsCurrentSelectedDisplay].BackColor = Color.White;
            }
            else if (e.KeyValue == 49 || e.KeyValue == 97)
            {
                ItsDefaultNewView = 1;
            }
            else if (e.KeyValue == 50 || e.KeyValue == 98)
            {
                ItsDefaultNewView = 2;
            }
            else if (e.KeyValue == 51 || e.KeyValue == 99)
            {
                ItsDefaultNewView = 3;
            }
        }

        void DismissWidgetDisplay_OnCtrlKeyUp (object sender, KeyEventArgs e)
        {
            // Releasing Ctrl confirms the highlighted label, so the widget stays open only while
            // Ctrl is held.
            if (e.KeyValue == 17) // ctrl key
            {
                DismissWindows ();
            }
        }

        private void SetRoundRectangleRegion ()
        {
            const int segmentSize = 8;
            // Clips the form to a rectangle 10 pixels narrower and shorter than its size, with
            // 8-pixel corner ellipses; the region is fixed at the size when this is called.
            Region = Region.FromHrgn (CreateRoundRectRgn (0, 0, Width - 10, Height - 10, segmentSize, segmentSize));
        }

        private void DismissWindows ()
        {
            // Detaching first stops further key events from changing the selection after it is
            // final.
            KeyUp -= DismissWidgetDisplay_OnCtrlKeyUp;
            KeyDown -= SelectTabToDisplay_OnKeyStroke;
            int retVal = AnimateWindow (Handle, 100, ItsHWndSlide | ItsHWndAnimateHide | ItsHWndCenter);
            Hide ();
            // The ordinal is read back from the selected label's Tag, and the text is trimmed
            // before it is sent.
            TabSelectedEvent.Raise (this, new TabSelectedEventArgs (Convert.ToInt32 (ItsDisplayLayoutPanel.Controls[ItsCurrentSelectedDisplay].Tag.ToString ()), ItsDisplayLayoutPanel.Controls[ItsCurrentSelectedDisplay].Text.Trim (), ItsDefaultNewView));
        }

        // Raised by clicking on one of the choices directly, like clicking into view rather than via the ^tab keyboard dance
        void OnClickHandler (object sender, EventArgs e)
        {
            // Clears the keyboard highlight, then takes the clicked label's display index as the
            // selection.
            ItsDisplayLayoutPanel.Controls[ItsCurrentSelectedDisplay].BackColor = Color.LightGray;
            ItsCurrentSelectedDisplay = ItsDisplayLayoutPanel.Controls.IndexOf ((Control) sender);
            DismissWindows ();
        }
    }
}
