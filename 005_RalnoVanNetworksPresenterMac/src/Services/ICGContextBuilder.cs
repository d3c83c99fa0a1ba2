/*
 * Produces an ICGContext on request for code that draws.
 */
using CoreGraphics;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
   public interface ICGContextBuilder
   {
      ICGContext Build();
   }
}
