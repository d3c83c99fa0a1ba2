/*
 * Code-behind for a navigation control whose view model arrives through MEF composition and whose
 * popup menu follows a toggle button. A click opens the popup when it leaves the button checked
 * and closes an open popup when it leaves the button unchecked. Losing focus unchecks the button
 * unless keyboard focus is on the button itself.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.NetworksPresenter.Windows.Views {
    [Export]
    public partial class NavigationView : UserControl, IPartImportsSatisfiedNotification {
        [Import]
        private NavigationViewModel _navigationViewModel;

        /// <summary>
        /// MEF calls this after the import is filled, so the DataContext is set only once the view
        /// model exists.
        /// </summary>
        public void OnImportsSatisfied() {
            DataContext = _navigationViewModel;
        }

        private void TSMenuToggleButtonClicked(object sender, RoutedEventArgs e) {
            // While the popup is open, a click can only close it, and only when the button ended
            // up unchecked.
            if (_popupMenu.IsOpen) {
                if (_toggleButton.IsChecked == false) {
                    _popupMenu.IsOpen = false;
                }
                return;
            }

            var isChecked = _toggleButton.IsChecked;
            if (isChecked == true) {
                _popupMenu.IsOpen = true;
            }
        }

        private void OnLostFocus(object sender, System.EventArgs e) {
            // Focus landing on the toggle button itself leaves it checked.
            if (_toggleButton != Keyboard.FocusedElement) {
                _toggleButton.IsChecked = false;
            }
        }

    }
}
