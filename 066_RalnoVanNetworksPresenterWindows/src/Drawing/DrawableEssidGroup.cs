/*
 * Renders network groups for one channel band into a single DrawingVisual, one shape per member
 * access point in its group's colour. Two passes over the same groups share one
 * WifiDrawingContext: the first draws every member whose PHY type is not Ac, and the second draws
 * only the Ac members, so their shapes land on top. In both passes a member is drawn only when its
 * data context yields a channel with a positive centre frequency. Members of a group with its
 * connected flag set use the CurrentNetwork style.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows.Helpers;
using RalnoVan.Inssider.Windows.Views;

using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	public class DrawableEssidGroup : DrawableNetworkGroup
	{
		/// <summary>
		/// Enumerated once per pass, so it must yield the same groups both times; a lazily built
		/// sequence would be run twice.
		/// </summary>
		private readonly IEnumerable<INetworkDataGroup> _networkGroupHash;
		private readonly IGroupColorProvider _groupColorProvider;
		private readonly ChannelBand _selectedChannelBand;
		internal readonly INetworkDataProvider _networkDataProvider;

		public DrawableEssidGroup(IEnumerable<INetworkDataGroup> networkGroups, IGroupColorProvider groupColorProvider, ChannelBand selectedChannelBand, SolidColorBrush axesBackgroundBrush, SolidColorBrush axesLabelBrush)
		{
			_networkGroupHash = networkGroups;
			_groupColorProvider = groupColorProvider;
			_selectedChannelBand = selectedChannelBand;
			ItsAxisBackgroundBrush = axesBackgroundBrush;
			ItsAxisLabelBrush = axesLabelBrush;
		}

		protected override DrawingVisual BuildDrawingVisualForData(SizeParameters sizeParams)
		{
			var drawingContext = new WifiDrawingContext(ItsNetworkDrawingSizeInitializer);
			// Groups that are not connected get the Normal style in this pass but ForceRemote in
			// the second one.
			foreach (var networkGroup in _networkGroupHash)
			{
				foreach (var network in networkGroup.ItsMembers)
				{
					//draw normal line
					var dataContext = new DataContext()
					{
						ItsNetwork = network,
						ItsColor = _groupColorProvider.GetColorBrush(networkGroup),
						ItsRenderStyle = networkGroup.ItsMemberConnectedFlag ? RenderStyleEnum.CurrentNetwork : RenderStyleEnum.Normal,
						ItsChannelBand = _selectedChannelBand
					};
					// The null test comes first, and && short-circuits, so the centre frequency is
					// only read from a channel that exists.
					if (dataContext.ItsChannel != null && dataContext.ItsChannel.ItsCenterFreqMhz > 0 && network.ItsPhyTypeSettings.ItsPhyType != WlanPhyType.Ac)
					{
						dataContext.DrawUsingDrawingContext(drawingContext);
					}
				}
			}

			//Draw the 80 Mhz Link over the already drawn lines.  This prevents Neo shrouds (when applicable, 80 @ 36) from
			//obscuring 20 Mhz Lines.
			foreach (var networkGroup in _networkGroupHash)
			{
				foreach (var network in networkGroup.ItsMembers)
				{
					var dataContext = new DataContext()
					{
						ItsNetwork = network,
						ItsColor = _groupColorProvider.GetColorBrush(networkGroup),
						ItsRenderStyle = networkGroup.ItsMemberConnectedFlag ? RenderStyleEnum.CurrentNetwork : RenderStyleEnum.ForceRemote,
						ItsChannelBand = _selectedChannelBand
					};
					if (dataContext.ItsChannel != null && dataContext.ItsChannel.ItsCenterFreqMhz > 0 && network.ItsPhyTypeSettings.ItsPhyType == WlanPhyType.Ac)
					{
						dataContext.DrawUsingDrawingContext(drawingContext);
					}
				}
			}
			// The caller gets one visual from the shared context, holding the shapes of both
			// passes.
			return drawingContext.DrawingVisual;
		}
	}
}
