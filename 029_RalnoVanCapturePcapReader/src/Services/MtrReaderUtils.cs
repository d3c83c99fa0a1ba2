namespace RalnoVan.Capture.PcapReader.Services
{
    /// <summary>
    /// Reads values of encapsulation headers, which are in network (big-endian) byte order.
    /// </summary>
    public static class MtrReaderUtils
    {
        public static ushort BytesToUInt16(byte[] bytes, int offset)
        {
            return (ushort)((bytes[offset] << 8) | bytes[offset + 1]);
        }

        public static uint BytesToUInt32(byte[] bytes, int offset)
        {
            return ((uint)bytes[offset] << 24) | ((uint)bytes[offset + 1] << 16) | ((uint)bytes[offset + 2] << 8) | bytes[offset + 3];
        }
    }
}
