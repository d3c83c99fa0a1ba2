/*
 * Marks a class as a Prism MEF module export, adding nothing of its own.
 */
using System;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
   /// <summary>
   /// A class may carry this attribute at most once.
   /// </summary>
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
   public class RalnoVanModuleAttribute : ModuleExportAttribute
   {
   }
}
