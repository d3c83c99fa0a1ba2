/*
 * Code-behind for the customer feedback window, with a close-confirmation bypass flag that starts
 * false.
 */
using System.Windows;
using RalnoVan.Inssider.Windows.Services.Menu;
using WPFLocalizeExtension.Engine;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Views
{
    public partial class CustomerFeedbackView : Window
    {
        private bool _bypassConfirmCloseFlag = false;
    }
}
