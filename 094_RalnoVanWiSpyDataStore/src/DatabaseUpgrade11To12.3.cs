/*
 * Maps integers to negative codes through two static lookups, each returning -1 for any input it
 * doesn't list.
 */
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy;

namespace RalnoVan.WiSpyDataStore
{
  public class DatabaseUpgrade11To12 : AbstractDatabaseUpgrade
  {
    internal static int mh(int
      value)
    {
      int key = value;
      // Adds 55 before matching, so mh(-50) hits case 5 and returns -25.
      switch (key + 55)
      {
      case 0:
        return -4;
      case 5:
        return -25;
      case 7:
        return -124;
      case 2:
        return -126;
      case 9:
        return -125;
      case 10:
        return -13;
      case 11:
        return -20;
      case 3:
        return -122;
      case 125:
        return -21;
      case 135:
        return -121;
      // Cases 1, 4, 6 and 8 share the default's -1.
      case 1:
      case 4:
      case 6:
      case 8:
      default:
        return -1;
      }
    }
    internal static int mi(int
      value)
    {
      int key = value;
      // Only 82 maps to -27.
      return key == 82 ? -27 : -1;
    }
  }
}
