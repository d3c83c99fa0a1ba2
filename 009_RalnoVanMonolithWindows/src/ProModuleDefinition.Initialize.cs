namespace RalnoVan.Monolith.Windows
{
    internal sealed partial class ProModuleDefinition
    {
        /// <summary>
        /// Called by the module initializer once the imports are satisfied. The work is in them: the composer has put
        /// the main screen into the shell, the menu service has loaded the menus, and the loggers, the sweep device
        /// store and manager and the threshold service run from their composition.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
