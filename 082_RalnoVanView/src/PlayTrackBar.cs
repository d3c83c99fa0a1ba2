using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    /// <summary>
    /// The recording's track in the horizontal playback bar: a line across the working area (the control less its
    /// padding), the played span between the tail and head trackers, and the two trackers the playback controller
    /// moves and hit-tests. Positions are x coordinates in this control.
    /// </summary>
    public class PlayTrackBar : Control
    {
        public PlayTrackBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
        }

        public float ItsHeadPosition { get; set; }

        public float ItsTailPosition { get; set; }

        /// <summary>
        /// Where the mouse went down on a tracker or the span; the controller measures a drag from it.
        /// </summary>
        public float ItsMouseDownX { get; set; }

        public Color ItsTrackerColor { get; set; }

        public Size TrackerSize { get; set; }

        public Color TrackLineColor { get; set; }

        public Color TrackLineAccentColor { get; set; }

        public int TrackLineHeight { get; set; }

        public int TrackLineThickness { get; set; }

        public Color HighlightColor { get; set; }

        public Color HighlightAccentColor { get; set; }

        public Color SpanHighlightColor { get; set; }

        public bool IsDesignerHosted
        {
            get { return DesignMode; }
        }

        public Rectangle WorkingRect
        {
            get { return new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical); }
        }

        public bool PointIsOverHead(Point point)
        {
            return TrackerBounds(ItsHeadPosition).Contains(point);
        }

        public bool PointIsOverTail(Point point)
        {
            return TrackerBounds(ItsTailPosition).Contains(point);
        }

        public bool PointIsOverTimeFrame(Point point)
        {
            Rectangle working = WorkingRect;
            return point.X > ItsTailPosition && point.X < ItsHeadPosition && point.Y >= working.Top && point.Y <= working.Bottom;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle working = WorkingRect;
            int middle = working.Top + working.Height / 2;
            using (var line = new Pen(TrackLineColor, TrackLineThickness))
            {
                e.Graphics.DrawLine(line, working.Left, middle, working.Right, middle);
            }
            using (var span = new SolidBrush(SpanHighlightColor))
            {
                e.Graphics.FillRectangle(span, ItsTailPosition, middle - TrackLineHeight / 2f, ItsHeadPosition - ItsTailPosition, TrackLineHeight);
            }
            using (var tracker = new SolidBrush(ItsTrackerColor))
            {
                e.Graphics.FillRectangle(tracker, TrackerBounds(ItsTailPosition));
                e.Graphics.FillRectangle(tracker, TrackerBounds(ItsHeadPosition));
            }
        }

        private Rectangle TrackerBounds(float position)
        {
            Rectangle working = WorkingRect;
            return new Rectangle((int)position - TrackerSize.Width / 2, working.Top + (working.Height - TrackerSize.Height) / 2, TrackerSize.Width, TrackerSize.Height);
        }
    }
}
