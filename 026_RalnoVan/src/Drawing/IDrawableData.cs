using System.Windows.Media.Imaging;
using RalnoVan.NetworksPresenter.Windows.Drawing;

namespace RalnoVan.Drawing
{
  /// <summary>
  /// A container for all data including frequencies, amplitudes and colors.
  /// </summary>
  public interface IDrawableData
  {
    /// <summary>
    /// Get a bitmap source tthat represents the wifi data held in this container.
    /// The image returned does not have a fixed size and should be altered by
    /// bitmapsource.Transform or similar.
    /// </summary>
    BitmapSource GetBitmap(SizeParameters sp);
  }
}
