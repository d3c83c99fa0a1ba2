/*
 * Managed form of the libusb device descriptor, which GetDeviceDescriptor fills through a pointer.
 * Field order and sizes must match the native struct.
 */
namespace RalnoVan.WiPry.LibUsb
{
    public struct LibDeviceDescriptor
    {
        public byte Length;
        public byte DescriptorType;
        public ushort USB;
        public byte DeviceClass;
        public byte DeviceSubClass;
        public byte DeviceProtocol;
        public byte MaxPacketSize0;
        public ushort IdVendor;
        public ushort IdProduct;
        public ushort Device;
        /// <summary>
        /// Manufacturer, Product and SerialNumber are string descriptor indexes that
        /// GetStringDescriptorAscii can read.
        /// </summary>
        public byte Manufacturer;
        public byte Product;
        public byte SerialNumber;
        public byte NumConfigurations;
    }
}
