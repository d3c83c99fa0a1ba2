using System;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.Infrastructure.Windows.UI {
    public class SelectedItemScroller : DependencyObject {
        public static readonly DependencyProperty
            SelectedItemScrollingProperty =
                DependencyProperty.RegisterAttached( "SelectedItemScrolling", typeof(bool), typeof(SelectedItemScroller), new PropertyMetadata( false, OnSelectedItemScrollingChanged ) );


        /// <summary>
        /// Gets the Selected item scrolling.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static bool GetSelectedItemScrolling(DependencyObject obj) {
            return (bool) obj.GetValue( SelectedItemScrollingProperty );
        }

        /// <summary>
        /// Sets the Selected item scrolling.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetSelectedItemScrolling(DependencyObject obj, bool value) {
            obj.SetValue( SelectedItemScrollingProperty, value );
        }

        /// <summary>
        /// Called when [Selected item scrolling changed].
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        public static void OnSelectedItemScrollingChanged(DependencyObject s, DependencyPropertyChangedEventArgs e) {
            if (s is not DataGrid listBox)
                return;

            var itemCollection = listBox.Items;
            if (itemCollection is null)
                return;

            // Turning the property off unsubscribes nothing; only the first scroll detaches the
            // handler.
            if ((bool)e.NewValue) {
                // A handler is created per attach for this grid and collection; it is stored in
                // d_autoScroll while it runs so that the scroll detaches this same delegate.
                EventHandler? handler = null;
                handler = ( ( sender, eventArgs ) => {
                    d_autoScroll = handler;
                    OnAutoScrollToCurrentItem( listBox, itemCollection.CurrentPosition );
                } );
                d_autoScroll = handler;

                itemCollection.CurrentChanged += handler;
            }
        }

        /// <summary>
        /// Called when [Auto scroll to current item].
        /// </summary>
        /// <param name="listBox">The list box.</param>
        /// <param name="index">The index.</param>
        public static void OnAutoScrollToCurrentItem(DataGrid listBox, int index) {
            if (listBox == null)
                return;

            var itemCollection = listBox.Items;
            if (itemCollection is null)
                return;

            // A negative position means no current item, so there is nothing to scroll to.
            if (index < 0) return;

            // Guards GetItemAt against a position past the end, e.g. index 5 with 5 items.
            if (itemCollection.Count <= index) return;

            listBox.ScrollIntoView( itemCollection.GetItemAt( index ) );
            // Scrolling happens once per attach: after the first successful scroll the handler is
            // removed from CurrentChanged.
            itemCollection.CurrentChanged -= d_autoScroll;
        }

        private static EventHandler? d_autoScroll;
    }
}
