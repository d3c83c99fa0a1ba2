/*
 * An attached behaviour that lets a plain click on the already selected DataGrid row deselect it.
 * Setting the property subscribes two static handlers to the grid. The preview mouse handler walks
 * up from the clicked element to its row, and if that row's item is the current selection it
 * clears SelectedItem and marks the click handled. The selection-changed handler reduces a plain
 * selection change to its first added item. Both handlers do nothing while Ctrl or Shift is held.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace RalnoVan.Infrastructure.Windows.UI {
    public class SelectionToggler : DependencyObject {
        public static readonly DependencyProperty
            SelectionTogglerProperty =
                DependencyProperty.RegisterAttached( "SelectionToggler", typeof(bool), typeof(SelectionToggler), new PropertyMetadata( false,
                    SelectionTogglerChanged ) );


        /// <summary>
        /// Only DataGrid targets are wired, and any other element is ignored.
        /// </summary>
        private static void SelectionTogglerChanged(DependencyObject s, DependencyPropertyChangedEventArgs e) {
            var listBox = s as DataGrid;
            if (listBox == null)
                return;

            // Removing before adding keeps a single subscription per handler even when the
            // property is set to true repeatedly; setting it to false leaves both handlers
            // removed.
            listBox.SelectionChanged -= DataGrid_OnSelectionChanged;
            listBox.PreviewMouseLeftButtonDown -= DataGrid_OnPreviewMouseLeftButtonDown;
            if (!(bool) e.NewValue)
                return;
            listBox.SelectionChanged += DataGrid_OnSelectionChanged;
            listBox.PreviewMouseLeftButtonDown += DataGrid_OnPreviewMouseLeftButtonDown;
        }

        public static bool GetSelectionToggler(DependencyObject obj) {
            return (bool) obj.GetValue( SelectionTogglerProperty );
        }

        public static void SetSelectionToggler(DependencyObject obj, bool value) {
            obj.SetValue( SelectionTogglerProperty, value );
        }

        private static void DataGrid_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            DependencyObject result = e.OriginalSource as DependencyObject;

            // Iteratively traverse the visual tree
            while (result is not (null or DataGridRow or ButtonBase)) {
                // Stops at null (the top of the tree), a row, or a button, so clicks on buttons
                // inside a row never count as row clicks.
                result = VisualTreeHelper.GetParent( result );
            }

            // Check if we've selected anything other than a DataGridRow here
            if (result is not DataGridRow dataRow)
                return;

            // Ctrl and Shift clicks extend or reduce a multi-row selection as the grid does.
            if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                return;

            // Get the DataGrid parent and check selection ability
            var   dataGrid          = (DataGrid) sender;
            // Example: if row A is selected and A is clicked, SelectedItem becomes null and the
            // event is handled; if row B is clicked instead, nothing happens here and the grid
            // selects B as usual.
            var currentSelectedItem = dataGrid.SelectedItem;
            if (currentSelectedItem is not null && currentSelectedItem.Equals( dataRow.Item )) {
                dataGrid.IsSynchronizedWithCurrentItem = true;
                e.Handled = true;
                dataGrid.SelectedItem = null;
            }
        }

        private static void DataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            var grid = (DataGrid) sender;
            if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                return;

            // With no added items, as on a deselection, item is null and the selection is cleared;
            // with several added items only the first one is kept.
            object? item = e.AddedItems.Count > 0 ? e.AddedItems[0] : null;

            grid.SelectedItem = item;
        }
    }
}
