using System.Collections.Generic;

namespace RalnoVan.Technician.Interfaces
{
    /// <summary>
    /// Turns a report payload into the form T it is sent or saved as.
    /// </summary>
    public interface ITechDataFormatter<T>
    {
        T Format(IDictionary<string, object> data);
    }
}
