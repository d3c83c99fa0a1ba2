namespace RalnoVan.WiSpy.Configs
{
    public partial class DeviceConfigV2
    {
        /// <summary>Offset of the device's frequency module (the 38.4 MHz the other copies of this class add).</summary>
        private const uint ModuleOffsetHz = 38400000;

        /// <summary>Start frequency in reference steps above the module offset.</summary>
        private uint hv;

        /// <summary>Step multiplier above 50 reference steps.</summary>
        private byte hu;

        /// <summary>Step shift (the multiplier is doubled this many times).</summary>
        private byte ht;

        /// <summary>Index of the last point of a sweep.</summary>
        private byte hw;
    }
}
