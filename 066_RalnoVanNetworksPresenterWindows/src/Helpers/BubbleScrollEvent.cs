using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    /// <summary>
    /// Helper class so that the scrolling done over the rssi heatmap activates the parent control of the Heatmap
    /// </summary>
    public sealed class BubbleScrollEvent : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += OnPreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseWheel -= OnPreviewMouseWheel;
            base.OnDetaching();
        }

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the preview as handled stops the element itself from handling the original
            // wheel input.
            e.Handled = true;
            // A copy is raised as a bubbling MouseWheel from this element's parent, so ancestors receive it
            // instead of the element's own scrolling.
            var mouseWheelEvent = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) //Create mouse event
            {
                RoutedEvent = UIElement.MouseWheelEvent
            };
            //Raise mouse event so parent fires mouse scroll
            (VisualTreeHelper.GetParent(AssociatedObject) as UIElement)?.RaiseEvent(mouseWheelEvent);
        }
    }
}
