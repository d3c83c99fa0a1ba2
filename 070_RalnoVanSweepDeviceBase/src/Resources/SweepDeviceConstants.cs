/*
 * Holds default amplitude offset and resolution values, in dBm, as compile-time constants.
 */
namespace RalnoVan.SweepDeviceBase.Resources
{
    /// <summary>
    /// Const values are compiled into callers, so changing them requires rebuilding dependent
    /// assemblies.
    /// </summary>
    public static class SweepDeviceConstants
    {
        // device-specific.
        public const float DEFAULT_AMPLITUDE_OFFSET_DBM = -134.0f;

        // device-specific.
        public const float DEFAULT_AMPLITUDE_RESOLUTION_DBM = 0.5f;
    }
}
