/*
 * Converts between WPF controls and System.Drawing images. A control is rendered to a 32-bit
 * bitmap at its laid-out size, or at the requested size after forcing layout, passed through a BMP
 * stream, then scaled onto a new bitmap of the requested size. The reverse path saves a drawing
 * image into a stream that a WPF BitmapImage decodes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Controls;

namespace RalnoVan.Helper
{
    public static class ControlHelper
    {
        public static System.Drawing.Image ControlToSystemDrawingImage(this Control control, int width, int height)
        {
            System.Windows.Size desiredSize = new System.Windows.Size((double)width, (double)height);
            if (control.ActualWidth >= 1 && control.ActualHeight >= 1)
            {
                desiredSize = new System.Windows.Size(control.ActualWidth, control.ActualHeight);
            }
            else
            {
                control.Measure(desiredSize);
                control.Arrange(new Rect(desiredSize));
                // Invoking an empty delegate at ContextIdle priority lets the dispatcher finish
                // pending layout and render work first, so the control is drawn in its arranged
                // state.
                Application.Current.Dispatcher.Invoke(new System.Action(delegate { }), DispatcherPriority.ContextIdle, null);
            }

            var renderBitmap = new RenderTargetBitmap((int)desiredSize.Width, (int)desiredSize.Height, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
            renderBitmap.Render(control);

            Bitmap image;
            using (MemoryStream stream = new MemoryStream())
            {
                BitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                encoder.Save(stream);
                // A bitmap read from a stream needs that stream while it lives, so it is copied
                // before the stream closes.
                using (Bitmap streamBitmap = new Bitmap(stream))
                    image = new Bitmap(streamBitmap);
            }
            // Scales to the requested size: a control laid out at 200x100 and asked for 50x25 is
            // drawn shrunk into 50x25.
            Bitmap bit = new Bitmap(width, height);
            var g = Graphics.FromImage(bit);
            g.DrawImage(image, 0, 0, width, height);
            return bit;
        }

        public static BitmapImage DrawingImageToControlsImage(this System.Drawing.Image image)
        {
            BitmapImage ret = new BitmapImage();
            MemoryStream ImageMemStream = new MemoryStream();
            image.Save(ImageMemStream, image.RawFormat);
            // Rewinds after saving so the BitmapImage decodes from the start of the stream.
            ImageMemStream.Seek(0, SeekOrigin.Begin);
            ret.BeginInit();
            ret.StreamSource = ImageMemStream;
            ret.EndInit();
            return ret;
        }
    }
}
