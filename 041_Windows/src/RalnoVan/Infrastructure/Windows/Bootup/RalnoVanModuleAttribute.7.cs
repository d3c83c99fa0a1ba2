/*
 * Defines a class-only attribute that marks a class as a Prism MEF module export by passing its
 * type to ModuleExportAttribute.
 */
using System;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
    /// <summary>
    /// Each class can carry this attribute at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RalnoVanModuleAttribute : ModuleExportAttribute
    {
        /// <summary>
        /// Forwards moduleType unchanged and sets no other module metadata.
        /// </summary>
        public RalnoVanModuleAttribute(Type moduleType)
            : base(moduleType)
        {
        }
    }
}
