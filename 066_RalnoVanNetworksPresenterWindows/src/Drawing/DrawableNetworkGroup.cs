/*
 * Abstract base for drawables that render network groups: it keeps per-drawing settings such as
 * the size initializer, band, y-axis alignment, axis brushes, descriptor lists and top margin, and
 * each subclass builds the DrawingVisual.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Helpers;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	public abstract partial class DrawableNetworkGroup : IDrawableData
	{
		private double _renderWidth;
		private float _renderScale;

		protected NetworkDrawingSizeInitializer ItsNetworkDrawingSizeInitializer { get; set; }
		protected ChannelBand ItsChannelBand { get; set; }
		protected NetworkGraphYAxisAlignmentEnum ItsYAxisAlignment { get; set; }
		protected SolidColorBrush ItsAxisBackgroundBrush { get; set; }
		protected SolidColorBrush ItsAxisLabelBrush { get; set; }
		protected List<Channel> ItsChannelDescriptorList { get; set; }
		protected List<int> ItsYAxisDescriptors { get; set; }
		protected int ItsTopMargin { get; set; }

		/// <summary>
		/// DrawableEssidGroup builds its drawing context from ItsNetworkDrawingSizeInitializer, so
		/// that property needs a value before this runs.
		/// </summary>
		protected abstract DrawingVisual BuildDrawingVisualForData(SizeParameters sp);
	}
}
