/*
 * Converts data pairs into pixel coordinates using a DrawingSizeInitializer's scales and margins.
 * It can also add two baseline points so the line can be filled as a closed shape.
 */
using System;
using System.Collections.Generic;

using CoreGraphics;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public class PointsOverTimeCreator
    {
        private readonly DrawingSizeInitializer drawingSizeInitializer;
        public PointsOverTimeCreator(DrawingSizeInitializer drawingSizeInitializer)
        {
            this.drawingSizeInitializer = drawingSizeInitializer;
        }

        public CGPoint[] CreateLinePointsOverTime(IList<KeyValuePair<float, int>> linePoints, bool fillFlag)
        {
            int count = linePoints.Count;
            CGPoint[] drawingPoints = fillFlag ? new CGPoint[count + 2] : new CGPoint[count];
            PopulatePointValues(linePoints, drawingPoints);
            if (fillFlag)
            {
                AddClosingPoints(drawingPoints, count);
            }
            return drawingPoints;
        }

        private void PopulatePointValues(IList<KeyValuePair<float, int>> linePoints, CGPoint[] drawingPoints)
        {
            for (int i = 0; i < linePoints.Count; i++)
            {
                // x is not offset by the minimum horizontal value, so a key of 0 lands on the left
                // margin. For example, key 30 at 10 pixels per unit with a margin of 40 gives 340.
                nfloat xVal = (nfloat) linePoints[i].Key*drawingSizeInitializer.ItsPixelsPerPointHorizontal + drawingSizeInitializer.ItsLeftMargin;
                // For example, value -70 with a minimum of -100, 3 pixels per unit and a bottom
                // margin of 20 gives 3 * 30 + 20 = 110.
                nfloat yVal = (drawingSizeInitializer.ItsPixelsPerPointVertical)*(linePoints[i].Value - drawingSizeInitializer.ItsMinVerticalValue) + drawingSizeInitializer.ItsBottomMargin;
                var point = new CGPoint(xVal, yVal);
                drawingPoints[i] = point;
            }
        }

        /// <summary>
        /// Expects at least one data point, since it reads the first and the last. It adds one
        /// point under the last point and one under the first, which closes the shape along the
        /// baseline.
        /// </summary>
        private void AddClosingPoints(CGPoint[] points, int count)
        {
            // As with data points, the minimum value maps to the bottom margin, so the baseline
            // is the bottom margin.
            nfloat yVal = drawingSizeInitializer.ItsBottomMargin;
            points[count] = new CGPoint(points[count - 1].X, yVal);
            points[count + 1] = new CGPoint(points[0].X, yVal);
        }
    }
}
