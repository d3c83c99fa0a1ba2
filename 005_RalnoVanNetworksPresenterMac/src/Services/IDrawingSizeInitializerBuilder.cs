/*
 * Produces the DrawingSizeInitializer that each illustrator's Draw receives.
 */
using CoreGraphics;
using RalnoVan.Inssider.Enums;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
   public interface IDrawingSizeInitializerBuilder
   {
      DrawingSizeInitializer Build();
   }
}
