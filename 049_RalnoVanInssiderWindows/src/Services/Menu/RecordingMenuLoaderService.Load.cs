using RalnoVan.Infrastructure.Windows.MenuManager;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    public partial class RecordingMenuLoaderService
    {
        /// <summary>
        /// Hangs the top-level Recording menu with the recording menu's Start and Stop and Save... items.
        /// </summary>
        public void Load()
        {
            ItsRecordingMainMenuItem = new MGMenuItem("_Recording", ItsTopLevelPreferredPosition);
            ItsMenuService.AddMenuItem(ItsRecordingMainMenuItem, null);
            ItsMenuService.AddMenuItem(ItsWSXRecordingMenu.ItsStartMenuItem, ItsRecordingMainMenuItem);
            ItsMenuService.AddMenuItem(ItsWSXRecordingMenu.ItsStopMenuItem, ItsRecordingMainMenuItem);
        }
    }
}
