using System;
using System.Linq;
using System.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace RalnoVan.View
{
    public class SmartOverflowToolStrip : ToolStrip
    {
        /// <summary>
        /// Width of the strip at the moment labels were stripped. Once the strip grows past it,
        /// labels are restored. For example, if labels are stripped at 400, widening to 401 shows
        /// them again and resets this to 0.
        /// </summary>
        protected int ItsFullToTextRemoveSize { get; set; }
        protected LayoutState ItsLayoutState { get; set; }

        /// <summary>
        /// Runs the base layout first so that the overflow button's visibility reflects the current
        /// width. If the state step then changes the display style, a second base layout measures
        /// the items in their new form.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            var previousState = ItsLayoutState;
            ProcessDisplayState();

            if (previousState != ItsLayoutState)
                base.OnLayout(e);
        }

        private void ProcessDisplayState()
        {
            // The state advances at most one step per layout call. Any value outside the three
            // handled states throws.
            switch (ItsLayoutState)
            {
                case LayoutState.VisibleLabels:
                    ItsLayoutState = LayoutToTextRemovedDisplay();
                    break;
                case LayoutState.TextRemoved:
                    ItsLayoutState = LayoutFromTextRemovedDisplay();
                    break;
                case LayoutState.Overflowing:
                    ItsLayoutState = CheckState();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Reached only from Overflowing. The strip stays Overflowing until the items fit without
        /// text again.
        /// </summary>
        private LayoutState CheckState()
        {
            return IsInOverflowState() ? LayoutState.Overflowing : LayoutState.TextRemoved;
        }

        private LayoutState LayoutFromTextRemovedDisplay()
        {
            if (IsInOverflowState())
                return LayoutState.Overflowing;

            // Restoring text at this width or narrower would bring back the overflow that caused
            // the stripping.
            if (Width > ItsFullToTextRemoveSize)
            {
                UpdateTextDisplayStyle();
                ItsFullToTextRemoveSize = 0;
                return LayoutState.VisibleLabels;
            }

            return LayoutState.TextRemoved;
        }

        private void UpdateTextDisplayStyle()
        {
            // Only the items currently displayed get their text back.
            foreach (var item in DisplayedItems.Cast<ToolStripItem>())
            {
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
        }

        private LayoutState LayoutToTextRemovedDisplay()
        {
            if (!IsInOverflowState())
                return LayoutState.VisibleLabels;

            UpdateImageDisplayStyle();
            ItsFullToTextRemoveSize = Width;
            return LayoutState.TextRemoved;
        }

        private void UpdateImageDisplayStyle()
        {
            foreach (var item in Items.Cast<ToolStripItem>())
            {
                item.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }
        }

        /// <summary>
        /// The overflow button shows when at least one item did not fit in the strip.
        /// </summary>
        private bool IsInOverflowState()
        {
            return OverflowButton.Visible;
        }
    }
}
