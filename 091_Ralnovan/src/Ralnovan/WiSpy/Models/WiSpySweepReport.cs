namespace RalnoVan.WiSpy.Models
{
    public partial struct WiSpySweepReport
    {
        /// <summary>Size in bytes of one report as the device sends it.</summary>
        public const int ItsByteSize = 64;
    }
}
