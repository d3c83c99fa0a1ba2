using System.Windows.Media;
using RalnoVan.Inssider.Drawing;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	/// <summary>
	/// The one visual a network graph's drawable draws its networks into, one after another (what is drawn later
	/// lies on top), in the units of the graph's size initializer: frequency (MHz) across, signal (dBm) up.
	/// Reading DrawingVisual ends the drawing.
	/// </summary>
	public class WifiDrawingContext
	{
		private readonly DrawingVisual _drawingVisual = new DrawingVisual();
		private DrawingContext _drawingContext;

		public WifiDrawingContext(NetworkDrawingSizeInitializer networkDrawingSizeInitializer)
		{
			ItsNetworkDrawingSizeInitializer = networkDrawingSizeInitializer;
			_drawingContext = _drawingVisual.RenderOpen();
		}

		public NetworkDrawingSizeInitializer ItsNetworkDrawingSizeInitializer { get; private set; }

		public DrawingContext ItsDrawingContext
		{
			get { return _drawingContext; }
		}

		public DrawingVisual DrawingVisual
		{
			get
			{
				if (_drawingContext != null)
				{
					_drawingContext.Close();
					_drawingContext = null;
				}
				return _drawingVisual;
			}
		}
	}
}
