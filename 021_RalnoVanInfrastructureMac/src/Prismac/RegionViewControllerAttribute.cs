/*
 * Marks a class as a MEF export whose public properties, such as the region name, become export
 * metadata; it can be applied only once per class.
 */
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
      #region --------> RegionViewControllerAttribute........................................................

   [MetadataAttribute]
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
   public partial class RegionViewControllerAttribute : ExportAttribute
   {
      #region Properties

      public string ItsRegionName { get; private set; }

      #endregion

      #region Members

      private string _itsRegionName;

      #endregion
   }

   #endregion
}
