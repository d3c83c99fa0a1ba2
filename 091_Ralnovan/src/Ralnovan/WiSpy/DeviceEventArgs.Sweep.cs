namespace RalnoVan.WiSpy {
    /// <summary>
    /// A sweep device (the SweepDevice generation, which is no Device) is reported by its path.
    /// </summary>
    public partial class DeviceEventArgs {
        public DeviceEventArgs(SweepDevice device)
            : this(device.ItsPath) {
        }
    }
}
