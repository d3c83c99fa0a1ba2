using RalnoVan.WiSpy.Constants;

namespace RalnoVan.Local.SweepDevice.Models
{
    /// <summary>
    /// Values the sweep device selector maps device ids to.
    /// </summary>
    public static class MyEnums
    {
        public enum DeviceType
        {
            /// <summary>
            /// The config tag of the starter (default) preset config.
            /// </summary>
            SweepStarterConfigTag = U.DEFAULT_TAG
        }
    }
}
