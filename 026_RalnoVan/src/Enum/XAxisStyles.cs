/*
 * Picks an x-axis labelling style; None is zero, the others follow in order.
 */
namespace RalnoVan.Enum
{
  public enum XAxisStyles
  {
    None = 0,
    Frequency,
    Wifi,
    Zigbee,
    Bluetooth,
    BluetoothLe
  }
}
