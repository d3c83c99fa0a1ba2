/*
 * Code-behind for a WPF packet-flow grid that opens row popups on click and closes them on scroll.
 * When a view model is attached, it hands that model a delegate that scrolls the grid to its first
 * item. A click in row details climbs the visual tree to the enclosing row, opens the first popup
 * found inside it and remembers that popup, so the next scroll of the table closes it.
 */
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for PacketsFlowView.xaml
    /// </summary>
    [Export]
    public partial class PacketsFlowView : UserControl
    {
        /// <summary>
        /// Popup opened by the latest row click; the scroll handler reads it to close it.
        /// </summary>
        private Popup _lastPopup;
        public PacketsFlowView()
        {
            InitializeComponent();

            // Runs on each data context change, so every newly assigned view model receives the
            // scroll delegate.
            this.DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.ViewLoaded);
        }

        private void ViewLoaded(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Other data context types are ignored; the bool passed to the delegate is not used by
            // TscrolToTop.
            if (e.NewValue is PacketsFlowViewModel viewModel)
                viewModel.PacketFlowTableScrollToTopCommand = new System.Action<bool>(TscrolToTop);
        }

        private void PacketFlowTable_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            if (_lastPopup != null && _lastPopup.IsOpen)
                _lastPopup.IsOpen = false;
        }

       
        private void RowDetails_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var item = e.OriginalSource as DependencyObject;
            // Stops at the first DataGridRow ancestor; a click outside any row ends with null and
            // returns.
            while (item != null)
            {
                if (item is DataGridRow)
                {
                    break;
                }
                item = VisualTreeHelper.GetParent(item);
            }
            if (item == null)
                return;
            var popup = GetVisualDescendent<Popup>(item);
            if (popup != null)
            {
                popup.IsOpen = true;
            }
            // Stored even when null, so clicking a row without a popup forgets the previous one.
            _lastPopup = popup;
        }

        /// <summary>
        /// Depth-first: each child's subtree is fully searched before its next sibling, so the
        /// match is first in that order, not necessarily the shallowest.
        /// </summary>
        private T GetVisualDescendent<T>(DependencyObject item) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(item); i++)
            {
                var child = VisualTreeHelper.GetChild(item, i);
                if (child is T tChild)
                {
                    return tChild;
                }
                else
                {
                    var visualDescendent = GetVisualDescendent<T>(child);
                    if (visualDescendent != null) return visualDescendent;
                }
            }
            return null;
        }

        private void TscrolToTop(bool value)
        {
            // An empty grid has no first item to scroll to, so nothing happens.
            if (_packetFlowTable.Items.Count > 0)
                _packetFlowTable.ScrollIntoView(_packetFlowTable.Items.GetItemAt(0));
        }
    }
}
