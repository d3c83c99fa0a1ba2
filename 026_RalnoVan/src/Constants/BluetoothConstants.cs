/*
 * Lowest and highest Bluetooth channel frequencies in MHz, inclusive.
 */
namespace RalnoVan.Constants
{
  public static class BluetoothConstants
  {
    public const int MIN_BLUETOOTH_FREQUENCY = 2402;
    public const int MAX_BLUETOOTH_FREQUENCY = 2480;
  }
}
