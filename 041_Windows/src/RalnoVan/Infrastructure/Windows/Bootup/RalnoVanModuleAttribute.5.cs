/*
 * Marks a class for export as a Prism module through MEF, passing the given module type to
 * ModuleExportAttribute.
 */
using System;

using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace RalnoVan.Infrastructure.Windows.Bootup {
    /// <summary>
    /// A class may carry this attribute only once.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
    public class RalnoVanModuleAttribute : ModuleExportAttribute {
        public RalnoVanModuleAttribute (Type moduleType)
            : base (moduleType) {
        }
    }
}
