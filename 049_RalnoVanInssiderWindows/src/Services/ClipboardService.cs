/*
 * Copies a WPF element as an image, or table text with an optional image, to the system clipboard.
 * Both public methods build the image through CreateScreenShot, which renders the element at its
 * current size. Both swallow COMException from the clipboard, so a locked clipboard leaves the
 * clipboard unchanged.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Inssider.Windows.Services;

namespace RalnoVan.Inssider.Windows.Services
{
    public class ClipboardService
    {
        public static void CopyImageToClipboard(System.Windows.FrameworkElement element)
        {
            try
            {
                // The screenshot is taken inside the try, but only COMException is caught, so a
                // bitmap failure such as a zero-size element still propagates.
                BitmapSource screenShot = CreateScreenShot(element);

                System.Windows.Clipboard.SetImage(screenShot);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // COM Exceptions are expected when copying images. We do not know which process has the clipboard locked, so
                // let the user click copy again.
            }
        }

        public static void CopyTableToClipboard(string tableData, System.Windows.FrameworkElement element = null)
        {
            // One data object carries both formats, so a paste target picks text or image from a
            // single clipboard entry.
            System.Windows.DataObject dataObject = new System.Windows.DataObject();

            if (element != null)
            {
                dataObject.SetImage(CreateScreenShot(element));
            }

            dataObject.SetText(tableData);

            try
            {
                System.Windows.Clipboard.SetDataObject(dataObject);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Another process may have the clipboard locked, so let the user click copy again.
            }
        }

        private static BitmapSource CreateScreenShot(System.Windows.FrameworkElement source)
        {
            double width = source.ActualWidth;
            double height = source.ActualHeight;

            // At 96 DPI one pixel equals one device-independent unit, and sizes are truncated, so
            // 200.7 by 100.3 gives a 200 by 100 bitmap.
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)width, (int)height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                // Painting a VisualBrush into a rectangle at the origin draws the element at the
                // bitmap's top-left, whatever its offset within its parent.
                context.DrawRectangle(new VisualBrush(source), null, new System.Windows.Rect(new System.Windows.Point(), new System.Windows.Size(width, height)));
            }

            bmp.Render(drawingVisual);

            return bmp;
        }
    }
}
