// Stand-in for SkiaSharp.Views.WPF (not served by any registry here): pixel copies between SkiaSharp bitmaps and WPF bitmaps.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SkiaSharp.Views.WPF
{
    public static class WPFExtensions
    {
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor(color.R, color.G, color.B, color.A);
        }

        /// <summary>A new 96-dpi premultiplied BGRA bitmap holding a copy of the pixels.</summary>
        public static WriteableBitmap ToWriteableBitmap(this SKBitmap skiaBitmap)
        {
            var info = new SKImageInfo(skiaBitmap.Width, skiaBitmap.Height, SKColorType.Bgra8888, SKAlphaType.Premul);
            var bitmap = new WriteableBitmap(info.Width, info.Height, 96, 96, PixelFormats.Pbgra32, null);
            bitmap.Lock();
            try
            {
                using (SKPixmap pixmap = skiaBitmap.PeekPixels())
                {
                    pixmap.ReadPixels(info, bitmap.BackBuffer, bitmap.BackBufferStride, 0, 0);
                }

                bitmap.AddDirtyRect(new Int32Rect(0, 0, info.Width, info.Height));
            }
            finally
            {
                bitmap.Unlock();
            }

            return bitmap;
        }

        /// <summary>A new premultiplied BGRA SkiaSharp bitmap holding a copy of the pixels.</summary>
        public static SKBitmap ToSKBitmap(this BitmapSource bitmapSource)
        {
            var info = new SKImageInfo(bitmapSource.PixelWidth, bitmapSource.PixelHeight, SKColorType.Bgra8888, SKAlphaType.Premul);
            var bitmap = new SKBitmap(info);
            BitmapSource source = bitmapSource.Format == PixelFormats.Pbgra32
                ? bitmapSource
                : new FormatConvertedBitmap(bitmapSource, PixelFormats.Pbgra32, null, 0);
            source.CopyPixels(new Int32Rect(0, 0, info.Width, info.Height), bitmap.GetPixels(), bitmap.ByteCount, bitmap.RowBytes);
            bitmap.NotifyPixelsChanged();
            return bitmap;
        }
    }
}
