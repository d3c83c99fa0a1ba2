/*
 * Draws a utilization-over-time chart for one channel on a black background. SetData stores the
 * inputs and marks the view dirty. AppKit then calls DrawRect, which builds a graphics context and
 * a shared sizing object. It draws a y axis, an x axis spanning the time window and the
 * utilization line, all against a 0 to 100 value range.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;
using System.Collections.Generic;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.Inssider.Models;
using System.Linq;
using RalnoVan.NetworksPresenter.Mac.Views.Illustrators;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Mac.Views
{
	[Register("UtilizationView")]
	public class UtilizationView : NSView
	{
		// Axis variables
		float _topMargin;
		float _rightMargin;
		float _bottomMargin;
		float _leftMargin;
		CGColor _backgroundColor;

		TimeSpan _timeSpan;
		NetworkChannel _channel;
		List<KeyValuePair<float, int>> _utilizationData;
        InssiderColorFactory _inssiderColorFactory;

        private const int XAXIS_DRAW_PRIORITY = 1;
        private const int YAXIS_DRAW_PRIORITY = 2;
        private const int UTILIZATION_DRAW_PRIORITY = 0;
        private const float MIN_UTILIZATION_VALUE = 0;
        private const float MAX_UTILIZATION_VALUE = 100;

		#region Constructors

		// Called when created from unmanaged code
		public UtilizationView (IntPtr handle) : base (handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public UtilizationView (NSCoder coder) : base (coder)
		{
            Initialize();
		}

        private void Initialize()
        {
			// Margins are 10 top, 35 right, 10 bottom and 25 left. The bottom value is copied from
			// top, so top must be set before that line.
			_topMargin = 10;
			_rightMargin = 35;
			_bottomMargin = _topMargin;
			_leftMargin = 25;
			_backgroundColor = new CGColor(0, 0, 0);
        }
        #endregion

        public void SetData(TimeSpan timeSpan, NetworkChannel channel, List<KeyValuePair<float, int>> utilizationData, InssiderColorFactory colorFactory)
        {   
            _timeSpan = timeSpan;
            _channel = channel;
            _utilizationData = utilizationData;
            _inssiderColorFactory = colorFactory;
            // This only requests a redraw; nothing is drawn until AppKit calls DrawRect.
            NeedsDisplay = true;
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // Without a channel or data, nothing is painted, not even the background.
            if (_channel == null || _utilizationData == null)
            {
                return;
            }

            ICGContext context = CreateGraphicsContext(dirtyRect);
            DrawingSizeInitializer drawingSizeInitializer = CreateDrawingSizeInitializer();
			// Y tick values run from 0 to 90 in steps of 15.
			List<int> ySeries = new List<int> { 0, 15, 30, 45, 60, 75, 90 };
			// Draw calls happen in code order: y axis, x axis, then the line. The priority
			// constants are only passed to each illustrator.
			new YAxisIllustrator(ChannelBand.DualBand, YAXIS_DRAW_PRIORITY, FontDictionaryProvider.FontDictionaryProviderInstance(), ySeries).Draw(context, drawingSizeInitializer);
			new XAxisOverTimeIllustrator(_timeSpan, XAXIS_DRAW_PRIORITY, FontDictionaryProvider.FontDictionaryProviderInstance()).Draw(context, drawingSizeInitializer);
			new UtilizationIllustrator(_utilizationData, _inssiderColorFactory.GetUtilizationColor(), UTILIZATION_DRAW_PRIORITY, FontDictionaryProvider.FontDictionaryProviderInstance()).Draw(context, drawingSizeInitializer);
        }

        private ICGContext CreateGraphicsContext(CGRect rect)
        {
            return new CGContextBuilder(new CGContextWrapper(NSGraphicsContext.CurrentContext.GraphicsPort))
                .AddFontDictionaryProvider(FontDictionaryProvider.FontDictionaryProviderInstance())
                .AddBackGroundColor(_backgroundColor)
                .AddRectangleToFill(rect)
                .Build();
        }

        private DrawingSizeInitializer CreateDrawingSizeInitializer()
        {
            // The order is right, bottom, top, left rather than the field order, and
            // DrawingSizeInitializer receives the values in this order.
            Single[] drawingPaddings = {_rightMargin, _bottomMargin, _topMargin, _leftMargin};
            // The value range is 0 to 100 on one axis and 0 to the span's seconds on the other;
            // for example, a five-minute span gives 0 to 300.
            return new DrawingSizeInitializer(Bounds, drawingPaddings, MIN_UTILIZATION_VALUE, MAX_UTILIZATION_VALUE, 0, (float)_timeSpan.TotalSeconds);
        }
    }
}
