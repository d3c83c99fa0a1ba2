/*
 * An observable list of DeviceTimeSegment items that raises collection-change events and also
 * holds a private anchored cut-off date.
 */
using System;
using System.Collections.ObjectModel;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    public class ObservableDeviceTimeSegmentCollection : ObservableCollection<DeviceTimeSegment>
    {
        private DateTime itsAnchoredCutOffDate;
    }
}
