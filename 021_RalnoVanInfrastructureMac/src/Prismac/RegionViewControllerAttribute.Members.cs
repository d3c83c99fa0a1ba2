using AppKit;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
   public partial class RegionViewControllerAttribute
   {
      /// <summary>
      /// Exports the controller as an NSViewController, with the region its view goes into as
      /// metadata.
      /// </summary>
      public RegionViewControllerAttribute(string regionName) : base(typeof(NSViewController))
      {
         _itsRegionName = regionName;
         ItsRegionName = regionName;
      }
   }
}
