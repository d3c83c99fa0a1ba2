using System;

namespace RalnoVan.Model.Persistence
{
    /// <summary>
    /// The rest of what 062's recording database and its upgrade store values by: times as milliseconds since
    /// 1970 (no zone shift, as the sweep's epoch) and bytes as hex text.
    /// </summary>
    public static partial class DatatypeConversion
    {
        public static long GetMillisecondsSinceEpoch(int seconds, int milliseconds)
        {
            return seconds * 1000L + milliseconds;
        }

        public static DateTime GetDateTimeFromMse(long millisecondsSinceEpoch)
        {
            return SweepData.Epoch.AddMilliseconds(millisecondsSinceEpoch);
        }

        public static byte[] StringToByteArray(string hex)
        {
            return Utilities.StringToByteArray(hex);
        }
    }
}
