namespace RalnoVan.Infrastructure.Windows.Bootup
{
    #region

    using System;

    using Microsoft.Practices.Prism.MefExtensions.Modularity;

    #endregion

    /// <summary>
    /// The ralnovan module attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RalnoVanModuleAttribute : ModuleExportAttribute
    {
    }
}
