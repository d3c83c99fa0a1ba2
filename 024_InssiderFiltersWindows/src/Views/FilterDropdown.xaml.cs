/*
 * Code-behind for a UserControl that registers Title and PopupContent as dependency properties for
 * XAML use, and keeps a private flag named for whether its popup may close.
 */
using System.Windows;
using System.Windows.Controls;

namespace Inssider.Filters.Windows.Views
{
    /// <summary>
    /// Interaction logic for FilterDropdown.xaml
    /// </summary>
    public partial class FilterDropdown : UserControl
    {
        #region Dependency Properties

        public UIElement PopupContent { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Both registrations pass an empty PropertyMetadata, so each default value is null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string),
                typeof(FilterDropdown), new PropertyMetadata());
        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register("PopupContent", typeof(UIElement),
                typeof(FilterDropdown), new PropertyMetadata());

        #endregion

        #region Private Variables

        private bool _canClosePopup;

        #endregion
    }
}
