using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.Inssider.Drawing;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	public abstract partial class DrawableNetworkGroup
	{
		/// <summary>
		/// The caller's sizing: the size initializer whose units the visual is drawn in, and the band whose
		/// frequencies span the bitmap.
		/// </summary>
		public void SetNetworkDrawingSize(NetworkDrawingSizeInitializer networkDrawingSizeInitializer, ChannelBand channelBand)
		{
			ItsNetworkDrawingSizeInitializer = networkDrawingSizeInitializer;
			ItsChannelBand = channelBand;
		}

		/// <summary>
		/// The subclass's visual at sp's size: the size initializer's frequency range of ItsChannelBand across
		/// the width, its signal range up the height. The shapes take the scale, their outlines keep their width
		/// in pixels. No area: no bitmap.
		/// </summary>
		public BitmapSource GetBitmap(SizeParameters sp)
		{
			if (sp.ItsWidth <= 0 || sp.ItsHeight <= 0)
			{
				return null;
			}
			NetworkDrawingSizeInitializer sizes = ItsNetworkDrawingSizeInitializer;
			double minMhz = sizes.GetMinFreqMhzForBand(ItsChannelBand);
			double pixelsPerMhz = sp.ItsWidth / (sizes.GetMaxFreqMhzForLocale(ItsChannelBand) - minMhz);
			double pixelsPerDb = sp.ItsHeight / (sizes.ItsMaxDb - sizes.ItsMinDb);
			var unitsToPixels = new MatrixTransform(pixelsPerMhz, 0, 0, -pixelsPerDb, -minMhz * pixelsPerMhz, sizes.ItsMaxDb * pixelsPerDb);
			var visual = new DrawingVisual();
			using (DrawingContext drawingContext = visual.RenderOpen())
			{
				foreach (GeometryDrawing shape in BuildDrawingVisualForData(sp).Drawing.Children.OfType<GeometryDrawing>())
				{
					drawingContext.DrawGeometry(shape.Brush, shape.Pen, new GeometryGroup { Children = { shape.Geometry }, Transform = unitsToPixels });
				}
			}
			var bitmap = new RenderTargetBitmap(sp.ItsWidth, sp.ItsHeight, sp.ItsDpiX, sp.ItsDpiY, PixelFormats.Pbgra32);
			bitmap.Render(visual);
			bitmap.Freeze();
			return bitmap;
		}
	}
}
