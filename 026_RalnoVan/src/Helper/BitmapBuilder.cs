using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace RalnoVan.Helper
{
    public static class BitmapBuilder
    {
        /// <summary>
        /// Builds a 32-bit ARGB bitmap from pixels[x, y], each an ARGB colour as an int.
        /// </summary>
        public static Bitmap BuildFastBitmap(int[,] pixels)
        {
            int width = pixels.GetLength(0);
            int height = pixels.GetLength(1);
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                var row = new int[width];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        row[x] = pixels[x, y];
                    }

                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, width);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            return bitmap;
        }
    }
}
