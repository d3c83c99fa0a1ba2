using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.Model;


namespace RalnoVan.Local.Wifi.Event
{
    /// <summary>
    /// Event used to age wifi data within the default data set
    /// </summary>
    public class WifiDataAlteredEvent : BaseEvent<DataWindowDataEventArgs<IDataElement>> { }

    /// <summary>
    /// Event used to update WifiDataWindow with defaultDataSet
    /// </summary>
    public class WifiDataWindowAlteredEvent : BaseEvent<DataWindowAlteredEventArgs> { }

    /// <summary>
    /// Event used to clear WifiDataWindow
    /// </summary>
    public class WifiDataWindowClearEvent : BaseEvent<DataWindowAlteredEventArgs> { }
}
