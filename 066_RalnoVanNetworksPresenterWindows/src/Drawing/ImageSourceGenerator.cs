/*
 * Stacks several bitmaps into one frozen bitmap. Each non-null source is placed in the same
 * rectangle inside a DrawingGroup, the group is drawn into a visual, and the visual is rendered at
 * the scaled pixel size. Later bitmaps in the list cover earlier ones wherever they are opaque.
 */
using RalnoVan.NetworksPresenter.Windows.Helpers;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public static class ImageSourceGenerator
    {
        public static RenderTargetBitmap ComposeCompositeBitmap(List<BitmapSource> bitmapList, SizeParameters sp, Rect rect)
        {
            if (sp.ItsWidth <= 0 || sp.ItsHeight <= 0 || bitmapList == null)
            {
                return null;
            }

            try
            {
                DrawingGroup drawingGroup = new DrawingGroup();
                DrawingVisual drawingVisual = new DrawingVisual();

                foreach (BitmapSource bitmap in bitmapList)
                {
                    if (bitmap == null) { continue; }
                    // Every image gets the same rect, so the layers line up exactly.
                    ImageDrawing image = new ImageDrawing(bitmap, new Rect(rect.X, rect.Y, rect.Width, rect.Height));
                    drawingGroup.Children.Add(image);
                }

                DrawingImage drawingImage = new DrawingImage(drawingGroup);
                using (DrawingContext drawingVisualContext = drawingVisual.RenderOpen())
                {
                    // The whole group is drawn as one image stretched into rect.
                    drawingVisualContext.DrawImage(drawingImage, rect);
                }

                RenderTargetBitmap compositeBitmap = new RenderTargetBitmap(sp.ItsWidth, sp.ItsHeight, sp.ItsDpiX, sp.ItsDpiY, PixelFormats.Pbgra32);
                compositeBitmap.Render(drawingVisual);
                // Freezing makes the bitmap read-only, so it can be shared across threads.
                compositeBitmap.Freeze();
                return compositeBitmap;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine($"Exception occurred: {ex.Message}");
                Console.WriteLine(ex.StackTrace);
            }

            return null;
        }
    }
}
