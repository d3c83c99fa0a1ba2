using System;
using System.Drawing;
using System.Text;
using RalnoVan.ReportBuilder.Implementation;

namespace RalnoVan.ReportBuilder
{
    public static class Util
    {
        /// <summary>
        /// A time stamp no other call returns, for naming saved images.
        /// </summary>
        public static string GetDateStamp()
        {
            return DateStampProvider.GetDateStamp();
        }

        public static Image DownScaleImage(int width, int height, Image image)
        {
            return ImageHelper.CreateThumbnail(width, height, image);
        }

        public static Size ScaleToFit(Size bounds, Size imageSize)
        {
            return ImageHelper.GetScaledSize(bounds, imageSize);
        }

        /// <summary>
        /// The table as text for the clipboard: cells separated by tabs, rows by new lines; an empty string for no
        /// table.
        /// </summary>
        public static string TableToText(string[][] table)
        {
            if (table == null)
                return string.Empty;

            StringBuilder text = new StringBuilder();
            foreach (string[] row in table)
            {
                text.Append(string.Join("\t", row ?? new string[0])).Append(Environment.NewLine);
            }
            return text.ToString();
        }
    }
}
