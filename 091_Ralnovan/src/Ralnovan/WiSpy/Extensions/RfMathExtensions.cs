namespace RalnoVan.WiSpy.Extensions
{
    #region ReSharper
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once IdentifierTypo
    #endregion
    public static class RfMathExtensions
    {
        public const float AMPLITUDE_OFFSET_DBM = 134f;

        /// <summary>
        /// Converts dBm to RSSI
        /// </summary>
        /// <param name="dBm">signal amplitude in dBm</param>
        /// <returns>signal amplitude in RSSI</returns>
        #region ReSharper
        // ReSharper disable once IdentifierTypo
        #endregion
        public static float DbmToRssi(this float dBm)
        {
            // Inverse of RssiToDbm: each dBm step is 58 raw units, and -47 dBm maps to 0. For
            // example, -46 dBm gives 58.
            return (dBm + 47) * 58;
        }

        /// <summary>
        /// Converts RSSI to dBm
        /// </summary>
        /// <param name="rssi">signal amplitude in RSSI</param>
        /// <returns>signal amplitude in dBm</returns>
        public static float RssiToDbm(this int rssi)
        {
            // The cast must come before the division. Otherwise integer division truncates: 29
            // gives -46.5 dBm here but would give -47.
            return (float)rssi/58 - 47;
        }
    }
}
