/*
 * Holds TimeSegment items in an ObservableCollection that can silence its change events through
 * the suppressNotifications flag, and keeps a latestTimeSegment timestamp that starts at
 * DateTime.MinValue.
 */
using System;
using System.Collections.ObjectModel;
using RalnoVan.WiFi.Core.Models;
using System.Collections.Specialized;
using System.ComponentModel;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    public partial class ObservableTimeSegmentCollection<T> : ObservableCollection<T>
        where T : TimeSegment
    {
        private DateTime latestTimeSegment;
        private bool suppressNotifications;

        public ObservableTimeSegmentCollection()
        {
            latestTimeSegment = DateTime.MinValue;
        }

        /// <summary>
        /// Both notification hooks check the flag, so while it is set, bindings hear neither item
        /// nor Count changes.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!suppressNotifications)
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!suppressNotifications)
                base.OnPropertyChanged(e);
        }

        public void ResetLatestTimeSegment()
        {
            latestTimeSegment = DateTime.MinValue;
        }

        /// <summary>
        /// Clear raises a Reset notification unless suppressed, and the timestamp returns to
        /// MinValue.
        /// </summary>
        public void ClearTimeSegments()
        {
            Clear();
            latestTimeSegment = DateTime.MinValue;
        }
    }
}
