/*
 * Holds a drawing area, its four margins and the data range of each axis, and derives from them
 * how many pixels one data unit takes on each axis. Nothing changes it after construction. The
 * builders in this namespace create it, and PointsOverTimeCreator uses its scales to turn data
 * values into coordinates.
 */
using System;

using CoreGraphics;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public class DrawingSizeInitializer
    {
        private CGRect bounds;

        private readonly nfloat leftMargin;
        private readonly nfloat topMargin;
        private readonly nfloat rightMargin;
        private readonly nfloat bottomMargin;

        private readonly nfloat maxVerticalValue;
        private readonly nfloat minVerticalValue;

        private readonly nfloat maxHorizontalValue;
        private readonly nfloat minHorizontalValue;

        public CGRect ItsBounds
        {
            get { return bounds; }
        }

        public nfloat ItsLeftMargin
        {
            get { return leftMargin; }
        }

        public nfloat ItsTopMargin
        {
            get { return topMargin; }
        }

        public nfloat ItsRightMargin
        {
            get { return rightMargin; }
        }

        public nfloat ItsBottomMargin
        {
            get { return bottomMargin; }
        }

        public nfloat ItsMinVerticalValue
        {
            get { return minVerticalValue; }
        }

        public nfloat ItsMaxVerticalValue
        {
            get { return maxVerticalValue; }
        }

        public nfloat ItsMinHorizontalValue
        {
            get { return minHorizontalValue; }
        }

        public nfloat ItsMaxHorizontalValue
        {
            get { return maxHorizontalValue; }
        }

        /// <summary>
        /// Usable width divided by the horizontal range. For example, width 700 with margins 40 and
        /// 60 over a range of 0 to 60 gives 600 / 60 = 10 pixels per unit. If min equals max this
        /// divides by zero and gives infinity or NaN rather than an exception.
        /// </summary>
        public nfloat ItsPixelsPerPointHorizontal
        {
            get
            {
                return (ItsBounds.Width - (ItsLeftMargin + ItsRightMargin))/(ItsMaxHorizontalValue - ItsMinHorizontalValue);
            }
        }

        /// <summary>
        /// Works like the horizontal scale, using the height less the top and bottom margins over
        /// the vertical range.
        /// </summary>
        public nfloat ItsPixelsPerPointVertical
        {
            get
            {
                return (ItsBounds.Height - (ItsTopMargin + ItsBottomMargin))/(ItsMaxVerticalValue - ItsMinVerticalValue);
            }
        }

        public DrawingSizeInitializer(CGRect bounds, float[] margins, float minVerticalValue, float maxVerticalValue, float minHorizontalValue, float maxHorizontalValue)
        {
            this.bounds = bounds;
            // Margins are read in the order left, top, right, bottom. A null array fails here on
            // Length.
            if (margins.Length != 4)
            {
                throw new ArgumentException("Margin must be made of 4 floats");
            }
            leftMargin = margins[0];
            topMargin = margins[1];
            rightMargin = margins[2];
            bottomMargin = margins[3];
            this.minVerticalValue = minVerticalValue;
            this.maxVerticalValue = maxVerticalValue;
            this.minHorizontalValue = minHorizontalValue;
            this.maxHorizontalValue = maxHorizontalValue;
        }
    }
}
