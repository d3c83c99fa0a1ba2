using RalnoVan.Inssider.Enums;
using System;

namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// Immutable: both values are fixed at construction and exposed through getters only.
    /// </summary>
    public class ViewTypeSelectedEventArgs : EventArgs
    {
        private readonly ViewType _viewType;
        private readonly bool _viewChangeSkippedFlag;
        public ViewType ItsViewType
        {
            get
            {
                return _viewType;
            }
        }
        public bool ItsViewChangeSkippedFlag
        {
            get
            {
                return _viewChangeSkippedFlag;
            }
        }

        // Names the 066 graph view models read: the view type, and the skipped flag, which the
        // drill-downs to a details view set, as the secondary-view flag.
        public ViewType ViewType
        {
            get { return _viewType; }
        }

        public bool IsSecondaryView
        {
            get { return _viewChangeSkippedFlag; }
        }

        /// <summary>
        /// Whether the selected view is paused (the airtime charts then stop refreshing); no
        /// publisher here sets it, so it stays false.
        /// </summary>
        public bool IsPaused { get; set; }

        /// <summary>
        /// The skipped flag defaults to false, so callers that omit it report a normal view change.
        /// </summary>
        public ViewTypeSelectedEventArgs(ViewType viewType, bool viewChangeSkippedFlag = false)
        {
            _viewType = viewType;
            _viewChangeSkippedFlag = viewChangeSkippedFlag;
        }

        /// <summary>
        /// Lets a publisher hand the view type alone, as a normal view change.
        /// </summary>
        public static implicit operator ViewTypeSelectedEventArgs(ViewType viewType) => new ViewTypeSelectedEventArgs(viewType);
    }
}
