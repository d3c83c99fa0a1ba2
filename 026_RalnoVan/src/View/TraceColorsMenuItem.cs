/*
 * Offers a compact trace color picker for one TraceType: five color swatch buttons, a custom color
 * dialog and an overlay checkbox. Picking a color publishes TraceColorSelectedEvent and moves that
 * color to the front of a five-entry recent list. That list is repainted onto the swatches and
 * saved with DataContractSerializer to a file chosen by the color scheme. The constructor builds
 * the controls, takes their designer back colors as defaults, then loads the saved list for the
 * current scheme, and ColorSchemeChangedEvent flips the scheme and reloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using File = System.IO.File;

namespace RalnoVan.View
{
    /// <summary>
    /// Published with the trace type and chosen color whenever a swatch or the custom dialog
    /// supplies a color.
    /// </summary>
    public class TraceColorSelectedEvent : BaseEvent<TraceColorSelectedEventArgs> { }

    public class TraceOverlayCheckedEvent : BaseEvent<TraceOverlayCheckedEventArgs> { }

    public class TraceColorsMenuItem : UserControl
    {
        #region Private Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly TraceType _traceType;
        private bool _darkColorScheme;

        private IContainer _components = null;
        private ColorDialog TraceColorPicker;
        private Button CustomButton;
        private Button ResetColorButton;
        private Button DarkButton;
        private Button BlueButton;
        private Button GreenButton;
        private Button PurpleButton;
        private CheckBox ShowTraceOnOverlay;
        private Splitter _divider;
        private Panel _buttonPanel;

        #endregion

        #region Private Members

        /// <summary>
        /// Joins the stored directory with a backslash and a file name picked by the scheme, so the
        /// light and dark schemes keep separate recent lists.
        /// </summary>
        private string RecentTraceColorsFile =>
            _recentTraceColorsFile + "\\" + (_darkColorScheme ? "DarkTraceColors.dat" : "LightTraceColors.dat");

        /// <summary>
        /// Replaced wholesale on each restore; SetRecentColors reads indexes 0 to 4, so the list
        /// needs at least five entries.
        /// </summary>
        private List<Color> _recentColors = new List<Color>(5);
        /// <summary>
        /// Filled from the swatch back colors set by InitializeComponent and used when no saved
        /// list can be read.
        /// </summary>
        private List<Color> _defaultColors = new List<Color>(5);
        private string _recentTraceColorsFile = string.Empty;

        #endregion

        #region Constructors

        public TraceColorsMenuItem(IEventAggregator eventAggregator, string recentTraceColorsFile,
            bool showTraceOverlay, TraceType traceType, bool isLightColorScheme)
        {
            _eventAggregator = eventAggregator;
            _traceType       = traceType;
            InitializeComponent();

            ShowTraceOnOverlay.Checked = showTraceOverlay;
            _darkColorScheme           = !isLightColorScheme;
            _recentTraceColorsFile     = recentTraceColorsFile;
            // PopulateDefaultColorChoices reads the designer colors, so it runs after
            // InitializeComponent and before RestoreRecentColorChoices, which may repaint the
            // swatches with saved colors.
            PopulateDefaultColorChoices();
            RestoreRecentColorChoices();
            SubscribeToLightColorSchemeEvent();
        }

        /// <summary>
        /// Reads a DataContractSerializer file into T; a missing file or a SerializationException
        /// gives default(T), which is null for the list used here, while other exceptions such as
        /// I/O errors reach the caller.
        /// </summary>
        public static T RestoreObj<T>(string dataFile)
        {
            T obj = default(T);
            if (!File.Exists(dataFile))
            {
                return obj;
            }
            using (var readStream = File.OpenRead(dataFile))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                try
                {
                    obj = (T)serializer.ReadObject(readStream);
                }
                catch (SerializationException)
                {
                    obj = default(T);
                }
            }
            return obj;
        }

        public static void SaveObj<T>(T obj, string dataFile)
        {
            // An empty path skips saving; otherwise File.Create creates or overwrites the file.
            if (dataFile.Equals(string.Empty))
            {
                return;
            }

            using (var writeStream = File.Create(dataFile))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(writeStream, obj);
            }
        }

        /// <summary>
        /// Moves the color to the front while keeping the length: with [A,B,C,D,E], choosing C
        /// gives [C,A,B,D,E] and choosing a new X drops E to give [X,A,B,C,D]. The swatches are
        /// then repainted and the list is written to the current scheme's file.
        /// </summary>
        private void UpdateRecentColors(Color color)
        {
            if (_recentColors.Contains(color))
            {
                _recentColors.Remove(color);
                _recentColors.Insert(0, color); // insert the new first color
            }
            else
            {
                _recentColors.RemoveAt(_recentColors.Count - 1); // remove the last color
                _recentColors.Insert(0, color); // insert the new first color
            }
            SetRecentColors();
            SaveObj(_recentColors, RecentTraceColorsFile);
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// Swatch clicks publish the button's current back color, which after SetRecentColors is an
        /// entry of the recent list, so the click also moves that entry to the front.
        /// </summary>
        private void OnResetColorButtonClicked(object sender, EventArgs e)
        {
            OnTraceColorChanged(ResetColorButton.BackColor);
        }

        private void OnDarkButtonClicked(object sender, EventArgs e)
        {
            OnTraceColorChanged(DarkButton.BackColor);
        }

        private void OnBlueButtonClicked(object sender, EventArgs e)
        {
            OnTraceColorChanged(BlueButton.BackColor);
        }

        private void OnGreenButtonClicked(object sender, EventArgs e)
        {
            OnTraceColorChanged(GreenButton.BackColor);
        }

        private void OnPurpleButtonClicked(object sender, EventArgs e)
        {
            OnTraceColorChanged(PurpleButton.BackColor);
        }

        private void CustomButtonClick(object sender, EventArgs e)
        {
            if (TraceColorPicker.ShowDialog() == DialogResult.OK)
            {
                OnTraceColorChanged(TraceColorPicker.Color);
            }
        }

        /// <summary>
        /// Subscribes to the ColorSchemeChangedEvent.
        /// </summary>
        private void SubscribeToLightColorSchemeEvent()
        {
            _eventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(OnColorSchemeChangedHandler);
        }

        /// <summary>
        /// Toggle the color scheme and restore the recent colors saved for it.
        /// </summary>
        private void OnColorSchemeChangedHandler(EventArgs e)
        {
            // Each event flips the flag instead of reading a scheme value, which switches
            // RecentTraceColorsFile to the other file before the reload.
            _darkColorScheme = !_darkColorScheme;
            RestoreRecentColorChoices();
        }

        private void OnShowTraceOnOverlayCheckedChanged(object sender, EventArgs e)
        {
            TraceOverlayCheckedEventArgs args = new TraceOverlayCheckedEventArgs(_traceType, ShowTraceOnOverlay.CheckState);
            _eventAggregator.GetEvent<TraceOverlayCheckedEvent>().Publish(args);
        }

        #endregion Event Handlers

        #region Private Methods

        private void PopulateDefaultColorChoices()
        {
            _defaultColors = new List<Color>
            {
                ResetColorButton.BackColor,
                DarkButton.BackColor,
                BlueButton.BackColor,
                GreenButton.BackColor,
                PurpleButton.BackColor
            };
        }

        private void RestoreRecentColorChoices()
        {
            List<Color> colors = RestoreObj<List<Color>>(RecentTraceColorsFile);
            // The new list copies whichever source is used, so later reordering never alters
            // _defaultColors.
            _recentColors = new List<Color>(colors ?? _defaultColors);
            SetRecentColors();
        }

        /// <summary>
        /// Notify subscribers that a new Trace Color has been selected
        /// </summary>
        private void OnTraceColorChanged(Color newTraceColor)
        {
            // Subscribers are told first; the recent list and its file are updated afterwards.
            TraceColorSelectedEventArgs args = new TraceColorSelectedEventArgs(_traceType, newTraceColor);
            _eventAggregator.GetEvent<TraceColorSelectedEvent>().Publish(args);
            //save color in _recentColors
            UpdateRecentColors(newTraceColor);
        }

        /// <summary>
        /// Recolors the checkbox text, divider and first swatch text to the control's ForeColor;
        /// the custom button keeps black text because its back color stays Silver.
        /// </summary>
        public void UpdateColorScheme()
        {
            {
                // set the checkbox text to the control's fore color.
                ShowTraceOnOverlay.ForeColor = ForeColor;
            }

            // set the color of the divider
            _divider.BackColor = ForeColor;

            // set text color of custom button
            CustomButton.ForeColor = Color.Black;

            // set first color button text color
            ResetColorButton.ForeColor = ForeColor;
        }

        private void SetRecentColors()
        {
            // Index 0 goes to the leftmost swatch and index 4 to the rightmost, so the most recent
            // color sits first.
            ResetColorButton.BackColor = _recentColors[0];
            DarkButton.BackColor = _recentColors[1];
            BlueButton.BackColor = _recentColors[2];
            GreenButton.BackColor = _recentColors[3];
            PurpleButton.BackColor = _recentColors[4];
        }

        /// <summary>
        /// Dispose of any object that must be disposed or it leaks memory. This is most objects
        /// created by the forms library.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Lays out the five 22-pixel swatches 25 pixels apart along the top, the custom button
        /// beneath them, and the divider and checkbox docked to the bottom of a 128 by 89 control.
        /// </summary>
        private void InitializeComponent()
        {
            ResetColorButton = new Button();
            DarkButton = new Button();
            BlueButton = new Button();
            GreenButton = new Button();
            PurpleButton = new Button();
            TraceColorPicker = new ColorDialog();
            CustomButton = new Button();
            ShowTraceOnOverlay = new CheckBox();
            _divider = new Splitter();
            _buttonPanel = new Panel();
            SuspendLayout();
            // 
            // ResetColorButton
            // 
            ResetColorButton.BackColor = Color.FromArgb(229, 195, 45);
            ResetColorButton.FlatStyle = FlatStyle.Flat;
            ResetColorButton.Location = new Point(3, 3);
            ResetColorButton.Name = "ResetColorButton";
            ResetColorButton.Size = new Size(22, 22);
            ResetColorButton.TabIndex = 0;
            ResetColorButton.UseVisualStyleBackColor = false;
            ResetColorButton.Click += new EventHandler(OnResetColorButtonClicked);
            // 
            // DarkButton
            // 
            DarkButton.BackColor = Color.Red;
            DarkButton.FlatStyle = FlatStyle.Flat;
            DarkButton.Location = new Point(28, 3);
            DarkButton.Name = "DarkButton";
            DarkButton.Size = new Size(22, 22);
            DarkButton.TabIndex = 1;
            DarkButton.UseVisualStyleBackColor = false;
            DarkButton.Click += new EventHandler(OnDarkButtonClicked);
            // 
            // BlueButton
            // 
            BlueButton.BackColor = Color.DarkSeaGreen;
            BlueButton.FlatStyle = FlatStyle.Flat;
            BlueButton.Location = new Point(53, 3);
            BlueButton.Name = "BlueButton";
            BlueButton.Size = new Size(22, 22);
            BlueButton.TabIndex = 2;
            BlueButton.UseVisualStyleBackColor = false;
            BlueButton.Click += new EventHandler(OnBlueButtonClicked);
            // 
            // GreenButton
            // 
            GreenButton.BackColor = Color.SkyBlue;
            GreenButton.FlatStyle = FlatStyle.Flat;
            GreenButton.Location = new Point(78, 3);
            GreenButton.Name = "GreenButton";
            GreenButton.Size = new Size(22, 22);
            GreenButton.TabIndex = 3;
            GreenButton.UseVisualStyleBackColor = false;
            GreenButton.Click += new EventHandler(OnGreenButtonClicked);
            // 
            // PurpleButton
            // 
            PurpleButton.BackColor = Color.SlateBlue;
            PurpleButton.FlatStyle = FlatStyle.Flat;
            PurpleButton.Location = new Point(103, 3);
            PurpleButton.Name = "PurpleButton";
            PurpleButton.Size = new Size(22, 22);
            PurpleButton.TabIndex = 4;
            PurpleButton.UseVisualStyleBackColor = false;
            PurpleButton.Click += new EventHandler(OnPurpleButtonClicked);
            // 
            // CustomButton
            // 
            CustomButton.BackColor = Color.Silver;
            CustomButton.FlatStyle = FlatStyle.Flat;
            CustomButton.Location = new Point(3, 31);
            CustomButton.Name = "CustomButton";
            CustomButton.Size = new Size(122, 25);
            CustomButton.TabIndex = 5;
            CustomButton.Text = "Custom Color";
            CustomButton.UseVisualStyleBackColor = false;
            CustomButton.Click += new EventHandler(CustomButtonClick);
            // 
            // ShowTraceOnOverlay
            // 
            ShowTraceOnOverlay.AutoSize = true;
            ShowTraceOnOverlay.Dock = DockStyle.Bottom;
            ShowTraceOnOverlay.Location = new Point(0, 67);
            ShowTraceOnOverlay.Name = "ShowTraceOnOverlay";
            ShowTraceOnOverlay.Padding = new Padding(3, 5, 0, 0);
            ShowTraceOnOverlay.Size = new Size(128, 22);
            ShowTraceOnOverlay.TabIndex = 6;
            ShowTraceOnOverlay.Text = "Show Trace on Overlay";
            ShowTraceOnOverlay.UseVisualStyleBackColor = true;
            ShowTraceOnOverlay.CheckedChanged += new EventHandler(OnShowTraceOnOverlayCheckedChanged);
            // 
            // _divider
            // 
            _divider.BackColor = Color.Black;
            _divider.Cursor = Cursors.Default;
            _divider.Dock = DockStyle.Bottom;
            _divider.Location = new Point(0, 66);
            _divider.Name = "_divider";
            _divider.RightToLeft = RightToLeft.No;
            _divider.Size = new Size(128, 1);
            _divider.TabIndex = 7;
            _divider.TabStop = false;
            // 
            // _buttonPanel
            // 
            _buttonPanel.Dock = DockStyle.Top;
            _buttonPanel.ForeColor = Color.Transparent;
            _buttonPanel.Location = new Point(0, 0);
            _buttonPanel.Name = "_buttonPanel";
            _buttonPanel.Size = new Size(128, 67);
            _buttonPanel.TabIndex = 8;
            // 
            // TraceColorsMenuItem
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(_divider);
            Controls.Add(ShowTraceOnOverlay);
            Controls.Add(CustomButton);
            Controls.Add(PurpleButton);
            Controls.Add(GreenButton);
            Controls.Add(BlueButton);
            Controls.Add(DarkButton);
            Controls.Add(ResetColorButton);
            Controls.Add(_buttonPanel);
            Name = "TraceColorsMenuItem";
            Size = new Size(128, 89);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
