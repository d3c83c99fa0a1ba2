using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class RoomOptimizedAccessPointStore
  {
    public RoomOptimizedAccessPointStore(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
      : base(eventAggregator, appSettingsAccessor)
    {
      _ShortDownsampledApList = new List<IAccessPoint>();
    }
  }
}
