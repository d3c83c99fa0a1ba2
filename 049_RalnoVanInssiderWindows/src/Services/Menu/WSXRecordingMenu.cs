/*
 * MEF-exported recording menu that holds its view model, start and stop items, and properties for
 * start and stop items settable only within the class.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Office.ViewModels;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export]
    public partial class WSXRecordingMenu
    {
        internal readonly WSXRecordingMenuViewModel ItsViewModel;
        private MGMenuItem ItsStartRecordingMenuItem;
        private MGMenuItem ItsStopRecordingMenuItem;

        internal MGMenuItem ItsStartMenuItem { get; private set; }
        internal MGMenuItem ItsStopMenuItem { get; private set; }
    }
}
