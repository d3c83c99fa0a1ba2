/*
 * Overlays a selectable time window on the base waterfall graph and hit-tests mouse points against
 * it. The window is held as head and tail y pixel positions, each clamped to the view rectangle.
 * While a new window is being chosen, a proposed window is also drawn as an outline. Draw runs the
 * base rendering, refreshes the cached pen and brush, shades the areas above the head and below
 * the tail, draws grips, and adds note markers and an add-note grip to the right of the graph. The
 * PointIsOver methods and FetchNoteAtPoint reuse the drawing geometry so callers can map a mouse
 * point to the head, tail, window, a note or the add-note grip.
 */
namespace RalnoVan.View {
    public partial class WaterfallPlaybackView : WaterfallView {
        /// <summary>
        /// Y pixel of the window's upper edge; the graph above it is shaded.
        /// </summary>
        private int headPosition;
        /// <summary>
        /// Cached by UpdateDrawingTools and null until the first Draw, so the fill and line helpers
        /// depend on Draw calling that method first.
        /// </summary>
        private System.Drawing.SolidBrush overlayBrush;
        private System.Drawing.Pen statePen;
        /// <summary>
        /// Y pixel of the window's lower edge; the graph below it is shaded.
        /// </summary>
        private int tailPosition;
        private int proposedHeadPosition;
        private int proposedTailPosition;
        /// <summary>
        /// When true, Draw also outlines the window between the proposed head and tail positions.
        /// </summary>
        private bool proposingNewDataWindow;
        private System.Drawing.Color stateColor;
        public bool ItsDrawGripsFlag {
            get {
                return drawGripsFlag;
            }
            set {
                drawGripsFlag = value;
            }
        }
        public int ItsHeadPosition {
            get {
                return headPosition;
            }
            // Clamps to the view rectangle, e.g. with Top 20 and Bottom 220, setting 250 stores
            // 220 and setting 5 stores 20.
            set {
                headPosition = value;
                if (value < ItsViewContext.ItsRectangle.Top) {
                    headPosition = ItsViewContext.ItsRectangle.Top;
                }
                if (value > ItsViewContext.ItsRectangle.Bottom) {
                    headPosition = ItsViewContext.ItsRectangle.Bottom;
                }
            }
        }
        public int ItsProposedHeadPosition {
            get {
                return proposedHeadPosition;
            }
            // Clamped to Top..Bottom the same way as the head, so the proposed outline stays
            // within the graph.
            set {
                proposedHeadPosition = value;
                if (value < ItsViewContext.ItsRectangle.Top) {
                    proposedHeadPosition = ItsViewContext.ItsRectangle.Top;
                }
                if (value > ItsViewContext.ItsRectangle.Bottom) {
                    proposedHeadPosition = ItsViewContext.ItsRectangle.Bottom;
                }
            }
        }
        public int ItsProposedTailPosition {
            get {
                return proposedTailPosition;
            }
            // Clamped to Top..Bottom like the other positions; it is not checked against the
            // proposed head, so it may lie above it.
            set {
                proposedTailPosition = value;
                if (value < ItsViewContext.ItsRectangle.Top) {
                    proposedTailPosition = ItsViewContext.ItsRectangle.Top;
                }
                if (value > ItsViewContext.ItsRectangle.Bottom) {
                    proposedTailPosition = ItsViewContext.ItsRectangle.Bottom;
                }
            }
        }
        public bool ItsProposingNewDataWindow {
            get {
                return proposingNewDataWindow;
            }
            set {
                proposingNewDataWindow = value;
            }
        }
        /// <summary>
        /// This view always reports false, whatever the base class does with the flag.
        /// </summary>
        protected override bool ItsScrunchDataFlag {
            get {
                return false;
            }
        }
        public System.Drawing.Color ItsStateColor {
            // The getter is private: outside code can set the colour used for the state lines, the
            // proposed outline and the add-note grip, but cannot read it.
            private get {
                return stateColor;
            }
            set {
                stateColor = value;
            }
        }
        public int ItsTailPosition {
            get {
                return tailPosition;
            }
            set {
                tailPosition = value;
                if (value < ItsViewContext.ItsRectangle.Top) {
                    tailPosition = ItsViewContext.ItsRectangle.Top;
                }
                if (value > ItsViewContext.ItsRectangle.Bottom) {
                    tailPosition = ItsViewContext.ItsRectangle.Bottom;
                }
            }
        }
        public System.Drawing.Rectangle ItsViewRectangle {
            get {
                return ItsViewContext.ItsRectangle;
            }
        }

        /// <summary>
        /// Defaults to true; when false, both the head and tail grips and the note markers are left
        /// undrawn.
        /// </summary>
        private bool drawGripsFlag = true;

        public WaterfallPlaybackView(RalnoVan.Infrastructure.Events.IEventAggregator eventAggregator, RalnoVan.Markers.MarkerController markerController) : base(eventAggregator, markerController) {}

        /// <summary>
        /// Adds half the grip image height, because a grip is centred on its y position and a tail
        /// at Bottom would otherwise extend past the padded area.
        /// </summary>
        public override float GetBottomPad() {
            return base.GetBottomPad() + RalnoVan.Resources.Properties.Resources.longGripOn.Height / 2;
        }

        /// <summary>
        /// Off the UI thread, this marshals a call to itself through Invoke, which blocks until the
        /// UI thread runs Refresh. Disposed or handle-less controls throw, and those exceptions are
        /// logged as warnings and not rethrown.
        /// </summary>
        public void InvalidateOnUiThread(bool invalidateChildren) {
            System.ComponentModel.ISynchronizeInvoke a = this;
            try {
                if (!a.InvokeRequired) {
                    Refresh();
                }
                else {
                    a.Invoke(new WaterfallPlaybackView.InvalidateOnUiThreadDelegate(InvalidateOnUiThread), new object[] { invalidateChildren });
                }
            }
            catch (System.ObjectDisposedException b) {
                System.Diagnostics.Trace.TraceWarning(b.Message);
            }
            catch (System.InvalidOperationException c) {
                System.Diagnostics.Trace.TraceWarning(c.Message);
            }
        }

        /// <summary>
        /// The add-note hot zone is 21 pixels tall (head ±10) and spans x from Right+1 to Right+19,
        /// slightly larger than the drawn grip, which reaches head ±6.
        /// </summary>
        public bool PointIsOverAddNote(System.Drawing.Point point) {
            return point.Y >= (ItsHeadPosition - 10)
                && point.Y <= (ItsHeadPosition + 10)
                && point.X > ItsViewContext.ItsRectangle.Right
                && point.X < (ItsViewContext.ItsRectangle.Right + 20);
        }

        /// <summary>
        /// Returns the first note in ItsNotes order whose marker is under the point, so where
        /// markers overlap the earlier note wins. Returns null when there are no notes or none
        /// match.
        /// </summary>
        public RalnoVan.Model.Note FetchNoteAtPoint(System.Drawing.Point point) {
            if (ItsNotes == null) {
                return null;
            }

            foreach (var note in ItsNotes) {
                if (IsPointOverNote(point, note.ItsTimeStamp)) {
                    return note;
                }
            }

            return null;
        }

        /// <summary>
        /// X must be strictly inside the rectangle, while Y gets a 3-pixel margin above Top and
        /// below Bottom so grips sitting on the edges stay reachable.
        /// </summary>
        public bool PointIsOverGraph(System.Drawing.Point point) {
            return point.X > ItsViewContext.ItsRectangle.Left
                && point.X < ItsViewContext.ItsRectangle.Right
                && point.Y > (ItsViewContext.ItsRectangle.Top - 3)
                && point.Y < (ItsViewContext.ItsRectangle.Bottom + 3);
        }

        /// <summary>
        /// Matches points within half the grip image height of the head line. Because
        /// PointIsOverGraph is checked first, the zone cannot extend more than 3 pixels outside the
        /// rectangle.
        /// </summary>
        public bool PointIsOverHead(System.Drawing.Point point) {
            if (!PointIsOverGraph(point)) {
                return false;
            }

            int halfGripHeight = (RalnoVan.Resources.Properties.Resources.longGripOn.Height / 2);
            return point.Y >= (ItsHeadPosition - halfGripHeight)
                && point.Y <= (ItsHeadPosition + halfGripHeight)
                && point.X > ItsViewContext.ItsRectangle.Left
                && point.X < ItsViewContext.ItsRectangle.Right;
        }

        public bool PointIsOverMoveableTail(System.Drawing.Point point) {
            if (!PointIsOverGraph(point)) {
                return false;
            }

            int halfGripHeight = (RalnoVan.Resources.Properties.Resources.longGripOn.Height / 2);
            // Uses the tail as bounded by GetVisibleTailPosition, with the same half-grip
            // tolerance as the head.
            float tail = GetVisibleTailPosition();
            return point.Y >= (tail - halfGripHeight)
                && point.Y <= (tail + halfGripHeight)
                && point.X > ItsViewContext.ItsRectangle.Left
                && point.X < ItsViewContext.ItsRectangle.Right;
        }

        public bool PointIsOverMoveableTimeFrame(System.Drawing.Point point) {
            if (!PointIsOverGraph(point)) {
                return false;
            }

            float tail = GetVisibleTailPosition();
            // The 4-pixel insets keep the window body from claiming points near the lines. For
            // example, with head 60 and tail 180 only y 65..175 counts, leaving the lines to the
            // grip tests.
            return point.Y < (tail - 4f)
                && point.Y > (ItsHeadPosition + 4)
                && point.X > ItsViewContext.ItsRectangle.Left
                && point.X < ItsViewContext.ItsRectangle.Right;
        }

        /// <summary>
        /// Over the graph but not inside the inset window, which includes the 4-pixel bands around
        /// each line. Points off the graph give false here as well.
        /// </summary>
        public bool PointIsOutsideMoveableTimeFrame(System.Drawing.Point point) {
            if (!PointIsOverGraph(point)) {
                return false;
            }

            float tail = GetVisibleTailPosition();
            bool isInside = point.Y < (tail - 4f) && point.Y > (ItsHeadPosition + 4);
            return !isInside;
        }

        /// <summary>
        /// Caps the tail at the rectangle's Bottom.
        /// </summary>
        private float GetVisibleTailPosition() {
            int bottom = ItsViewContext.ItsRectangle.Bottom;
            return ItsTailPosition > bottom ? bottom : ItsTailPosition;
        }

        /// <summary>
        /// A note's marker spans its time's y ±5, but its hit zone runs to Right+20, twice the
        /// drawn triangle's width.
        /// </summary>
        private bool IsPointOverNote(System.Drawing.Point point, System.DateTime timeStamp) {
            int y = YAxisAtDateTime(ItsViewContext.ItsRectangle, timeStamp);
            return point.Y >= (y - 5)
                && point.Y <= (y + 5)
                && point.X > ItsViewContext.ItsRectangle.Right
                && point.X < (ItsViewContext.ItsRectangle.Right + 20);
        }

        /// <summary>
        /// Replaces the pen or brush only when its colour no longer matches, so repeated paints
        /// reuse the same objects.
        /// </summary>
        private void UpdateDrawingTools(ViewContext context) {
            if (statePen == null || statePen.Color != ItsStateColor) {
                statePen = new System.Drawing.Pen(ItsStateColor, 3f);
            }

            if (overlayBrush == null || overlayBrush.Color != context.ItsColorScheme.ItsOverlayColor) {
                overlayBrush = new System.Drawing.SolidBrush(context.ItsColorScheme.ItsOverlayColor);
            }
        }

        public void ResetMouseEventArgs() {
            base.ResetMouseEventArgs();
        }

        /// <summary>
        /// Order matters: the base graph is drawn first so the shading and lines paint over it, and
        /// an ArgumentException from any step abandons the rest of this paint silently.
        /// </summary>
        protected override void Draw(ViewContext context) {
            try {
                base.Draw(context);
                UpdateDrawingTools(context);
                // The window shading and grips are skipped when the control is reported as
                // designer-hosted.
                if (!RalnoVan.Diagnostics.Helper.ControlExtension.IsDesignerHosted(this)) {
                    DrawTimeFrame(context);
                }

                if (ItsProposingNewDataWindow) {
                    DrawProposedTimeFrame(context);
                }

                DrawNoteGrips(context);
                DrawAddNoteGrip(context);
            }
            catch (System.ArgumentException) {}
        }

        /// <summary>
        /// Draws a plus from two filled bars, both centred at (x + thickness/2 + length/2, y). With
        /// length 8 and thickness 2 that is x+5: the vertical bar covers x+4..x+6 and y-4..y+4, and
        /// the horizontal bar covers x+1..x+9 and y-1..y+1.
        /// </summary>
        private void DrawPlus(ViewContext context, int x, int y, int length, int thickness) {
            using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black)) {
                context.ItsGraphics.FillRectangle(brush, (x + (length / 2)), (y - (length / 2)), thickness, length);
                context.ItsGraphics.FillRectangle(brush, (x + (thickness / 2)), (y - (thickness / 2)), length, thickness);
            }
        }

        private void DrawAddNoteGrip(ViewContext context) {
            context.ItsGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            context.ItsGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
            int x = context.ItsRectangle.Right;
            int y = ItsHeadPosition;
            using (var brush = new System.Drawing.SolidBrush(ItsStateColor)) {
                // Tab shape: a 2-pixel tip at Right on the head line widens to ±6 at Right+10 and
                // stays that height to Right+20.
                context.ItsGraphics.FillPolygon(brush, new System.Drawing.Point[] { new System.Drawing.Point(x, (y + 1)), new System.Drawing.Point((x + 10), (y + 5 + 1)), new System.Drawing.Point((x + 20), (y + 5 + 1)), new System.Drawing.Point((x + 20), (y - 5 - 1)), new System.Drawing.Point((x + 10), (y - 5 - 1)), new System.Drawing.Point(x, (y - 1)) });
            }

            DrawPlus(context, (x + 8), y, 8, 2);
        }

        protected void DrawNoteGrips(ViewContext context) {
            if (!ItsDrawGripsFlag) {
                return;
            }

            if (ItsNotes == null) {
                return;
            }

            foreach (var note in ItsNotes) {
                var y = YAxisAtDateTime(context.ItsRectangle, note.ItsTimeStamp);
                context.ItsGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                context.ItsGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                using (var b = new System.Drawing.SolidBrush(RalnoVan.Chrome.Helper.ColorHelper.ToSystemDrawingColor(note.ItsColor))) {
                    // Left-pointing triangle, tip at the graph's right edge and 10-pixel-tall base
                    // 10 pixels further right, filled with the note's own colour.
                    context.ItsGraphics.FillPolygon(b, new System.Drawing.Point[] { new System.Drawing.Point(context.ItsRectangle.Right, y), new System.Drawing.Point((context.ItsRectangle.Right + 10), (y + 5)), new System.Drawing.Point((context.ItsRectangle.Right + 10), (y - 5)) });
                }
            }
        }

        /// <summary>
        /// Shading and state lines are always drawn here; only the grips depend on the flag.
        /// </summary>
        private void DrawTimeFrame(ViewContext context) {
            DrawHeadShade(context);
            DrawTailShade(context);
            if (!drawGripsFlag) {
                return;
            }

            DrawGrip(context, ItsHeadPosition);
            DrawGrip(context, ItsTailPosition);
        }

        private void DrawTailShade(ViewContext context) {
            int top = ItsTailPosition;
            // Shades from the tail to Bottom, e.g. tail 180 and Bottom 220 give a 40-pixel band; a
            // tail at Bottom gives height 0.
            int height = (context.ItsRectangle.Bottom - ItsTailPosition);
            FillOverlay(context, top, height);
            DrawStateLine(context, ItsTailPosition);
        }

        private void DrawHeadShade(ViewContext context) {
            int top = context.ItsRectangle.Top;
            // Shades from Top down to the head, e.g. Top 20 and head 60 give a 40-pixel band.
            int height = (ItsHeadPosition - context.ItsRectangle.Top);
            FillOverlay(context, top, height);
            DrawStateLine(context, ItsHeadPosition);
        }

        private void DrawProposedTimeFrame(ViewContext context) {
            // Height is proposed tail minus proposed head, so it is negative when the tail lies
            // above the head.
            int height = (ItsProposedTailPosition - ItsProposedHeadPosition);
            context.ItsGraphics.DrawRectangle(statePen, context.ItsRectangle.Left, ItsProposedHeadPosition, context.ItsRectangle.Width, height);
        }

        private void FillOverlay(ViewContext context, int top, int height) {
            context.ItsGraphics.FillRectangle(overlayBrush, context.ItsRectangle.Left, top, context.ItsRectangle.Width, height);
        }

        private void DrawStateLine(ViewContext context, int y) {
            context.ItsGraphics.DrawLine(statePen, context.ItsRectangle.Left, y, context.ItsRectangle.Right, y);
        }

        private void DrawGrip(ViewContext context, int y) {
            var grip = RalnoVan.Resources.Properties.Resources.longGripOn;
            // Centres the grip image horizontally in the rectangle and vertically on y, so half of
            // it lies outside the rectangle when y is at Top or Bottom.
            context.ItsGraphics.DrawImage(grip, (context.ItsRectangle.Left + ((context.ItsRectangle.Width - grip.Width) / 2)), ((int)(y - (grip.Height / 2d))), grip.Width, grip.Height);
        }

        /// <summary>
        /// Signature used by InvalidateOnUiThread when it re-invokes itself on the UI thread.
        /// </summary>
        protected delegate void InvalidateOnUiThreadDelegate(bool invalidateChildren);
    }
}
