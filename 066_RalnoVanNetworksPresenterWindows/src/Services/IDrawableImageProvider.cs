using System.Windows.Media.Imaging;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
   /// <summary>
   /// This interface is meant to work in cunjunction with the single responsibility drawing classes
   /// </summary>
   public interface IDrawableImageProvider
   {
      /// <summary>
      /// Returns a bitmap sized by the given parameters for a single drawing class.
      /// </summary>
      BitmapSource GetBitmapSource(SizeParameters sp);
   }
}
