/*
 * Renders a vertical utilization axis into a bitmap. The axis has a rotated label, one axis line,
 * and a percentage label for each value, placed by mapping minValue..maxValue linearly onto the
 * space above a reserved bottom strip. The constructor fixes the alignment, values, range, strip
 * height and font size. GetBitmap then draws the label, line and values into one DrawingVisual and
 * rasterizes it at the requested size and DPI. Left alignment puts the line and text on the right
 * edge; Right and any other value put them on the left edge.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Services;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    /// <summary>
    /// Draws the utilization Y axis of the graph control.
    /// </summary>
    public class YAxisUtilizationDrawableData: IDrawableData
    {
        /// <summary>
        /// Holds the caller's list reference. Values are formatted with P0, so 0.5 is shown as
        /// fifty percent in the current culture's style.
        /// </summary>
        private readonly List<float> valueList;

        private readonly float minValue;
        private readonly float maxValue;
        private readonly NetworkGraphYAxisAlignmentEnum alignment;
        /// <summary>
        /// Pixel height kept free at the bottom, below the position of minValue.
        /// </summary>
        private readonly int itsYAxisHeight;
        /// <summary>
        /// The constructor never sets this, so it holds 0 and the axis line runs to the top edge of
        /// the bitmap.
        /// </summary>
        private readonly int itsBarGraphTopYOffSet;

        private SolidColorBrush itsHashTickBrush;

        private readonly string label;

        private float itsFontSize;
        /// <summary>
        /// Used only for the rotated label; the value texts use itsTypeface77.
        /// </summary>
        private readonly Typeface Robotolight = new Typeface("Calibri");
        private readonly Typeface itsTypeface77;


        /// <summary>
        /// Constructor for the utilization Y axis.
        /// </summary>
        public YAxisUtilizationDrawableData(NetworkGraphYAxisAlignmentEnum yAxisAlignment, List<float> yAxisDescriptorList, float minValue, float maxValue, int xAxisHeight, double scalingFactor, string label = null)
        {
            alignment = yAxisAlignment;
            valueList = yAxisDescriptorList;
            this.minValue = minValue;
            this.maxValue = maxValue;
            // Truncated toward zero, e.g. xAxisHeight 30 at scalingFactor 1.5 gives 45.
            itsYAxisHeight = (int)(xAxisHeight * scalingFactor);

            // Must run before any drawing, because the brush colors the pen and every text.
            SetColor();

            // 14 at scale 1, e.g. 21 at scale 1.5.
            itsFontSize = (float) (14 * scalingFactor);
            this.label = label;

            itsTypeface77 = new Typeface(new FontFamily("Calibri"), Inssider.Resources.RalnoVanFontResources.CalibriStyle,Inssider.Resources.RalnoVanFontResources.CalibriWeight,Inssider.Resources.RalnoVanFontResources.CalibriStretch); 
        }


        /// <summary>
        /// Sets the brush used for the hash ticks and the text.
        /// </summary>
        private void SetColor()
        {
            itsHashTickBrush = StaticColorService.ColorToSolidColorBrush(StaticColorService.ItsDefaultAxisColor);
        }


        /// <summary>
        /// Gets an image that can be rendered into a Drawing Engine.
        /// </summary>
        /// <param name="sizeParameters"></param>
        public BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
            int Width = sizeParameters.ItsWidth;
            int Height = sizeParameters.ItsHeight;

            // RenderTargetBitmap needs positive dimensions, so an empty area yields null instead
            // of a bitmap.
            if (Height <= 0)
                return null;
            if (Width <= 0)
                return null;

            DrawingVisual _DrawingVisual = new DrawingVisual();
            using (DrawingContext _DrawingContext = _DrawingVisual.RenderOpen())
            {
                // The stroke width is fixed at 1 and does not follow scalingFactor.
                Pen HashTickPen = new Pen(itsHashTickBrush, 1.0);
                // All three drawings share one visual. Later calls paint over earlier ones where
                // they overlap.
                DrawText(sizeParameters, _DrawingContext);
                DrawHashTicks(sizeParameters, _DrawingContext, HashTickPen);
                DrawValues(sizeParameters, _DrawingContext);
            }

            RenderTargetBitmap image = new RenderTargetBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight,
                                                              sizeParameters.ItsDpiX, sizeParameters.ItsDpiY,
                                                              PixelFormats.Pbgra32);
            image.Render(_DrawingVisual);
            return image;
        }

        /// <summary>
        /// Draws the label rotated along the axis to the drawing surface 
        /// </summary>
        /// <param name="sizeParameters"></param>
        /// <param name="DrawingContext"></param>
        private void DrawText(SizeParameters sizeParameters, DrawingContext DrawingContext)
        {
            if (label == null)
                return;
            FormattedText XAxisDescriptorText = new FormattedText(
                                                label, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, Robotolight,
                                                itsFontSize, itsHashTickBrush);
            // A 270 degree turn about the origin maps a drawn point (x, y) to (y, -x) on screen.
            // The text then reads bottom to top, and a negative x is needed to land inside the
            // bitmap.
            RotateTransform rotateTransform = new RotateTransform(270, 0, 0);
            DrawingContext.PushTransform(rotateTransform);
            // Center the text along the rotated axis
            double x = itsYAxisHeight + (sizeParameters.ItsHeight - itsYAxisHeight - XAxisDescriptorText.Width) / 2 - sizeParameters.ItsHeight;
            // Example: height 300, reserve 45 and text width 100 give x = -177.5. The text then
            // spans screen Y 177.5 up to 77.5, centered on 127.5, the middle of the 255 pixels
            // above the reserve.
            double y = 6;
            DrawingContext.DrawText(XAxisDescriptorText, new Point(x, y));
            // Pop removes the rotation so the line and values drawn afterwards are upright.
            DrawingContext.Pop();
        }

        /// <summary>
        /// Draws the values from the valueList to the drawing surface 
        /// </summary>
        /// <param name="sizeParameters"></param>
        /// <param name="DrawingContext"></param>
        private void DrawValues(SizeParameters sizeParameters, DrawingContext DrawingContext)
        {               
            // Pixels per unit of value. With height 300, reserve 45 and range 0..1, this is 255.
            float ItsScaleFactor = (sizeParameters.ItsHeight - itsYAxisHeight)/(maxValue - minValue);
            double ItsLocation;
            FormattedText XAxisDescriptorText;
            foreach (float XAxisDescriptor in valueList)
            {
                {
                    // Y grows downward, so minValue lands at the reserve's top edge (255 in the
                    // example) and maxValue at 0. A value of 0.5 lands at 300 - 45 - 127.5 =
                    // 127.5.
                    ItsLocation = sizeParameters.ItsHeight - itsYAxisHeight - ((XAxisDescriptor - minValue) * ItsScaleFactor);
                    XAxisDescriptorText = new FormattedText(
                                                string.Format ("{0:P0}", XAxisDescriptor), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, itsTypeface77,
                                                itsFontSize, itsHashTickBrush);
                }

                DrawText(sizeParameters, DrawingContext, XAxisDescriptorText, itsTypeface77, ItsLocation);
            }
        }

        /// <summary>
        /// Draws the text of the text item passed as a parameter.
        /// Will ignore vertical text alignment and always center the text vertically. 
        /// </summary>
        /// <param name="sizeParameters"></param>
        /// <param name="DrawingContext"></param>
        /// <param name="XAxisDescriptorText"></param>
        /// <param name="Typeface"></param>
        /// <param name="ItsLocation"></param>
        internal void DrawText(SizeParameters sizeParameters, DrawingContext DrawingContext, FormattedText XAxisDescriptorText, Typeface Typeface, double ItsLocation)
        {
            // Shifts up by half the text height so the text's middle sits on the value's position.
            double y = ItsLocation - XAxisDescriptorText.Height / 2;
            double x;

            switch (alignment)
            {
                case NetworkGraphYAxisAlignmentEnum.Left:
                    // Right-aligns the text 5 pixels in from the right edge, beside the axis line
                    // drawn at ItsWidth.
                    x = sizeParameters.ItsWidth - 5 - XAxisDescriptorText.Width;
                    break;
                case NetworkGraphYAxisAlignmentEnum.Right:
                default:
                    // Left-aligns the text 5 pixels from the left edge, beside the axis line at x
                    // = 0.
                    x = 5;
                    break;
            }

            Point TextPoint = new Point(x, y);

            DrawingContext.DrawText(XAxisDescriptorText, TextPoint);
        }

        /// <summary>
        /// Draws one vertical axis line from the bottom of the value range up to
        /// itsBarGraphTopYOffSet; it draws no per-value ticks.
        /// </summary>
        internal void DrawHashTicks(SizeParameters sizeParameters, DrawingContext DrawingContext, Pen HashTickPen)
        {
            switch (alignment)
            {
                case NetworkGraphYAxisAlignmentEnum.Left:
                    int XStart = sizeParameters.ItsWidth;
                    int YStart = sizeParameters.ItsHeight - itsYAxisHeight;
                    Point HashTickStart = new Point(XStart, YStart);

                    int YEnd = itsBarGraphTopYOffSet;
                    Point HashTickEnd = new Point(XStart, YEnd);

                    DrawingContext.DrawLine(HashTickPen, HashTickStart, HashTickEnd);
                    break;
                case NetworkGraphYAxisAlignmentEnum.Right:
                default:
                    // Switch sections share one scope, so the variables declared in the Left
                    // section are reused here by plain assignment.
                    XStart = 0;
                    YStart = sizeParameters.ItsHeight - itsYAxisHeight;
                    Point MinHashTickStart = new Point(XStart, YStart);

                    YEnd = itsBarGraphTopYOffSet;
                    HashTickEnd = new Point(XStart, YEnd);

                    DrawingContext.DrawLine(HashTickPen, MinHashTickStart, HashTickEnd);
                    break;
            }
        }

    }
}
