/*
 * A WPF user control for the capture navigator event graph. At construction it builds and stores a
 * custom hand cursor from a PNG resource, and it forwards mouse clicks to its view model. Clicking
 * a Wi-Fi event annotation border passes that border's data context to the view model. Clicking
 * the chart surface converts the mouse position into a time and a channel through the chart axes.
 * The view model is the control's DataContext, imported through MEF, and both click handlers rely
 * on it being set.
 */
using System.Windows;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using SciChart.Charting.Visuals;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using System;
using System.Windows.Media.Media3D;
using System.Drawing.Imaging;
using System.IO;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for CaptureNavigatorEventGraphView.xaml
    /// </summary>
    [Export]
    public partial class CaptureNavigatorEventGraphView : UserControl
    {
        #region Construction
        
        public CaptureNavigatorEventGraphView()
        {
            InitializeComponent();
            // Runs after InitializeComponent; if loading the image fails, the error is logged and
            // _handClick stays null.
            _SetupCursors();
        }
        #endregion Construction

        #region Cursor
        private const string _cursorHand = "hand_grab_70_70.png";
        private Cursor _handClick;
        private void _SetupCursors()
        {
            try
            {
                // The pack URI is built from this assembly's name, so the image resolves as a
                // resource of this assembly under Resources/Images.
                BitmapImage imgCursor = new BitmapImage(new Uri("/" + GetType().Assembly.GetName().Name + ";component/Resources/Images/" + _cursorHand, UriKind.RelativeOrAbsolute));
                _handClick = CreateCursor(imgCursor, ImageFormat.Png);
            }
            catch (Exception e)
            {
                LogService.Error("Exception while trying to set the hand grab icon for capture navigation selector: {0}", e.Message);
            }
        }

        /// <summary>
        /// Renders the image into a bitmap, encodes it as PNG and wraps that PNG in an in-memory
        /// .cur file holding a single image; the hotspot defaults to the top-left corner.
        /// </summary>
        public static Cursor CreateCursor(BitmapImage imageSource, ImageFormat format, int hotspotX = 0, int hotspotY = 0)
        {
            DrawingVisual Visual = new DrawingVisual();

            using (DrawingContext dc = Visual.RenderOpen())
            {
                // The image is always drawn scaled to 50 by 50 units, while the render target
                // takes the source's own Width and Height, so any area beyond 50 stays
                // transparent.
                dc.DrawImage(imageSource, new Rect(0, 0, 50, 50));
                dc.Close();
            }

            RenderTargetBitmap bmp = new RenderTargetBitmap((int)imageSource.Width, (int)imageSource.Height, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(Visual);

            using (MemoryStream ms = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bmp));
                encoder.Save(ms);
                byte[] bytes = ms.ToArray();

                int len = bytes.GetLength(0);

                using (MemoryStream cur = new MemoryStream())
                {
                    // A six-byte header (reserved, type 2 for cursor, one image) and a 16-byte
                    // entry come first, so the PNG data starts at 6 + 16 = 22, the 0x16 offset
                    // written below.
                    cur.Write(BitConverter.GetBytes((short)0), 0, 2); //reserved
                    cur.Write(BitConverter.GetBytes((short)2), 0, 2); //type //2 == Cursor
                    cur.Write(BitConverter.GetBytes((short)1), 0, 2); //count
                    cur.WriteByte(32); //width
                    cur.WriteByte(32); //height
                    cur.WriteByte(0); //colors
                    cur.WriteByte(0); //reserved
                    cur.Write(BitConverter.GetBytes((short)hotspotX), 0, 2); //hotspotx
                    cur.Write(BitConverter.GetBytes((short)hotspotY), 0, 2); //hotspoty
                    cur.Write(BitConverter.GetBytes(len), 0, 4); //theLength of the actual datacursor
                    cur.Write(BitConverter.GetBytes(0x16), 0, 4); //offset

                    cur.Write(bytes, 0, len);
                    // Rewinds so the Cursor reads the file from its first byte.
                    cur.Seek(0, SeekOrigin.Begin);

                                        return new System.Windows.Input.Cursor(cur);
                }
            }
        }
        #endregion Cursor

        #region Properties
            /// <summary>
            /// MEF's import goes through the setter into DataContext; the getter returns null if
            /// DataContext holds another type.
            /// </summary>
            [Import]
            private CaptureNavigatorEventGraphViewModel ItsViewModel { get { return DataContext as CaptureNavigatorEventGraphViewModel; } set { DataContext = value; } }
        #endregion Properties

        #region Events
        private void OnClickWiFiEventAnnotation(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            if (border != null)
            {
                // The cast throws if the border's data context is not a
                // WiFiEventsAnnotationsViewModel; the annotation is set before OnClickedEventIcon
                // runs.
                ItsViewModel.ItsClickedWiFiEventAnnotation = (WiFiEventsAnnotationsViewModel)border.DataContext;
                ItsViewModel.OnClickedEventIcon();
            }
        }
        private void OnClickEventGraphSurface(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to the chart surface, so the axes can map X to a
            // DateTime and Y to a numeric channel value.
            var screenLoc = e.GetPosition(EventsTimeGraphSurface);
            var timeVal = (DateTime)EventsTimeGraphXAxis.GetDataValue(screenLoc.X);
            var channelVal = (double)EventsTimeGraphYAxis.GetDataValue(screenLoc.Y);
            ItsViewModel.MoveCaptureSelectorTimeframeWindow(timeVal, channelVal);
        }
        #endregion Events
    }
}
