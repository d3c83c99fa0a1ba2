/*
 * Code-behind for the colours card. It is exported as an ICardContentView. MEF sets its view model
 * as DataContext through a write-only import.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.UserOnboarding.Interfaces;
using RalnoVan.UserOnboarding.ViewModels;

namespace RalnoVan.UserOnboarding.Views
{
    /// <summary>
    /// Interaction logic for ColorsCardView.xaml
    /// </summary>
    [Export(typeof(ICardContentView))]
    public partial class ColorsCardView : UserControl, ICardContentView
    {
        [Import]
        internal ColorsCardViewModel ViewModel { set { this.DataContext = value; } }

        /// <summary>
        /// Returns null rather than throwing when DataContext is not a BaseCardContentViewModel.
        /// </summary>
        public BaseCardContentViewModel ItsContentViewModel
        { get { return DataContext as BaseCardContentViewModel; } }

    }
}
