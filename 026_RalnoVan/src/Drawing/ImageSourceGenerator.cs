using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using RalnoVan.NetworksPresenter.Windows.Drawing;

namespace RalnoVan.Drawing
{
  /// <summary>
  /// Combines bitmaps into one composite, as the networks presenter's generator does.
  /// </summary>
  public class ImageSourceGenerator : IImageSourceGenerator
  {
    /// <summary>
    /// The composite is sp's size; every layer fills rect, and what lies outside rect stays blank
    /// (the padding), whether or not addPaddingFlag is set.
    /// </summary>
    public RenderTargetBitmap ComposeCompositeBitmap(List<BitmapSource> bitmapList, SizeParameters sp, Rect rect, bool addPaddingFlag = false)
    {
      return NetworksPresenter.Windows.Drawing.ImageSourceGenerator.ComposeCompositeBitmap(bitmapList, sp, rect);
    }
  }
}
