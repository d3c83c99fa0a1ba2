using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Winssider.Views;

namespace RalnoVan.Winssider.Services.Menu
{
    public partial class FeedbackMenuLoaderService
    {
        /// <summary>
        /// Puts Send Feedback under Help: it shows the feedback window over the program's feedback view model.
        /// </summary>
        public void Load()
        {
            var sendFeedbackMenuItem = new MGMenuItem("Send Feedback", 15);
            sendFeedbackMenuItem.ItsCommand = new MGCommand(() => new SendFeedbackWindow { DataContext = _feedbackWindowViewModel.Value }.ShowDialog());
            _menuService.AddMenuItem(sendFeedbackMenuItem, _menuService.ItsMenuFactory.HelpMenuItem);
        }
    }
}
