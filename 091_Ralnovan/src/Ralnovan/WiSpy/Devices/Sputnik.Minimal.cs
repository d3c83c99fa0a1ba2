namespace RalnoVan.WiSpy.Devices
{
    /// <summary>
    /// A network receiver has no handle to open apart from its sockets, so its minimal open and close
    /// are its open and close; it has no USB serial number and is known by its host.
    /// </summary>
    public abstract partial class Sputnik
    {
        public override void OpenMinimal()
        {
            Open();
        }

        public override void CloseMinimal()
        {
            Close();
        }

        public override string GetSerialNumberString()
        {
            return ItsHost;
        }
    }
}
