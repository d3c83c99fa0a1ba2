using System;
using System.Windows.Forms;
using System.Drawing;
using PopupControl;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Chrome;
using RalnoVan.Infrastructure;
using Ninject;

namespace RalnoVan.Filters.Views
{
    /// <summary>
    /// Filter control for filtering ChannelAndBand data.
    /// </summary>
    public partial class ChannelBandFilterControl : UserControl, IDisposable
    {
        #region Private Members

        private StyleProvider _styleProvider;
        private string _currentOptions;
        private bool _isFilterSelected;

        #endregion

        #region Constructor

        /// <summary>
        /// Construct a new ChannelBandFilterControl
        /// </summary>
        public ChannelBandFilterControl()
        {
            InitializeComponent();
            this.InitializeControl();
        }

        #endregion

        public readonly RegisteredEventHandler<FilterQueryEventArgs> FilterRequestEventHandler = new RegisteredEventHandler<FilterQueryEventArgs>();

        #region Public Properties

        /// <summary>
        /// The popup content listing the filter options.
        /// </summary>
        public RadioButtonListPopup ItsFilterPopupContainer { get; private set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// The popup that hosts the filter options.
        /// </summary>
        private Popup ItsFilterPopup { get; set; }

        #endregion

        #region Public Functions

        /// <summary>
        /// Detaches the popup event handler and releases the popup.
        /// </summary>
        public new void Dispose()
        {
            // Detach before disposing the container so the disposed list keeps no reference back
            // to this control. Because this method hides rather than overrides Dispose, it runs
            // only when called through a ChannelBandFilterControl reference.
            this.ItsFilterPopupContainer.RadioButtonCheckedChangedEventHandler.ItsEvent -=
                this.ItsPopupContainer_ItsRadioButtonCheckedChangedEventHandler;
            this.ItsFilterPopupContainer.Dispose();
            this.ItsFilterPopup.Dispose();
            // The base call ends in Dispose(true), which also disposes the designer components.
            base.Dispose();
        }

        /// <summary>
        /// Resets the colors of the filter control and its popup list.
        /// </summary>
        public void ResetColorScheme()
        {
            // The guard allows this to run even if the popup was never created.
            if (this.ItsFilterPopupContainer != null)
            {
                this.ItsFilterPopupContainer.SetSelectedRadioButtonItem();
            }

            this.InitializeColors();
        }

        /// <summary>
        /// Sets the filter options displayed in the filter control popup.
        /// </summary>
        /// <param name="options">FilterOptions to display in the filter control popup.</param>
        public void SetOptions(FilterOptions options)
        {
            // The options text is stored first so SelectFilterFromText can show it. The radio
            // buttons are then rebuilt from the same options.
            this._currentOptions = options.PopupRadioButtonList;
            this.SelectFilterFromText();
            this.ItsFilterPopupContainer.SetPopupRadioButtons(options);
        }

        /// <summary>
        /// Sets the text displayed in the filter control text box.
        /// </summary>
        /// <param name="text">Text to display in the filter control text box.</param>
        public void SetText(string text)
        {
            this.ItsTextBox.Text = text;
        }

        /// <summary>
        /// Clears the filter control text box.
        /// </summary>
        public void ClearText()
        {
            this.ClearFilterText();
        }

        /// <summary>
        /// Clears the text box and the checked radio button of the filter control.
        /// </summary>
        public void ClearAll()
        {
            this.ItsTextBox.Clear();
            // The += and -= are paired, so the handler's subscription count after this method is
            // the same as before. The handler was already attached once in InitializePopup.
            this.ItsFilterPopupContainer.RadioButtonCheckedChangedEventHandler.ItsEvent += 
		this.ItsPopupContainer_ItsRadioButtonCheckedChangedEventHandler;
            this.SelectFilterFromText();
            this.ItsFilterPopupContainer.RadioButtonCheckedChangedEventHandler.ItsEvent -= 
		this.ItsPopupContainer_ItsRadioButtonCheckedChangedEventHandler;
            // Runs after the extra subscription is removed. Any checked-changed event it raises
            // reaches the handler only through the original InitializePopup subscription.
            this.ItsFilterPopupContainer.ClearAll();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Initialize the filter control.
        /// </summary>
        private void InitializeControl()
        {
            this.ItsTextBox.ReadOnly = true;
            // The popup must exist before anything touches ItsFilterPopupContainer, since
            // SetOptions, ClearAll and Dispose use it without a null check.
            this.InitializePopup();
            // The style provider must be resolved before InitializeColors, which reads its
            // PanelScheme.
            this._styleProvider = KernelContainer.Instance.Kernel.Get<StyleProvider>();
            this._isFilterSelected = false;
            this.InitializeColors();
        }

        /// <summary>
        /// Clears the filter control text box and marks the filter as selected.
        /// </summary>
        private void ClearFilterText()
        {
            this.ItsTextBox.Clear();
            this._isFilterSelected = true;
        }

        /// <summary>
        /// Initializes the colors.
        /// </summary>
        private void InitializeColors()
        {
            Color foregroundColor = this._styleProvider.PanelScheme.ForegroundColor;
            Color backgroundColor = this._styleProvider.PanelScheme.BackgroundColor;
            this.panel1.BackColor = backgroundColor;
            this.ItsTextBox.ForeColor = foregroundColor;
            this.ItsTextBox.BackColor = backgroundColor;
            this.ItsFilterArrowButton.FlatAppearance.MouseOverBackColor = backgroundColor;
            this.ItsFilterArrowButton.BackColor = backgroundColor;
        }

        /// <summary>
        /// Shows the current options text in the text box.
        /// </summary>
        private void SelectFilterFromText()
        {
            // The text box is read-only, so text changes only through this class's methods.
            this.ItsTextBox.Text = this._currentOptions;
            this._isFilterSelected = false;
        }

        /// <summary>
        /// Handles the ItsPopupContainer ItsRadioButtonCheckedChangedEventHandler event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Arguments.</param>
        private void ItsPopupContainer_ItsRadioButtonCheckedChangedEventHandler(object sender, SingleEventArgs<RadioButton> e)
        {
            RadioButton radioButton = e.ItsValue;

            // A null radio button means no option is checked. In that case no filter request is
            // raised and the popup stays open.
            if (radioButton == null)
            {
                return;
            }

            // The enable flag is always true here. The chosen option's text is the query.
            FilterQueryEventArgs args = new FilterQueryEventArgs(radioButton.Text, true);
            this.FilterRequestEventHandler.RaiseEvent(this, args);
            // Listeners are notified before the popup closes.
            this.ItsFilterPopup.Close();
        }

        /// <summary>
        /// Creates the filter popup and its option list.
        /// </summary>
        private void InitializePopup()
        {
            this.ItsFilterPopupContainer = new RadioButtonListPopup();
            this.ItsFilterPopup = new Popup(this.ItsFilterPopupContainer);
            // Follows the Windows menu-animation setting, so the popup animates only when the user
            // has menu animations enabled.
            if (SystemInformation.IsMenuAnimationEnabled)
            {
                this.ItsFilterPopup.AnimationForShowing = PopupAnimations.Center;
                this.ItsFilterPopup.AnimationForClosing = PopupAnimations.Center;
            }
            else
            {
                this.ItsFilterPopup.AnimationForShowing = PopupAnimations.None;
                this.ItsFilterPopup.AnimationForClosing = PopupAnimations.None;
            }
            this.ItsFilterPopupContainer.RadioButtonCheckedChangedEventHandler.ItsEvent +=
		this.ItsPopupContainer_ItsRadioButtonCheckedChangedEventHandler;
        }

        /// <summary>
        /// Shows the filter popup below the filter control.
        /// </summary>
        private void ShowPopup()
        {
            this.ItsFilterPopup.Show(this.panel1);
            // The size is applied after Show, taking the container's current size, which can
            // change whenever SetPopupRadioButtons rebuilds the list.
            this.ItsFilterPopup.Size = this.ItsFilterPopupContainer.Size;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the arrow button click event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Arguments.</param>
        private void ItsFilterArrowButton_Click(object sender, EventArgs e)
        {
            this.ShowPopup();
        }

        /// <summary>
        /// Processes the cmd key for the filter control. Will not allow the ESC key to clear the Filter control.
        /// </summary>
        /// <returns><c>true</c>, if cmd key is the ESC key, <c>false</c> otherwise.</returns>
        /// <param name="msg">Message.</param>
        /// <param name="keyData">Key data.</param>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // Returning true marks Escape as handled. The key then never reaches the base
                // handling or the form, so it cannot clear or cancel the filter.
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Positions the text box when the control is loaded.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event args</param>
        private void ChannelBandFilterControl_Load(object sender, EventArgs e)
        {
            // Integer division places the text box about a third of the way down. With the
            // designer sizes, a 27-pixel panel and an 18-pixel box give 27/3 - 18/3 = 9 - 6 = 3.
            this.ItsTextBox.Top = (this.panel1.Height / 3) - (this.ItsTextBox.Height / 3);
            // Fills the space left of the arrow button. For example, 26 - 2 - 4 = 20 pixels with
            // the designer sizes.
            this.ItsTextBox.Width = this.panel1.Width - this.ItsFilterArrowButton.Width - this.ItsTextBox.Location.X;
        }

        #endregion
    }

    #region FilterQueryEventArgs

    /// <summary>
    /// Event arguments for the filter query event.
    /// </summary>
    public partial class FilterQueryEventArgs : EventArgs
    {
        public bool ItsFilterEnableFlag { get; private set; }
        public string ItsQueryString { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterQueryEventArgs"/> class.
        /// </summary>
        /// <param name="query">Query.</param>
        /// <param name="isEnable">If set to <c>true</c> is enable.</param>
        public FilterQueryEventArgs(string query, bool isEnable)
        {
            this.ItsQueryString = query;
            this.ItsFilterEnableFlag = isEnable;
        }
    }

    #endregion
}
