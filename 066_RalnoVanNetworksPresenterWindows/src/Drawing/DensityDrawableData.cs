/*
 * Converts a two-dimensional float grid into a WPF Bgra32 bitmap at the DPI given in the size
 * parameters. GetBitmap hands off to Drawit, which reads the first array dimension as pixel
 * columns and the second as pixel rows.
 */
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using System.Windows.Media.Imaging;
using Brush = System.Drawing.Brush;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class DensityDrawableData : IDrawableData
    {
        readonly float[,] _data;
        private Brush _brush;
        
        public Brush ItsBrush
        {
            get { return _brush; }
            set { _brush = value; }
        }

        public DensityDrawableData(float[,] data)
        {
            _data = data;
        }

        public BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
            return Drawit(sizeParameters);
        }

        private BitmapSource Drawit(SizeParameters sp)
        {
            int numberOfMHzStep = _data.GetLength(0);
            int numberOfTime = _data.GetLength(1);

            int width = numberOfMHzStep;
            int height = numberOfTime;
            // An empty grid in either dimension yields null instead of a bitmap, so callers must
            // check the result.
            if (width == 0 || height == 0)
            {
                return null;
            }

            var pixels = new byte[width * height * 4];

            for (int h = 0; h < height; h++)
            {
                for (int w = 0; w < width; w++)
                {
                    // Four bytes per pixel, laid out row by row: with width 3, pixel h=1, w=2
                    // starts at 1*12 + 2*4 = 20.
                    int index = h * width * 4 + w * 4;
                    // Rows are flipped so the last time index is drawn at the top. Each float holds
                    // a packed ARGB int (negative once alpha is set), cast to int and then to uint.
                    uint color = (uint)(int)_data[w, (height - h - 1)];
                    // Writing the lowest byte first puts blue, green, red, then alpha in the byte
                    // order Bgra32 expects.
                    pixels[index + 0] = (byte)color;
                    pixels[index + 1] = (byte)(color >> 8);
                    pixels[index + 2] = (byte)(color >> 16);
                    pixels[index + 3] = (byte)(color >> 24);
                }
            }

            // The stride is one row of bytes, which is the width times 4.
            return BitmapSource.Create(width, height, sp.ItsDpiX, sp.ItsDpiY, System.Windows.Media.PixelFormats.Bgra32, null, pixels, width * 4);
        }
    }
}
