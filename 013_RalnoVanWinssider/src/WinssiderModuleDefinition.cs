/*
 * Concrete Winssider module that the RalnoVanModule attribute registers under its own GUID; MEF
 * supplies it with the Inssider menu service and the Winssider UI composer.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Inssider.Services;
using RalnoVan.Winssider.Services;

namespace RalnoVan.Winssider
{
    [RalnoVanModule(typeof(WinssiderModuleDefinition), Guid = WinssiderModuleDefinition.WINSSIDER_MODULE_GUID)]
    public partial class WinssiderModuleDefinition : ModuleDefinition
    {
        #region Fields

        /// <summary>
        /// This must stay a compile-time constant, because the class attribute reads it.
        /// </summary>
        internal const string WINSSIDER_MODULE_GUID = "9CCAC9DD-758A-4207-BD8D-710629BE2A43";

        [UsedImplicitly]
        [Import]
        private InssiderMenuService _inssiderMenuService;
        [Import]
        private WinssiderUIComposer _uiComposer;

        #endregion
    }
}
