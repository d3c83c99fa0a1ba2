using RalnoVan.NetworksPresenter.Windows.Interfaces;
using SkiaSharp;
using SkiaSharp.Views.WPF;
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using BB = System.Drawing.Brush;


namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class BitmapDrawableData : IDrawableData
    {
        public BB ItsBrush { get; set; }

        private readonly float[,] _data;

        public BitmapDrawableData(float[,] data)
        {
            _data = data;
        }

        public BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
            return GetBitmapInternal(sizeParameters);
        }


        private BitmapSource GetBitmapInternal(SizeParameters info)
        {
            // The first array index is x (column) and the second is y (row).
            int width = _data.GetLength(0);
            int height = _data.GetLength(1);

            // An empty grid gives null rather than a zero-sized bitmap.
            if (width == 0 || height == 0)
            {
                return null;
            }

            SKBitmap skBitmap = new SKBitmap(width, height, SKColorType.Bgra8888, SKAlphaType.Premul);
            try
            {

                IntPtr pixelsAddr = skBitmap.GetPixels();
                unsafe
                {
                    byte* pixels = (byte*)pixelsAddr.ToPointer();
                    // Rows can be padded, so each row start uses RowBytes rather than width times
                    // four.
                    int rowBytes = skBitmap.RowBytes;

                    for (int y = 0; y < height; y++)
                    {
                        byte* row = pixels + (y * rowBytes);
                        for (int x = 0; x < width; x++)
                        {
                            int pixelIndex = x * 4;
                            // Rows are read in reverse so the grid's y = 0 ends up on the bottom
                            // row of the image. Each float holds a whole packed ARGB value as an
                            // int (negative once the alpha byte is set), so it is cast to int and
                            // then to uint before it is split into bytes.
                            uint color = (uint)(int)_data[x, height - y - 1];

                            // Write in BGRA format for Skia
                            row[pixelIndex + 0] = (byte)(color); //blue
                            row[pixelIndex + 1] = (byte)(color >> 8); //green
                            row[pixelIndex + 2] = (byte)(color >> 16); //red
                            row[pixelIndex + 3] = (byte)(color >> 24); //alpha
                        }
                    }
                }
                // Tells Skia the pixel memory was written directly before the bitmap is converted.
                skBitmap.NotifyPixelsChanged();

                WriteableBitmap wb = skBitmap.ToWriteableBitmap();

                // Freezing makes the bitmap readable from other threads and lets it be shared
                // across renders.
                wb.Freeze();

                return wb;

            }
            finally
            {
                if (skBitmap != null)
                {
                    // The Skia bitmap is always disposed; the returned WriteableBitmap does not
                    // depend on it.
                    skBitmap.Dispose();
                }
            }
        }
    }
}
