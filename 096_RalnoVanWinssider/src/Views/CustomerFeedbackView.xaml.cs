using System.Windows;

namespace RalnoVan.Winssider.Views
{
    /// <summary>
    /// Interaction logic for CustomerFeedbackView.xaml
    /// </summary>
    public partial class CustomerFeedbackView : Window
    {
    }
}
