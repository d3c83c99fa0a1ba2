/*
 * Derives the plotting rectangle for density data by trimming margins from the drawing bounds, and
 * the margins used depend on where the Y axis sits.
 */
using System;

using CoreGraphics;

using RalnoVan.Inssider.Enums;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public static class DensityDataBoundsCalculator
    {
        public static CGRect GetBounds(DrawingSizeInitializer drawingSizeInitializer, NetworkGraphYAxisAlignmentEnum axisAlignment)
        {
            CGRect bounds = drawingSizeInitializer.ItsBounds;
            nfloat leftMargin = drawingSizeInitializer.ItsLeftMargin;
            nfloat rightMargin = drawingSizeInitializer.ItsRightMargin;
            nfloat bottomMargin = drawingSizeInitializer.ItsBottomMargin;
            CGRect rectangle = new CGRect();
            // Left axis example: bounds (0, 0, 800, 400) with left margin 50 and bottom margin 30
            // give (50, 30, 750, 370).
            if (axisAlignment == NetworkGraphYAxisAlignmentEnum.AxisLeft)
            {
                rectangle.X = bounds.X + leftMargin;
                rectangle.Y = bounds.Y + bottomMargin;
                rectangle.Width = bounds.Width - leftMargin;
                rectangle.Height = bounds.Height - bottomMargin;
            }
            else
            {
                // Any other alignment removes only the right margin from the width, and the bottom
                // margin as in the left case.
                rectangle.Y = bounds.Y + bottomMargin;
                rectangle.Width = bounds.Width - rightMargin;
                rectangle.Height = bounds.Height - bottomMargin;
            }
            return rectangle;
        }
    }
}
