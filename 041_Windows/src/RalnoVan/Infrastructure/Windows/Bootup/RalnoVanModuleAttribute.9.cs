/*
 * Defines an attribute that marks classes as Prism modules exported through MEF, adding nothing to
 * its base.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
    /// <summary>
    /// Each class may carry this attribute only once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RalnoVanModuleAttribute : ModuleExportAttribute
    {
        public RalnoVanModuleAttribute() : base() { }
    }
}
