/*
 * Adorner that draws a watermark object over a control through a single ContentPresenter child. It
 * ignores hit testing and sizes itself to the adorned control's rendered size. For ItemsControls
 * other than ComboBox it centres the content. Its Visibility is bound to the control's IsVisible,
 * so it disappears together with the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace RalnoVan.Infrastructure.Windows.UI
{
    internal sealed class WatermarkAdorner : Adorner
    {
        private readonly ContentPresenter mContentPresenter;

        public WatermarkAdorner(UIElement element, object watermark)
            : base(element)
        {
            // Clicks and focus pass through to the control underneath.
            IsHitTestVisible = false;

            var contentPresenter = new ContentPresenter();
            contentPresenter.Content = watermark;
            
            this.mContentPresenter = contentPresenter;

            // ComboBox derives from ItemsControl, so it is excluded explicitly and keeps the
            // presenter's default alignment.
            if (Owner as ItemsControl != null
                    && !(Owner is ComboBox))
            {
                mContentPresenter.VerticalAlignment = VerticalAlignment.Center;
                mContentPresenter.HorizontalAlignment = HorizontalAlignment.Center;
            }

            // Binds to the adorned element's visibility through a boolean-to-visibility converter,
            // so the adorner's visibility follows the control's.
            var binding = new Binding(IsVisibleProperty.Name) { Source = element };
            binding.Converter = new BooleanToVisibilityConverter();
            SetBinding(VisibilityProperty, binding);
        }

        private Control Owner
        {
            get
            {
                // The adorned element must be a Control; any other element makes this cast throw,
                // which already happens in the constructor's alignment check.
                return (Control)AdornedElement;
            }
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            // Returns the presenter for any index, which matches the child count of one.
            return mContentPresenter;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The presenter is measured with the control's size rather than the constraint, so the
            // adorner always claims exactly the control's rendered area.
            mContentPresenter.Measure(Owner.RenderSize);
            return Owner.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            mContentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
