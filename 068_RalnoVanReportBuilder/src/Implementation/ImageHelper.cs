using System;
using System.Drawing;
using System.IO;

namespace RalnoVan.ReportBuilder.Implementation
{
    public static class ImageHelper
    {
        /// <summary>
        /// Loads the picture into memory (the file is not kept open); null when the file cannot be read as an image.
        /// </summary>
        public static Image TryCreateImageFromFilePath(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                using (Image image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// A copy of the picture scaled to fit width x height with its aspect kept; null for no picture.
        /// </summary>
        public static Image CreateThumbnail(int width, int height, Image original)
        {
            if (original == null)
                return null;

            Size size = GetScaledSize(new Size(width, height), original.Size);
            Bitmap thumbnail = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (Graphics graphics = Graphics.FromImage(thumbnail))
            {
                graphics.DrawImage(original, 0, 0, thumbnail.Width, thumbnail.Height);
            }
            return thumbnail;
        }

        /// <summary>
        /// The largest size of the picture's aspect that fits into the bounds (larger or smaller than the picture).
        /// </summary>
        public static Size GetScaledSize(Size bounds, Size imageSize)
        {
            if (imageSize.Width <= 0 || imageSize.Height <= 0)
                return Size.Empty;

            double scale = Math.Min((double)bounds.Width / imageSize.Width, (double)bounds.Height / imageSize.Height);
            return new Size((int)Math.Round(imageSize.Width * scale), (int)Math.Round(imageSize.Height * scale));
        }
    }
}
