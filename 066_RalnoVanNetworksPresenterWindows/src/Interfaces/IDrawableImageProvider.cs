/*
 * Supplies WPF bitmaps sized by SizeParameters: a general image, a waterfall image whose request
 * states whether the data is live, and a current trace image.
 */
using RalnoVan.NetworksPresenter.Windows.Drawing;
using System;
using System.Collections.Concurrent;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.Interfaces {
    public interface IDrawableImageProvider {
        BitmapSource GetBitmapSource(SizeParameters sp);
        BitmapSource GetWaterfallBitmapSource(SizeParameters sp, Boolean isLiveData);
        BitmapSource GetCurrentTraceBitmap(SizeParameters sizeParameters);
    }
}
