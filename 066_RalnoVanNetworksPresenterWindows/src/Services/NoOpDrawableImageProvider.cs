namespace RalnoVan.NetworksPresenter.Windows.Services
{
    using System.Windows.Media.Imaging;
    using RalnoVan.NetworksPresenter.Windows.Drawing;

    /// <summary>
    /// Provides no drawable image (provides <see langword="null"/> when asked, effectively).
    /// </summary>
    public class NoOpDrawableImageProvider : IDrawableImageProvider
    {
        /// <inheritdoc />
        public BitmapSource GetBitmapSource(SizeParameters sp)
        {
            return null;
        }
    }
}
