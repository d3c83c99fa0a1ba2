using System.Windows.Media.Imaging;
using RalnoVan.Helper;
using RalnoVan.NetworksPresenter.Windows.Drawing;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
	/// <summary>
	/// The axes drawer as the chanalyzer's over-time graph holds it: each axis is rendered by its
	/// drawable data at the size asked for.
	/// </summary>
	public partial class AxesDrawer : IAxesDrawer
	{
		public AxesDrawer(bool drawDateTimes, bool drawRssiAndTime)
		{
			_bDrawDateTimes = drawDateTimes;
			_bDrawRSSIAndTime = drawRssiAndTime;
		}

		BitmapSource IAxesDrawer.DrawXAxis(IDrawableData data, SizeParameters sp)
		{
			return data.GetBitmap(sp);
		}

		BitmapSource IAxesDrawer.DrawLeftYAxis(IDrawableData data, SizeParameters sp)
		{
			return data.GetBitmap(sp);
		}

		BitmapSource IAxesDrawer.DrawRightYAxis(IDrawableData data, SizeParameters sp)
		{
			return data.GetBitmap(sp);
		}

		/// <summary>
		/// Nothing is cached between draws (every axis renders at the size it is handed), so there is
		/// nothing to recompute.
		/// </summary>
		void IAxesDrawer.AxesSizeChanged()
		{
		}
	}
}
