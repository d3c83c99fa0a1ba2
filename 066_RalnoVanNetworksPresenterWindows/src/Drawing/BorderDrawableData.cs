/*
 * Draws a rectangular outline the size of the requested bitmap into a WPF RenderTargetBitmap,
 * using a brush looked up once from the application resources when the object is built. The class
 * is exported through MEF as an IDrawableData, and GetBitmap simply hands the size parameters to
 * GetBorder, which does the drawing.
 */
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    [Export(typeof(IDrawableData))]
    public class BorderDrawableData : IDrawableData
    {

        public Brush ItsBrush { get; set; }

        #region Constructors
        public BorderDrawableData()
        {
            // Retrieve the value from the resources...
            ItsBrush = (SolidColorBrush)Application.Current.TryFindResource("_graphBorderColor");
            if (ItsBrush != null)
            {
                // A frozen brush can no longer change and can be used from other threads; it is
                // frozen only when the lookup found something.
                ItsBrush.Freeze();
            }
        }
        #endregion //Constructors

        #region Public Methods

        public BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
            return GetBorder(sizeParameters);
        }
        #endregion //Public Methods

        #region Private Methods
        private RenderTargetBitmap GetBorder(SizeParameters sizeParameters)
        {
            // Five points, with the first repeated at the end, close the loop; for width 100 and
            // height 50 the four segments run (0,0)→(100,0)→(100,50)→(0,50)→(0,0).
            var points = new Point[] { 
            new Point(0, 0),
            new Point(sizeParameters.ItsWidth , 0),
            new Point(sizeParameters.ItsWidth, sizeParameters.ItsHeight),
            new Point(0 ,sizeParameters.ItsHeight ),
            new Point(0, 0)
            };
            DrawingVisual drawing = new DrawingVisual();
            using (DrawingContext drawingContext = drawing.RenderOpen())
            {
                var pen = new Pen(ItsBrush, 2);
                // Stops at Length - 1 because each step joins point i to point i + 1.
                for (int i = 0; i < points.Length - 1; i++)
                {
                    drawingContext.DrawLine(pen, points[i], points[i + 1]);
                }
            }
            // The drawing context must be closed by the using block before Render, because closing
            // it commits the lines to the visual.
            var target = new RenderTargetBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, sizeParameters.ItsDpiX, sizeParameters.ItsDpiY, PixelFormats.Pbgra32);
            target.Render(drawing);
            return target;
        }   
        #endregion //Private Methods
    }
}
