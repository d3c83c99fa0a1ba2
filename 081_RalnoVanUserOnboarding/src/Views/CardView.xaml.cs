/*
 * Hosts the card deck. MEF creates the control, InitializeComponent builds it from XAML, and the
 * imported CardViewModel becomes its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.UserOnboarding.ViewModels;

namespace RalnoVan.UserOnboarding.Views
{
    /// <summary>
    /// Interaction logic for CardView.xaml
    /// </summary>
    [Export]
    public partial class CardView : UserControl
    {
        public CardView()
        {
            InitializeComponent();
        }

        [Import]
        internal CardViewModel ViewModel { set { DataContext = value; } }
    }
}
