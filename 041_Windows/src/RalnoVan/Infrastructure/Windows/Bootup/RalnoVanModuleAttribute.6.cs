using Microsoft.Practices.Prism.MefExtensions.Modularity;
using System;

namespace RalnoVan.Infrastructure.Windows.Bootup
{ /// <summary>
  /// All RalnoVan modules should inherit from this attribute by default.  It allows for other 
  /// config specifiers while keeping the inheritance hierarchy right.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class RalnoVanModuleAttribute : ModuleExportAttribute
  {
  }
}
