/*
 * A dropdown selector for over-time graphs, built from a toggle button and a popup whose open
 * state follows the toggle. MEF sets the view model through a property that writes straight into
 * DataContext. Clicking an item flips its selection flag and then reports it to the view model.
 */
namespace RalnoVan.NetworksPresenter.Windows.Views
{
    using RalnoVan.NetworksPresenter.Windows.Models;
    using RalnoVan.NetworksPresenter.Windows.ViewModels;
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    [Export]
    public partial class OverTimeViewSelectorView : UserControl
    {
        /// <summary>
        /// Because the setter writes DataContext, MEF's import is what binds this view to the view
        /// model.
        /// </summary>
        [Import]
        private AllTimeGraphsViewModel ItsViewModel { get { return DataContext as AllTimeGraphsViewModel; } set { DataContext = value; } }

        /// <summary>
        /// Keeps the popup in step with the toggle: it closes only when open and unchecked, and
        /// opens only when closed and checked.
        /// </summary>
        private void ShowPopup(object sender, RoutedEventArgs e)
        {
            if (_popupMenu.IsOpen == true)
            {
                if (_toggleButton.IsChecked == false)
                {
                    _popupMenu.IsOpen = false;
                }
                return;
            }

            if (_toggleButton.IsChecked == true)
            {
                _popupMenu.IsOpen = true;
            }
        }

        private void InputOutsideObject(object sender, EventArgs e)
        {
            // The toggle itself is skipped so a click on it is not undone here before its own
            // handler runs.
            if (_toggleButton != Mouse.DirectlyOver)
            {
                _toggleButton.IsChecked = false;
            }
        }

        private void Clicked(object sender, MouseButtonEventArgs e)
        {
            TimeGraphDropdownItem clickedItem = (e.Source as TextBlock).DataContext as TimeGraphDropdownItem;

            // The flag is flipped first so the view model sees the new selection state.
            clickedItem.ItsIsSelected = !clickedItem.ItsIsSelected;
            ItsViewModel.ItsDropdownItemClicked(clickedItem);
        }
    }
}
