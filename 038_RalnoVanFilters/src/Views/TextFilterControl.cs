namespace RalnoVan.Filters.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using RalnoVan.Chrome;
    using RalnoVan.Diagnostics;
    using RalnoVan.Infrastructure;
    using RalnoVan.Resources;
    using Ninject;

    /// <summary>
    /// Represents a control for filtering text.
    /// </summary>
    public class TextFilterControl : UserControl
    {
        /// <summary>
        /// Represents the <see cref="StyleProvider"/> of the control.
        /// </summary>
        protected StyleProvider _styleProvider;
        private List<string> _autoCompleteOptions;

        /// <summary>
        /// Represents the place holder text display in the text field.
        /// </summary>
        protected string _placeholderText;
        private bool _isPlaceholderCleared;
        private IContainer components = null;

        /// <summary>
        /// Represents the text filter.
        /// </summary>
        protected TextBox _filterTextBox;

        /// <summary>
        /// Represents the panel used for search.
        /// </summary>
        protected Panel _searchBackPanel;

        /// <summary>
        /// Sets the auto complete options.
        /// </summary>
        public List<string> ItsAutoCompleteOptions { set { this._autoCompleteOptions = value; } }

        /// <summary>
        /// Represents the event handler for filter requests.
        /// </summary>
        public readonly RegisteredEventHandler<FilterQueryEventArgs> FilterRequestEventHandler = new RegisteredEventHandler<FilterQueryEventArgs>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFilterControl"/> class.
        /// </summary>
        public TextFilterControl()
        {
            // InitializeComponent must run first because Initialize and the focus handlers use the
            // text box and panel it creates.
            InitializeComponent();
            Initialize();
            _filterTextBox.GotFocus += filterTextBox_GotFocus;
            _filterTextBox.LostFocus += filterTextBox_LostFocus;
        }

        /// <summary>
        /// Cleans up events which may be a source of memory leaks.
        /// </summary>
        public void Dispose()
        {
            // unregisters the event listener in order to prevent a memory leak.
            // http://msdn.microsoft.com/en-us/magazine/cc163703.aspx
            _filterTextBox.GotFocus -= filterTextBox_GotFocus;
            // This public Dispose hides the inherited parameterless Dispose and is called only
            // through a TextFilterControl reference; calls through Control or IDisposable go to
            // Dispose(bool) and skip this unhooking.
            _filterTextBox.LostFocus -= filterTextBox_LostFocus;
            base.Dispose();
        }

        /// <summary>
        /// Resolves the style provider and applies its colors.
        /// </summary>
        private void Initialize()
        {
            // The style provider comes from the shared Ninject kernel, so the kernel must be set
            // up before this control is constructed.
            _styleProvider = KernelContainer.Instance.Kernel.Get<StyleProvider>();
            _isPlaceholderCleared = false;
            ResetColorScheme();
        }

        /// <summary>
        /// Applies the current styleProvider theme to this.
        /// </summary>
        public virtual void ResetColorScheme()
        {
            ApplyColorScheme();
        }

        /// <summary>
        /// The panel and text box share one background colour so the borderless box blends into the
        /// panel.
        /// </summary>
        private void ApplyColorScheme()
        {
            var backColor = _styleProvider.ColorScheme.Background;
            _searchBackPanel.BackColor = backColor;
            _filterTextBox.BackColor = backColor;
            _filterTextBox.ForeColor = _styleProvider.ColorScheme.Foreground;
        }

        private void filterTextBox_LostFocus(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty, so leaving the box with just spaces brings
            // the placeholder back.
            if (string.IsNullOrEmpty(_filterTextBox.Text.Trim()))
                ShowPlaceholder();
        }

        private void filterTextBox_GotFocus(object sender, EventArgs e)
        {
            // Only the first focus after the placeholder is shown clears the box; later focus
            // changes keep whatever the user typed.
            if(!_isPlaceholderCleared)
                 ClearText();
        }

        /// <summary>
        /// Clears the filter textbox.
        /// </summary>
        public void ClearText()
        {
            _filterTextBox.Clear();
            _filterTextBox.ForeColor = _styleProvider.ColorScheme.Foreground;
            _isPlaceholderCleared = true;
        }

        /// <summary>
        /// Process the keyUp event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments of the keyUp event.</param>
        protected virtual void filterTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
                return;

            // The raw box text is sent, so if Enter is pressed while the placeholder is showing,
            // the placeholder wording itself becomes the query.
            FilterRequestEventHandler.Raise(this, new FilterQueryEventArgs(_filterTextBox.Text, isEnable: true));
        }

        private void ShowPlaceholder()
        {
            _filterTextBox.Text = _placeholderText;
            // Placeholder and typed text get the same Foreground colour, so only the placeholder
            // flag tells them apart.
            _filterTextBox.ForeColor = _styleProvider.ColorScheme.Foreground;
            // Resetting the flag makes the next focus clear the placeholder before typing starts.
            _isPlaceholderCleared = false;
        }

        private void TextFilterControl_Load(object sender, EventArgs e)
        {
            // Centres the box vertically; with the default height of 93 and a box height of 28,
            // Top is (93 - 28) / 2 = 32.
            _filterTextBox.Top = (Height - _filterTextBox.Height) / 2;
            _filterTextBox.Width = _searchBackPanel.Width;
        }

        private void AddAutoCompleteOptions(string[] newAutoCompleteOptions)
        {
            if(_filterTextBox.AutoCompleteCustomSource == null)
            {
                _filterTextBox.AutoCompleteCustomSource = new System.Windows.Forms.AutoCompleteStringCollection();
            }
            else
            {
                _filterTextBox.AutoCompleteCustomSource.Clear();
            }

            // The custom source must be filled before the mode and source are set, so the box
            // starts suggesting from the full list.
            _filterTextBox.AutoCompleteCustomSource.AddRange(newAutoCompleteOptions);
            _filterTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            _filterTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
        }

        /// <summary>
        /// Sets the option for this text filter.
        /// </summary>
        /// <param name="options">The filter options to set.</param>
        public virtual void SetOption(FilterOptions options)
        {
            string[] newAutoCompleteOptions = options.AutoCompleteOptions;
            // A null or empty option list keeps any suggestions already set on the box.
            if(newAutoCompleteOptions != null && newAutoCompleteOptions.Any())
            {
                // A fresh collection replaces the old one, so AddAutoCompleteOptions takes its
                // non-null branch and clears nothing.
                _filterTextBox.AutoCompleteCustomSource = new System.Windows.Forms.AutoCompleteStringCollection();
                AddAutoCompleteOptions(newAutoCompleteOptions);
            }

            // The placeholder is rebuilt from the options' description and shown at once, even if
            // the box has focus.
            _placeholderText = string.Format(Messages.TEXT_FILTER_CONTROLS_SEARCH_INPUT_FORMAT, options.GetDescription());
            ShowPlaceholder();
        }

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">A System.Windows.Forms.Message, passed by reference, that represents the window message to process. </param>
        /// <param name="keyData">One of the System.Windows.Forms.Keys values that represents the key to process.</param>
        /// <returns>True if the character was processed by the control; otherwise, false.</returns>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Swallowing Return here stops the form's default (accept) button from firing on
            // Enter; the KeyUp handler still sees the key and raises the filter request.
            if(keyData == Keys.Return) return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void filterTextBox_MouseClick(object sender, MouseEventArgs e)
        {
            // Until ItsAutoCompleteOptions is set, clicks leave the current suggestions alone.
            if (_autoCompleteOptions == null) return;
            // Suggestions are rebuilt from the stored list on every click, so changes made through
            // ItsAutoCompleteOptions appear on the next click.
            AddAutoCompleteOptions(_autoCompleteOptions.ToArray<string>());
        }

        /// <summary>
        /// Disposes of resources associated with this control.
        /// </summary>
        /// <param name="disposing">Indicates whether the method was called directly or by the runtime and should dispose managed and unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize components.
        /// </summary>
        private void InitializeComponent()
        {
            _filterTextBox = new TextBox();
            this._searchBackPanel = new Panel();
            this._searchBackPanel.SuspendLayout();
            this.SuspendLayout();
            this._filterTextBox.AcceptsReturn = true;
            this._filterTextBox.BorderStyle = BorderStyle.None;
            this._filterTextBox.Dock = DockStyle.Fill;
            this._filterTextBox.Anchor = AnchorStyles.None;
            this._filterTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._filterTextBox.Location = new System.Drawing.Point(5, 5);
            this._filterTextBox.Margin = new Padding(22, 10, 22, 22);
            this._filterTextBox.MinimumSize = new System.Drawing.Size(0, 28);
            this._filterTextBox.Name = "_filterTextBox";
            this._filterTextBox.Size = new System.Drawing.Size(120, 28);
            this._filterTextBox.TabIndex = 2;
            this._filterTextBox.Text = Messages.TEXT_FILTER_CONTROLS_GENERIC_SEARCH_DESCRIPTION;
            this._filterTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(filterTextBox_KeyUp);
            this._filterTextBox.MouseClick += filterTextBox_MouseClick;
            this._searchBackPanel.Controls.Add(this._filterTextBox);
            this._searchBackPanel.Dock = DockStyle.Fill;
            this._searchBackPanel.Location = new System.Drawing.Point(0, 0);
            this._searchBackPanel.Margin = new Padding(22, 22, 22, 22);
            this._searchBackPanel.Name = "_searchBackPanel";
            this._searchBackPanel.Padding = new Padding(5, 5, 5, 5);
            this._searchBackPanel.Size = new System.Drawing.Size(121, 93);
            this._searchBackPanel.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._searchBackPanel);
            this.DoubleBuffered = true;
            this.Margin = new Padding(22, 22, 22, 22);
            this.Name = "TextFilterControl";
            this.Size = new System.Drawing.Size(121, 93);
            this.Load += new System.EventHandler(TextFilterControl_Load);
            this._searchBackPanel.ResumeLayout(false);
            this._searchBackPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
