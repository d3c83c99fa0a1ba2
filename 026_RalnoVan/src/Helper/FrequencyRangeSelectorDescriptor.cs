using System.Drawing;

namespace RalnoVan.Helper
{
    /// <summary>
    /// Descriptor for the frequency selector. This holds properties that control the behavior of drag and click functions, 
    /// as well as the area selected for live servicezs.
    /// </summary>
    public class FrequencyRangeSelectorDescriptor
    {
        #region Properties
        /// <summary>
        /// Location of the cursor's position when right click occurs.
        /// </summary>
        public Point ItsRightClickLocation { get; set; }

        /// <summary>
        /// If true, right click takes precedence over Play/Pause functionality. Typically
        /// the Play/Pause functionality takes precedence.
        /// </summary>
        public bool ItsRightClickPrecedenceInPlayFlag { get; set; }

        /// <summary>
        /// Indicated whether the drag frequency selector should be visible on a mouse drag event.
        /// </summary>
        public bool ItsSupportsDragOverlayFlag { get; set; }

        /// <summary>
        /// If true, user is in the state of selecting a frequency range by
        /// either holding the left or right mouse button (depending on whether
        /// or not itsFollowMouseFlag is set to true).
        /// </summary>
        public bool ItsSelectingFrequencyRangeFlag { get; set; }

        /// <summary>
        /// If true, we are in the state of dragging one of the resizing grips
        /// of the frequency range box. If false, we are in the state of dragging
        /// the entire box.
        /// </summary>
        public bool ItsFrequencyGripDragStateFlag { get; set; }

        /// <summary>
        /// If true, we are in the state of dragging left or right side of the frequency
        /// range box.
        /// </summary>
        public bool ItsFrequencyRangeDragStateFlag { get; set; }

        /// <summary>
        /// The frequency (in megahertz) that corresponds with the last time the user
        /// pressed their left mouse button.
        /// </summary>     
        public float ItsMouseDownFrequency { get; set; }

        /// <summary>
        /// The left edge of the frequency range box is scheduled to be moved right by this many
        /// megahertz along the x-axis.
        /// </summary>
        public float ItsMouseDownFixedSelectedFrequency { get; set; }

        /// <summary>
        /// The right edge of the frequency range box is scheduled to be moved right by this many
        /// megahertz along the x-axis.
        /// </summary>
        public float ItsMouseDownFreeSelectedFrequency { get; set; }

        /// <summary>
        /// The left edge of the frequency range box in terms of megahertz, with respect to the x-axis.
        /// This property is meaningly thought of in the context of getting this frequency range's
        /// start frequency.
        /// </summary>
        public float ItsFixedSelectedMhz { get; set; }

        /// <summary>
        /// The right edge of the frequency range box in terms of megahertz, with respect to the x-axis.
        /// This property is meaningly thought of in the context of getting this frequency range's
        /// end frequency.
        /// </summary>
        public float ItsFreeSelectedMhz { get; set; }
        #endregion
    }
}
