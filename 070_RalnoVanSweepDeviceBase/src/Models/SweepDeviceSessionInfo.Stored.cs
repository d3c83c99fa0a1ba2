namespace RalnoVan.SweepDeviceBase.Models
{
    /// <summary>
    /// Session values a sweep data store keeps with each session.
    /// </summary>
    public partial class SweepDeviceSessionInfo
    {
        public int ItsCountryCode { get; set; }

        public int ItsSessionVisibility { get; set; }

        public int ItsSubmergedState { get; set; }

        public float ItsReferenceLevel { get; set; }

        public float ItsTopAmplitude { get; set; }

        public int ItsUuid { get; set; }

        public string ItsUuidFromDeviceFm { get; set; }

        public string ItsWsvRevision { get; set; }

        public string ItsX8X { get; set; }

        public int ItsSweepDeviceBaseline { get; set; }
    }
}
