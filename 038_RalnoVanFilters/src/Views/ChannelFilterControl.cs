namespace RalnoVan.Filters.Views
{
    #region Using Directives

    #region

    using System.Windows.Forms;

    #endregion

    #region

    using PopupControl;

    #endregion

    #region

    using RalnoVan.Chrome;

    #endregion

    #region

    using RalnoVan.Diagnostics;

    #endregion

    #endregion

    /// <summary>
    ///     Control for filtering by channel
    /// </summary>
    public class ChannelFilterControl : UserControl
    {
        #region Fields

        /// <summary>
        ///     The channel filter request event handler
        /// </summary>
        public readonly RegisteredEventHandler<FilterQueryEventArgs> FilterRequestEventHandler;

        /// <summary>
        ///     The its style provider
        /// </summary>
        private StyleProvider styleProvider;

        /// <summary>
        /// This is Entered or Selected Channel Values
        /// </summary>
        private string channelValues;

        /// <summary>
        /// Whether the popup is displayed or not
        /// </summary>
        private bool isPopupDisplayed;

        /// <summary>
        ///     TheItsPopup
        /// </summary>
        private Popup popup;

        /// <summary>
        ///     TheItsFilterPopupContainer
        /// </summary>
        private RadioButtonListPopup filterPopupContainer;

        /// <summary>
        /// TheComponents
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        ///     TheChannelNumberFilterTextBox
        /// </summary>
        private TextBox channelNumberFilterTextBox;

        /// <summary>
        /// The Panel
        /// </summary>
        private Panel panel;

        /// <summary>
        ///     TheFilterIndicatorButton
        /// </summary>
        private Button filterIndicatorButton;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets theItsFilterPopupContainer
        /// </summary>
        public RadioButtonListPopup ItsFilterPopupContainer { get; private set; }

        #endregion
    }
}
