using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    /// <summary>
    /// The registration the loader waits for: built only by the programs whose menus hold the Recording menu
    /// (InssiderPro, Winssider Office), so only their menu services find it.
    /// </summary>
    [Export(typeof(IMenuLoaderService))]
    public partial class RecordingMenuLoaderService
    {
    }
}
