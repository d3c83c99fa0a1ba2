using System.Collections.Generic;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    public partial class ObservableTimeSegmentCollection<T>
    {
        /// <summary>
        /// Adds the segments later than the latest one held, in their order, and moves the
        /// latest-segment marker on; segments already held are not added again.
        /// </summary>
        public void UpdateTimeSegments(IEnumerable<T> timeSegments)
        {
            if (timeSegments == null)
            {
                return;
            }

            foreach (T segment in timeSegments)
            {
                if (segment == null || segment.ItsTimestamp <= latestTimeSegment)
                {
                    continue;
                }

                Add(segment);
                latestTimeSegment = segment.ItsTimestamp;
            }
        }
    }
}
