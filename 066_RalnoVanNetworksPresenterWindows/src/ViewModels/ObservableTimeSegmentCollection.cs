/*
 * Holds time segments in a collection that raises add, remove and reset notifications for bound
 * views.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

using RalnoVan.WiFi.Core.Models;
using System.Windows.Threading;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    public class ObservableTimeSegmentCollection : ObservableCollection<BaseTimeSegment>
    {
        /// <summary>
        /// Starts as DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _lastUpdateTime;
    }
}
