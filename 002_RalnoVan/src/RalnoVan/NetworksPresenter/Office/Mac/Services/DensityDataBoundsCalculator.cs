/*
 * Computes the rectangle the density image is drawn into by trimming the drawing bounds by the
 * bottom margin and by the margin on the side where the Y axis sits.
 */
using System;
using CoreGraphics;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Mac.Services;

namespace RalnoVan.NetworksPresenter.Office.Mac.Services
{
	public static class DensityDataBoundsCalculator
	{
		#region Public Behaviors		

		public static CGRect GetBounds(DrawingSizeInitializer drawingSizeInitializer ,NetworkGraphYAxisAlignmentEnum axisAlignment)
		{
            CGRect unmoditiedDrawingBounds =  drawingSizeInitializer.ItsBounds;
            nfloat leftMargin = drawingSizeInitializer.ItsLeftMargin;
            nfloat rightMargin = drawingSizeInitializer.ItsRightMargin;
            nfloat bottomMargin = drawingSizeInitializer.ItsBottomMargin;

            CGRect tempBounds = new CGRect();

            // Example: bounds (0, 0, 400, 300) with left margin 40 and bottom margin 20 give (40,
            // 20, 360, 280).
            if (axisAlignment == NetworkGraphYAxisAlignmentEnum.Left) {
                tempBounds.X = unmoditiedDrawingBounds.X + leftMargin;
    			tempBounds.Y = unmoditiedDrawingBounds.Y + bottomMargin;
                tempBounds.Width = unmoditiedDrawingBounds.Width - leftMargin;
                tempBounds.Height = unmoditiedDrawingBounds.Height - bottomMargin;

            }else {
    			// X is not set in this branch and keeps the zero of a new CGRect; only the width
    			// shrinks, by the right margin.
    			tempBounds.Y = unmoditiedDrawingBounds.Y + bottomMargin;
                tempBounds.Width = unmoditiedDrawingBounds.Width - rightMargin;
                tempBounds.Height = unmoditiedDrawingBounds.Height - bottomMargin;
            }

            return tempBounds;
        }
	    #endregion
	}
}
