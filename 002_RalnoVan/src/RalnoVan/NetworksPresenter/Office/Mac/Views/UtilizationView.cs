/*
 * Draws a channel's utilization over time as a percentage graph on a black background. SetData
 * stores the time span, channel, points and color factory and marks the view for redrawing;
 * DrawRect then builds a Core Graphics context filled with the background, shares one
 * DrawingSizeInitializer among a y axis, an x axis over time and the utilization line, and draws
 * them in that order. Nothing is drawn until both a channel and a data list have been supplied.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.NetworksPresenter.Office.Mac.Views.Illustrators;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Office.Mac.Views
{
	[Register("UtilizationView")]
	public partial class UtilizationView : NSView
	{
		private float itsTopMeasurement;
		private float itsRightMeasurement;
		private float itsLeftMeasurement;
		private float itsBottomMeasurement;
		private CGColor itsBackgroundColor;

		private TimeSpan itsTimeSpan;
		private NetworkChannel itsChannel;
		private List<KeyValuePair<float, int>> itsUtilizationData;
		private InssiderColorFactory itsColorFactory;

		private const int xAxisTimeToDrawIllustrator = 1;
		private const int yAxisIllustratorDrawPriority = 2;
		private const int utilizationIllustratorDrawPriority = 0;
		private const float yAxisLowerBound = 0.0f;
		private const float yAxisUpperBound = 100.0f;

		#region Constructors
		
		public UtilizationView (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		[Export("initWithCoder:")]
		public UtilizationView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		private void Initialize ()
		{
			// Margins around the plot area; they are handed to DrawingSizeInitializer in right,
			// left, top, bottom order.
			itsTopMeasurement = 10;
			itsRightMeasurement = 35;
			itsLeftMeasurement = 10;
			itsBottomMeasurement = 25;
			itsBackgroundColor = new CGColor(0, 0, 0);
		}
		
		#endregion

		public void SetData (TimeSpan timeSpan, NetworkChannel channel, List<KeyValuePair<float, int>> utilizationData, InssiderColorFactory colorFactory)
		{
			this.itsTimeSpan = timeSpan;
			this.itsChannel = channel;
			this.itsUtilizationData = utilizationData;
			this.itsColorFactory = colorFactory;
			// Only flags a redraw; the new data is drawn on the next display pass.
			NeedsDisplay = true;
		}

		public override void DrawRect (CGRect dirtyRect)
		{
			// The channel itself is not drawn; it only gates drawing.
			if((itsChannel == null) || (itsUtilizationData == null))
			{
				return;
			}

			var context = CreateContext(dirtyRect);
			var drawingSize = CreateDrawingSizeInitializer();
			// The y axis is labelled at fixed ticks from 0 to 90 in steps of 15, while the plot
			// range set in CreateDrawingSizeInitializer runs from 0 to 100.
			var yAxisIllustrator = new YAxisIllustrator(ChannelBand.Band2_4GHz,yAxisIllustratorDrawPriority,FontDictionaryProvider.FontDictionaryProviderInstance(),new List<int>{0,15,30,45,60,75,90});
			yAxisIllustrator.Draw(context, drawingSize);
			var xAxisIllustrator = new XAxisOverTimeIllustrator(itsTimeSpan, xAxisTimeToDrawIllustrator, FontDictionaryProvider.FontDictionaryProviderInstance());
			xAxisIllustrator.Draw(context, drawingSize);
			var utilizationIllustrator = new UtilizationIllustrator(itsUtilizationData, itsColorFactory.GetUtilizationColor(), utilizationIllustratorDrawPriority, FontDictionaryProvider.FontDictionaryProviderInstance());
			utilizationIllustrator.Draw(context, drawingSize);
		}
		
		private ICGContext CreateContext(CGRect dirtyRect)
		{
			return new CGContextBuilder(new CGContextWrapper(NSGraphicsContext.CurrentContext.GraphicsPort))
				.AddFontDictionaryProvider(FontDictionaryProvider.FontDictionaryProviderInstance())
					.AddBackGroundColor(itsBackgroundColor)
					.AddRectangleToFill(dirtyRect).Build();
		}

		private DrawingSizeInitializer CreateDrawingSizeInitializer()
		{
			float[] measurements = { itsRightMeasurement, itsLeftMeasurement, itsTopMeasurement, itsBottomMeasurement };
			// The x range runs from 0 to the span's total seconds, so a five-minute span gives 0
			// to 300.
			return new DrawingSizeInitializer(Bounds, measurements, yAxisLowerBound, yAxisUpperBound, 0, (float)itsTimeSpan.TotalSeconds);
		}
	}
}
