/*
 * A WifiDrawingVisualRenderer with two internal drawing flags that start false and can be switched
 * by code in the same assembly, two per-axis collapse flags fixed once set during construction,
 * and two bitmaps kept as instance state.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Extensions;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
	public partial class AxesDrawer : WifiDrawingVisualRenderer
	{
		internal bool _bDrawDateTimes = false;
		internal bool _bDrawRSSIAndTime = false;
		private readonly bool _isXAxisCollapsed;
		private readonly bool _isYAxisCollapsed;
		private BitmapSource _examplePlot;
		private BitmapSource _exampleAxes;
	}
}
