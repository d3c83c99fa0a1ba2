/*
 * A user control that shows a title and a description in a popup, which an info button opens and
 * closes. Both text dependency properties share one change callback that copies both current
 * values into the named text blocks, so changing either one refreshes both. The click handler
 * toggles the popup and copies its new state into IsPopupOpen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RalnoVan.Infrastructure.Windows.UI {
    /// <summary>
    /// Interaction logic for InfoPopupView.xaml
    /// </summary>
    public partial class InfoPopupView : UserControl {
        /// <summary>
        /// Defaults to an empty string, and its change callback also rewrites the title block.
        /// </summary>
        public static readonly DependencyProperty PopupDescTextProperty =
            DependencyProperty.Register( "PopupDescText", typeof(string), typeof(InfoPopupView), new PropertyMetadata( string.Empty, PopupDescText_PropertyChanged ) );
        
        /// <summary>
        /// Reuses the description callback, which sets both text blocks, so title changes are shown
        /// too.
        /// </summary>
        public static readonly DependencyProperty PopupTitleTextProperty =
            DependencyProperty.Register( "PopupTitleText", typeof( string ), typeof( InfoPopupView ), new PropertyMetadata( string.Empty, PopupDescText_PropertyChanged ) );
        
        /// <summary>
        /// No change callback is registered; the click handler writes this value after reading the
        /// popup's state.
        /// </summary>
        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register( "IsPopupOpen", typeof( bool ), typeof( InfoPopupView ), new PropertyMetadata( ( false ) ) );


        public InfoPopupView() {
            InitializeComponent();
        }

        public bool IsPopupOpen {
            get => (bool) GetValue( IsPopupOpenProperty );
            set => SetValue( IsPopupOpenProperty, value );
        }

        public string PopupTitleText {
            get => (string) GetValue( PopupTitleTextProperty );
            set => SetValue( PopupTitleTextProperty, value );
        }

        public string PopupDescText {
            get => (string) GetValue( PopupDescTextProperty );
            set => SetValue( PopupDescTextProperty, value );
        }

        /// <summary>
        /// Reads both properties afresh instead of using e.NewValue, which lets one callback serve
        /// both registrations.
        /// </summary>
        private static void PopupDescText_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (!( d is InfoPopupView infoView ))
                return;

            infoView.PopupDescTextBlock.Text  = infoView.PopupDescText;
            infoView.PopupTitleTextBlock.Text = infoView.PopupTitleText;
        }

        private void InfoButton_OnClick(object sender, RoutedEventArgs e) {
            // Toggle popup status
            IsPopupOpen      = InfoPopup.IsOpen == false;
            // IsPopupOpen is first derived from the popup's old state and then pushed to the
            // popup. For example, if the popup is closed, one click sets both to true and a second
            // click sets both back to false.
            InfoPopup.IsOpen = IsPopupOpen;
        }
    }
}
