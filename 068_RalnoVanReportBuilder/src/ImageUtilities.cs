/*
 * Resizes GDI+ images with high-quality bicubic interpolation and computes fitted sizes.
 * ScaleImage stretches to an exact size, ScaleImageProportionally keeps the aspect ratio within a
 * maximum box, and ScaleToBounds applies the same fitting rule but returns only a Size. Each
 * drawing method returns a new Bitmap and leaves the source image unchanged.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RalnoVan.ReportBuilder
{
    public class ImageUtilities
    {
        public static Image ScaleImage (int width, int height, Image img)
        {
            // Draws the whole source into the exact target rectangle, so a different aspect ratio
            // distorts the picture.
            Bitmap bmp = new Bitmap (width, height);
            Graphics gfx = Graphics.FromImage (bmp);
            gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gfx.DrawImage (img, 0, 0, width, height);
            gfx.Dispose ();
            return bmp;
        }

        public static Image ScaleImageProportionally (int maxWidth, int maxHeight, Image img)
        {
            var originalWidth = img.Width;
            var originalHeight = img.Height;

            // Images already inside both limits keep their original size, so this method only
            // shrinks and never enlarges.
            int newWidth = originalWidth, newHeight = originalHeight;
            if (originalWidth > maxWidth)
            {
                var scale = (float)maxWidth / img.Width;
                newHeight = (int)(img.Height * scale);
                newWidth = (int) (img.Width * scale);
            }
            // Checks the height after any width scaling. For example, 800x600 into 400x400 becomes
            // 400x300 and stops here, while 200x600 skips the width step and becomes 133x400.
            if (newHeight > maxHeight)
            {
                var scale = (float) maxHeight/img.Height;
                newHeight = (int) (img.Height*scale);
                newWidth = (int) (img.Width * scale);
            }

            Bitmap bmp = new Bitmap (newWidth, newHeight);
            Graphics gfx = Graphics.FromImage (bmp);
            gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gfx.DrawImage (img, 0, 0, newWidth, newHeight);
            gfx.Dispose ();
            return bmp;
        }

        public static Size ScaleToBounds (Size bounds, Size size)
        {
            float scaleRatio = 1.0f;
            if (size.Width > bounds.Width)
                scaleRatio = (float) bounds.Width/(float) size.Width;
            // Tests the already-scaled height. For example, 300x150 into 100x100 gives ratio 1/3
            // and then 100x50, which fits, so the height branch is skipped.
            if (size.Height*scaleRatio > bounds.Height)
                scaleRatio = (float) bounds.Height/(float) size.Height;
            return new Size ((int) (size.Width*scaleRatio), (int) (size.Height*scaleRatio));
        }
    }
}
