#region

using System;

#endregion

namespace RalnoVan.Infrastructure.Properties
{
    /// <summary>
    ///     The marked symbol is used without a visible reference (by reflection, import or binding),
    ///     so usage inspections do not report it as unused.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
