namespace RalnoVan.Model.Devices
{
    /// <summary>
    /// The minimal open and close 091's Wi-Spy device manager calls on a device it is handed without logging it
    /// (its MinimalStart): the handle alone, without the sweep configuration or the read thread, as the later
    /// device generation (091 WiSpyV4) does.
    /// </summary>
    public abstract partial class UsbDevice
    {
        public abstract void OpenMinimal();

        public abstract void CloseMinimal();
    }

    public abstract partial class WiSpyV3
    {
        public override void OpenMinimal()
        {
            base.Open();
        }

        public override void CloseMinimal()
        {
            base.Close();
        }
    }

    public sealed partial class WiSpy24X
    {
        public override void OpenMinimal()
        {
            base.Open();
        }

        public override void CloseMinimal()
        {
            base.Close();
        }
    }
}
