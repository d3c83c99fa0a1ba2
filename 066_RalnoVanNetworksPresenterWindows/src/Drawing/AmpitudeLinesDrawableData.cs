/*
 * Holds the settings for drawing amplitude lines: the amplitude levels, the graph's width and
 * height, the y-axis alignment and a label offset, plus one brush and one pen each for labels,
 * major lines, minor lines and background.
 */
using System.Collections.Generic;
using System.Windows.Media;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Enums;
using RalnoVan.Inssider.Windows.UserInterfaceHelpers;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public partial class AmpitudeLinesDrawableData : IDrawableData
    {
        /// <summary>
        /// These five fields are readonly, so they can only be set in a constructor or initializer;
        /// the list's contents can still change.
        /// </summary>
        private readonly List<int> amplitudeLevels;
        private readonly float graphWidth;
        private readonly float graphHeight;
        private readonly NetworkGraphYAxisAlignmentEnum yAxisAlignment;
        private readonly int labelOffset;
        /// <summary>
        /// Not readonly, unlike the fields above, so brushes and pens can be reassigned later.
        /// </summary>
        private SolidColorBrush labelBrush;
        private SolidColorBrush majorLineBrush;
        private SolidColorBrush minorLineBrush;
        private SolidColorBrush backgroundBrush;
        private Pen labelPen;
        private Pen majorLinePen;
        private Pen minorLinePen;
        private Pen backgroundPen;
    }
}
