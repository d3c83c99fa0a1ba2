/*
 * Moves the caret to the end of a TextBox's text each time it gets focus. Other element types are
 * ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public class PutCursorAtEndOfTextBoxBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// Cached on attach so the same instance can be unsubscribed on detach.
        /// </summary>
        TextBox textBox;

        protected override void OnAttached()
        {
            base.OnAttached();

            textBox = AssociatedObject as TextBox;
            if (textBox == null)
                return;

            textBox.GotFocus += OnGotFocus;
        }

        protected override void OnDetaching()
        {
            if (textBox == null)
                return;

            textBox.GotFocus -= OnGotFocus;
            base.OnDetaching();
        }

        void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // The caret index equals the text length, so "abc" puts the caret at 3, after the last
            // character.
            textBox.CaretIndex = textBox.Text.Length;
        }
    }
}
