/*
 * Names channel kinds; Network is zero, then Zigbee, Bluetooth, BluetoothLe.
 */
namespace RalnoVan.Enum
{
  public enum ChannelTypes
  {
    Network = 0,
    Zigbee,
    Bluetooth,
    BluetoothLe,
  }
}
