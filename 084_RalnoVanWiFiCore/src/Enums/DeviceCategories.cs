namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Kind of device a client was recognised as (from its announced services or its name).
    /// </summary>
    public enum DeviceCategories
    {
        Unknown,
        GenericDevice,
        Computer,
        Phone,
        Personal,
        Entertainment,
        MediaStreaming,
        SmartHome,
        Iot,
        Security,
        Printer,
        Office,
        Server,
        NetworkStorage,
        NetworkInfrastructure,
        BroadcastClient,
    }
}
