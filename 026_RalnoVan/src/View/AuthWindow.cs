using System.Windows;
using RalnoVan.ViewModel;

namespace RalnoVan.View
{
    /// <summary>
    /// Chanalyzer's sign-in dialog. Its layout is not in this code base; the window carries the
    /// sign-in view model as its data context, and closing it without a sign-in makes ShowDialog
    /// answer false.
    /// </summary>
    public class AuthWindow : Window
    {
        public AuthViewModel ItsAuthViewModel
        {
            get { return DataContext as AuthViewModel; }
            set { DataContext = value; }
        }
    }
}
