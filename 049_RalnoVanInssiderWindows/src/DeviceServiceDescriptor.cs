/*
 * Immutable record pairing a service type string with a device category, plus two optional field
 * names that stay null when the constructor is not given them.
 */
using RalnoVan.WiFi.Core.Enums;

internal sealed class DeviceServiceDescriptor
{
    internal string ItsServiceType { get; }
    internal DeviceCategories ItsCategory { get; }
    internal string ItsBroadcastNameField { get; }
    internal string ItsModelField { get; }

    internal DeviceServiceDescriptor(string serviceType, DeviceCategories category, string broadcastNameField = null, string modelField = null)
    {
        ItsServiceType = serviceType;
        ItsCategory = category;
        ItsBroadcastNameField = broadcastNameField;
        ItsModelField = modelField;
    }
}
