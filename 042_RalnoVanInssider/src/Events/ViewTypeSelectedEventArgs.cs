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

        /// <summary>
        /// The skipped flag defaults to false, so callers that omit it report a normal view change.
        /// </summary>
        public ViewTypeSelectedEventArgs(ViewType viewType, bool viewChangeSkippedFlag = false)
        {
            _viewType = viewType;
            _viewChangeSkippedFlag = viewChangeSkippedFlag;
        }
    }
}
