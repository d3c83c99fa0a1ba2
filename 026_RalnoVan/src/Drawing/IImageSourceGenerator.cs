using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using RalnoVan.NetworksPresenter.Windows.Drawing;

namespace RalnoVan.Drawing
{
  /// <summary>
  /// Takes a list of RenderTargetBitMaps and combines them into a single composite.
  /// </summary>
  public interface IImageSourceGenerator
  {
    /// <summary>
    /// Takes every element in bitmapList and puts it into one big renderTargetBitmap.
    /// </summary>
    /// <param name="bitmapList">The list of bitmaps to combine.</param>
    /// <param name="sp">The sizeParamters that govern the sizes of the bitmaps.</param>
    /// <param name="rect">The coordinates governing where the bitmaps will go.</param>
    /// <param name="addPaddingFlag">whether to add blank space to the image.</param>
    RenderTargetBitmap ComposeCompositeBitmap(List<BitmapSource> bitmapList, SizeParameters sp, Rect rect, bool addPaddingFlag = false);
  }
}
