using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Winssider.Views
{
    /// <summary>
    /// Interaction logic for CustomerFeedbackView.xaml
    /// </summary>
    public partial class CustomerFeedbackView
    {
    }
}
