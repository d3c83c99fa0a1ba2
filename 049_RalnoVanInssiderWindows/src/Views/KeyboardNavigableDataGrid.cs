/*
 * Extends DataGrid so that Up and Down arrows move the selected row, with keys arriving through
 * the shell-wide ShellPreviewKeyDownEvent. Bind must be called first: it takes an owner token,
 * subscribes the handler and hooks GotFocus. Gaining focus records that token as the event's
 * owner. The handler acts only when the owner is this grid or none is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Events;

namespace RalnoVan.Inssider.Windows.Views
{
    public class KeyboardNavigableDataGrid : DataGrid
    {
        #region Data Members
        IEventAggregator _eventAggregator;
        int subscriptionToken;
        #endregion

        #region Methods
        public void Bind(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // The token is read before subscribing and later compared with ItsOwner.
            subscriptionToken = _eventAggregator.GetEvent<ShellPreviewKeyDownEvent>().ItsNextOwnerId;
            _eventAggregator.GetEvent<ShellPreviewKeyDownEvent>().Subscribe(ShellPreviewKeyDownEventHandler);
            GotFocus += OnGotFocus;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Without a prior Bind the aggregator is null, and focus changes nothing.
            if (_eventAggregator != null)
                _eventAggregator.GetEvent<ShellPreviewKeyDownEvent>().ItsOwner = subscriptionToken;
        }

        protected void ShellPreviewKeyDownEventHandler(KeyEventArgs e)
        {
            // We only want to respond to this event if we're defined as the 
            // presenter of another, foreign, view.
            int token = _eventAggregator.GetEvent<ShellPreviewKeyDownEvent>().ItsOwner;
            bool isOwner = token == subscriptionToken || token == ShellPreviewKeyDownEvent.NoOwner;

            // Focus must also be inside the grid, so a grid that has lost focus ignores keys.
            if (!IsKeyboardFocusWithin) return;

            if (e.Handled || !isOwner) return;

            // Has the selected item in the view been retrieved?
            if (SelectedItem == null) return;

            int itemCount = Items.Count;
            int rowIndex = SelectedIndex;

            switch (e.Key)
            {
                case Key.Up:
                    e.Handled = true;
                    // The index is clamped at the top: from row 0, Up stays on 0, and from row 3
                    // it moves to 2. Setting Handled stops later subscribers from acting on the
                    // key.
                    SelectedIndex = rowIndex > 0 ? rowIndex - 1 : 0;
                    ScrollIntoView(SelectedItem);
                    break;
                case Key.Down:
                    e.Handled = true;
                    // The index is clamped at the bottom: with 5 items, row 4 stays on 4, and row
                    // 2 moves to 3.
                    SelectedIndex = rowIndex < itemCount - 1 ? rowIndex + 1 : rowIndex;
                    ScrollIntoView(SelectedItem);
                    break;
            }
        }

        #endregion
    }
}
