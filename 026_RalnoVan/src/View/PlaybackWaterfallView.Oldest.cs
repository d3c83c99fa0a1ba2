using System;
using System.Windows.Forms;

namespace RalnoVan.View
{
    /// <summary>
    /// The waterfall settings the playback unit's designer and the unit give the view (the oldest
    /// waterfall's, declared nowhere): its legend labels (ToolStripLabels, as the outline view's),
    /// the time label and scaling flags, the span it shows, and ClearView, which redraws it (it holds
    /// no lines of its own: it draws the window over the recorded sweeps).
    /// </summary>
    public sealed partial class PlaybackWaterfallView
    {
        public bool DrawTimeLabel { get; set; }

        public ToolStripLabel LegendImageLabel { get; set; }

        public ToolStripLabel LegendMaxLabel { get; set; }

        public ToolStripLabel LegendMinLabel { get; set; }

        public TimeSpan MyTimeSpan { get; set; }

        public bool ScaleToCurrentData { get; set; }

        public void ClearView()
        {
            Invalidate();
        }
    }
}
