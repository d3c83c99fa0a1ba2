namespace RalnoVan.Model
{
    /// <summary>
    /// Implementors can receive device messages and dispatch non-spectrum messages to one or more
    /// destinations.
    /// </summary>
    public interface IDeviceFilter
    {
        /// <summary>
        /// Return true if this filter wants to process device focus messages for the specified device id.
        /// </summary>
        bool Accept(string deviceId);
    }
}
