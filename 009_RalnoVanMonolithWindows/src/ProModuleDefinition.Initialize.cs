namespace RalnoVan.Monolith.Windows
{
    internal sealed partial class ProModuleDefinition
    {
        /// <summary>
        /// Called by the module initializer once the imports are satisfied. The composer has put the main screen into
        /// the shell, the menu service has loaded the menus, and the loggers, the sweep device manager and the threshold
        /// service run from their composition; the sweep device store is opened, so its monitors look for analyzers and
        /// announce each one they find to the manager.
        /// </summary>
        public void Initialize()
        {
            _sweepDeviceStore.Open();
        }
    }
}
