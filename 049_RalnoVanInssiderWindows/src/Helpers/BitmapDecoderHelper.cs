using System;
using System.Windows.Media.Imaging;

namespace RalnoVan.Inssider.Windows.Helpers
{
    /// <summary>
    /// Loads images from files for the views.
    /// </summary>
    public static class BitmapDecoderHelper
    {
        /// <summary>
        /// Reads the whole file at once (the file is not held open afterwards) and freezes the
        /// image, so it can be shown from any thread. Throws when the file cannot be read or decoded.
        /// </summary>
        public static BitmapSource LoadImageFromFile(string path)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
