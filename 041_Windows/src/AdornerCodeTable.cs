/*
 * Pairs a WPF adorner, which only hands its element to the base Adorner, with a static table
 * mapping listed integer codes to negative values.
 */
using System.Windows;
using System.Windows.Documents;

internal class AdornerCodeTable : Adorner
{
  internal AdornerCodeTable(UIElement adornedElement)
    : base(adornedElement)
  {
  }

  internal static int MapAdornerCode(int d)
  {
    switch (d)
    {
      case 87:
        return -31;
      case 63:
        return -20;
      case 61:
        return -16;
      case -1424449493:
        return -32;
      case -1424449496:
        return -123;
      case -1424449497:
        return -15;
      case -1424449498:
        return -126;
      case -1424449500:
        return -122;
      case -1424449502:
        return -117;
      case -1424449504:
        return -8;
      // Unlisted codes, such as 0 or 88, give -1.
      default:
        return -1;
    }
  }
}
