/*
 * Contract for data that renders itself into a WPF BitmapSource sized by SizeParameters.
 */
using RalnoVan.NetworksPresenter.Windows.Drawing;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.Interfaces {
    public interface IDrawableData {
        BitmapSource GetBitmap(SizeParameters sizeParameters);
    }
}
