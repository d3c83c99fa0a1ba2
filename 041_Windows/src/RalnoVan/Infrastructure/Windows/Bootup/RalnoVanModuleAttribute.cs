/*
 * Marks a class as a MEF-exported Prism module and carries an extra Guid value alongside the
 * export.
 */
namespace RalnoVan.Infrastructure.Windows.Bootup
{
    using System;
    using Microsoft.Practices.Prism.MefExtensions.Modularity;
    /// <summary>
    /// Allowing only one per class means Attribute.GetCustomAttribute in RalnoVanModuleInitializer
    /// finds at most one and does not throw.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RalnoVanModuleAttribute : ModuleExportAttribute
    {
        private string guid;
        public string Guid
        {
            get
            {
                return this.guid;
            }
            set
            {
                this.guid = value;
            }
        }
        public RalnoVanModuleAttribute(Type moduleType)
            : base(moduleType)
        {
        }
        public RalnoVanModuleAttribute(string moduleName, Type moduleType)
            : base(moduleName, moduleType)
        {
        }
    }
}
