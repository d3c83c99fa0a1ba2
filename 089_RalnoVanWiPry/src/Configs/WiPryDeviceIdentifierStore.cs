/*
 * Supplies the USB identifiers for the two device variants as DeviceIdentifier values. Each call
 * builds a new instance and passes the vendor ID before the product ID.
 */
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.WiPry.Configs
{
    public static class WiPryDeviceIdentifierStore
    {
        private const ushort ProductId = 0x000C;
        private const ushort VendorId = 0x26AE;
        /// <summary>
        /// These hold the same values as ProductId and VendorId, so Lucid() and Clarity() give
        /// identifiers with equal numbers.
        /// </summary>
        private const ushort LucidProductId = 0x000C;
        private const ushort LucidVendorId = 0x26AE;

        public static DeviceIdentifier Lucid()
        {
            return new DeviceIdentifier(
                LucidVendorId,
                LucidProductId);
        }

        public static DeviceIdentifier Clarity()
        {
            return new DeviceIdentifier(
                VendorId,
                ProductId);
        }
    }
}
