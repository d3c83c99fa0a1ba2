namespace RalnoVan.Resources
{
    /// <summary>
    /// The Monolith's copy of the accessor (built in build/Monolith only): the settings it reads and writes first are the
    /// program's own (025 Properties/Settings.Designer.cs), named here as the accessor names its primary store; the
    /// shared chrome settings stay its second store.
    /// </summary>
    public partial class SettingsAccessor
    {
        private static class Properties
        {
            internal static class Settings
            {
                internal static RalnoVan.Monolith.Windows.Properties.Settings Default => RalnoVan.Monolith.Windows.Properties.Settings.Default;
            }
        }
    }
}
