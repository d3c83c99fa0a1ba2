/*
 * Renders the RSSI history from a timeline data source into one bitmap.
 */
using RalnoVan.Helper;
using System.Windows.Media.Imaging;

namespace RalnoVan.Helper
{
  public interface IRssiOverTimeGraphHelper
  {
    BitmapSource GetRenderedBitmapSourceFromRssiHistory(TimelineCollectionDataSource dataSource);
  }
}
