using System;
using System.Globalization;

namespace RalnoVan.Model
{
    /// <summary>
    /// The conversions the recording database stores its values by: times as milliseconds since 1970 (as
    /// <see cref="SweepData.Epoch"/>, no zone shift) and addresses as hex text.
    /// </summary>
    public static class DatatypeConversion
    {
        public static long GetMillisecondsSinceEpoch(DateTime time)
        {
            return (long)(time - SweepData.Epoch).TotalMilliseconds;
        }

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
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return bytes;
        }
    }
}
