namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// The identifier of one Wi-Spy 2.4x unit, named by its serial number and its path (042 OfficeDeviceFilterProfile's
    /// ignore list).
    /// </summary>
    public static class DeviceIdentifierSerials
    {
        extension(DeviceIdentifier)
        {
            public static DeviceIdentifier With24SerialNum(string serialNumber, string path)
            {
                DeviceIdentifier model = DeviceIdentifierStore.TwoFourX();
                DeviceIdentifier identifier = new DeviceIdentifier(model.ItsVid, model.ItsPid, 0, path);
                identifier.ItsSerialNumber = serialNumber;
                return identifier;
            }
        }
    }
}
