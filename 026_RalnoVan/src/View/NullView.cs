using System;
using System.Collections.Generic;
using System.Drawing;
using RalnoVan.Controller;
using RalnoVan.Properties;
using RalnoVan.WiSpy;
using RalnoVan.Model;
using RalnoVan.Model.Wifi;

namespace RalnoVan.View
{
    #region ChannelGridUnit
    /// <summary>
    /// Channel grid that shows nothing, reports nothing and ignores data updates.
    /// </summary>
    public sealed class NullChannelGridUnit : ChannelGridUnit
    {
        public NullChannelGridUnit()
        {
            
        }

        #region Overrides of ChannelGridUnit

        public override bool IsNull
        {
            get { return true; }
        }


        public override void Close()
        {

        }

        /// <summary>
        /// Returns a table with zero rows instead of null, so callers can iterate it without a
        /// check.
        /// </summary>
        public override string[][] GetHtmlTable()
        {
            return new string[0][];
        }

        public override string[][] GetReportHtmlTable()
        {
            return new string[0][];
        }

        /// <summary>
        /// Ignores the requested width, height and axis flag. It captures the control at its own
        /// client size, which must be non-zero for the Bitmap constructor to succeed.
        /// </summary>
        public override Image GetReportImage(bool xAxisVisible, ColorScheme scheme, int w, int h)
        {
            var bounds = ClientRectangle;
            var img = new Bitmap(bounds.Width, bounds.Height);
            
            DrawToBitmap(img, bounds);
            // A top-left pixel equal to the opaque background colour is taken to mean nothing was
            // drawn, and the method then returns null.
            if (img.GetPixel(0, 0) == Color.FromArgb(255, BackColor))
                return null;

            return img;
        }


        /// <summary>
        /// Reports as not reportable, while MyReportType still answers Channel for code that asks
        /// for the type anyway.
        /// </summary>
        public override bool IsReportable()
        {
            return false;
        }

        public override ReportType MyReportType()
        {
            return ReportType.Channel;
        }


        public override void ReconfigureForIsc()
        {
            
        }

        public override void SwitchXAxisStyle(XAxisStylesEnum style)
        {

        }

        public override void UpdateChannelData()
        {

        }

        public override void UpdateChannelNetworkData(SortableBindingList<WifiTableRow> rows)
        {

        }

        public override void UpdateChannelSparklines(List<SweepData> sweepData)
        {

        }

        #endregion
    }
    #endregion

    #region DensityView
    public sealed class NullDensityView : DensityView
    {
        public NullDensityView()
        {
            
        }

        #region Overrides of DensityView

        public override bool IsNull
        {
            get { return true; }
        }


        public override void ConfigureForIsc()
        {
            
        }

        public override void UpdateView(TopoColorMap map, int[] current, int[] max, float[] average)
        {
            
        }


        #endregion
    }
    #endregion

    #region DeviceFinderUnit
    public sealed class NullDeviceFinderUnit : DeviceFinderUnit
    {
        public NullDeviceFinderUnit()
        {
            
        }

        #region Overrides of DeviceFinderUnit

        public override bool IsNull
        {
            get { return true; }
        }


        public override void UpdateGraph(int data, DateTime time)
        {
            
        }

        public override void UpdateTimeSpan()
        {
            
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// Overrides nothing, so all behaviour, including IsNull, comes from DutyCycleView.
    /// </summary>
    public sealed class NullDutyCycleView : DutyCycleView
    {
        public NullDutyCycleView()
        {
            
        }
    }

	#region MarkerManagerView
	public sealed class NullMarkerManagerView : MarkerManagerView
	{
		public NullMarkerManagerView()
		{

		}

		#region Overrides of MarkerManagerView

		public override bool IsNull
		{
			get { return true; }
		}


		public override void UpdateView(List<Marker> markers)
		{

		}

		#endregion
	}
	#endregion

    #region OverviewUnit
    public sealed class NullOverviewUnit : OverviewUnit
    {
        public NullOverviewUnit()
        {
            MyDensityView = new NullDensityView();
            MyWaterfallView = new NullWaterfallView();
        }

        #region Overrides of OverviewUnit

        public override bool IsNull
        {
            get { return true; }
        }


        public override void Reconfigure()
        {

        }

        public override void SwitchXAxisStyle(XAxisStylesEnum style)
        {

        }

        #endregion
    }
    #endregion

    #region WaterfallView
    public sealed class NullWaterfallView : WaterfallView
    {
        public NullWaterfallView()
        {

        }

        #region Overrides of WaterfallView

        public override bool IsNull
        {
            get { return true; }
        }


        public override void ResetView(int numLinesInModel)
        {

        }

        public override void UpdateView(WaterfallLineCollection spectralLines)
        {

        }

        #endregion
    }
    #endregion
}
