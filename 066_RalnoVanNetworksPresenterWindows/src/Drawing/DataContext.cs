using System.Windows;
using System.Windows.Media;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using DrawingColor = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	/// <summary>
	/// One access point's line on a band graph: over its channel, from the bottom of the signal range up to its
	/// last signal, the sides sloping in by 2 MHz, as the other network graphs draw a network; outlined in its
	/// group's colour, the current network's filled with that colour at a tenth (as the Mac graphs fill).
	/// </summary>
	public class DataContext
	{
		public IAccessPoint ItsNetwork { get; set; }
		public DrawingColor ItsColor { get; set; }
		public RenderStyleEnum ItsRenderStyle { get; set; }
		public ChannelBand ItsChannelBand { get; set; }

		/// <summary>
		/// The network's channel (centre and width from its phy settings) when it is on the graph's band, else null.
		/// </summary>
		public Channel ItsChannel
		{
			get
			{
				PhyTypeSettings settings = ItsNetwork.ItsPhyTypeSettings;
				return settings.ChannelBand != ItsChannelBand ? null
					: new Channel(settings.BeaconChannel, ChannelConverter.ChannelToCenterFrequencyMhz(settings), ChannelConverter.ChannelToChannelWidthMhz(settings));
			}
		}

		public void DrawUsingDrawingContext(WifiDrawingContext drawingContext)
		{
			Channel channel = ItsChannel;
			double floor = drawingContext.ItsNetworkDrawingSizeInitializer.ItsMinDb;
			double signal = ItsNetwork.ItsRssiData.ItsLastReadRssi;
			var line = new PathFigure(new Point(channel.ItsMinFreqMhz, floor), new[] { new PolyLineSegment(new[]
			{
				new Point(channel.ItsMinFreqMhz + 2, signal), new Point(channel.ItsMaxFreqMhz - 2, signal), new Point(channel.ItsMaxFreqMhz, floor)
			}, true) }, false);
			Brush fill = ItsRenderStyle == RenderStyleEnum.CurrentNetwork ? DrawingColor.FromArgb(26, ItsColor.R, ItsColor.G, ItsColor.B).ToFrozenSolidBrush() : null;
			drawingContext.ItsDrawingContext.DrawGeometry(fill, new Pen(ItsColor.ToFrozenSolidBrush(), 2), new PathGeometry(new[] { line }));
		}
	}
}
