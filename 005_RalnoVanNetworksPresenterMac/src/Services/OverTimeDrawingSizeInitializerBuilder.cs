/*
 * Builds a DrawingSizeInitializer for a graph over time. The vertical range is the signal range
 * from NetworkDrawingSizeInitializer, and the horizontal range runs in seconds from 0 to the
 * configured time span.
 */
using System;

using CoreGraphics;

using RalnoVan.Inssider.Drawing;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public class OverTimeDrawingSizeInitializerBuilder : IDrawingSizeInitializerBuilder
    {
        private float[] margins;
        private CGRect bounds;
        private readonly NetworkDrawingSizeInitializer networkDrawingSizeInitializer;
        private TimeSpan timeSpan;

        public OverTimeDrawingSizeInitializerBuilder()
        {
            this.networkDrawingSizeInitializer = new NetworkDrawingSizeInitializer();
        }

        public OverTimeDrawingSizeInitializerBuilder AddMargins(float[] margins)
        {
            this.margins = margins;
            return this;
        }

        public OverTimeDrawingSizeInitializerBuilder AddBounds(CGRect bounds)
        {
            this.bounds = bounds;
            return this;
        }

        public OverTimeDrawingSizeInitializerBuilder AddTimeSpan(TimeSpan timeSpan)
        {
            this.timeSpan = timeSpan;
            return this;
        }

        public DrawingSizeInitializer Build()
        {
            float minVertValue = networkDrawingSizeInitializer.GetMinDb();
            float maxVertValue = networkDrawingSizeInitializer.GetMaxDb();
            float minHorValue = 0;
            // For example, a five-minute span gives a range of 0 to 300. Without AddTimeSpan the
            // span is zero, so min equals max and the horizontal scale divides by zero.
            float maxHorValue = (float)timeSpan.TotalSeconds;
            return new DrawingSizeInitializer(bounds, margins, minVertValue, maxVertValue, minHorValue, maxHorValue);
        }
    }
}
