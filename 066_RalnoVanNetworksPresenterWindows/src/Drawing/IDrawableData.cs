/*
 * Contract for data that renders itself to a bitmap at the size a SizeParameters gives.
 */
using System.Windows;
using System.Windows.Media.Imaging;
namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	public interface IDrawableData
	{
		BitmapSource GetBitmap(SizeParameters sp);
	}
}
