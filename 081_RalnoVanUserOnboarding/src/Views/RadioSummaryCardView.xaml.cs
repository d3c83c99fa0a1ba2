/*
 * Code-behind for the radio summary card. It is exported as an ICardContentView. MEF injects its
 * view model, which becomes its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.UserOnboarding.Interfaces;
using RalnoVan.UserOnboarding.ViewModels;

namespace RalnoVan.UserOnboarding.Views
{
    /// <summary>
    /// Interaction logic for RadioSummaryCardView.xaml
    /// </summary>
    [Export(typeof(ICardContentView))]
    public partial class RadioSummaryCardView : UserControl , ICardContentView
    {
        [Import]
        internal RadioSummaryCardViewModel ViewModel { set { this.DataContext = value; } }
        /// <summary>
        /// The as cast yields null when DataContext is not a card view model.
        /// </summary>
        public BaseCardContentViewModel ItsContentViewModel
        { get { return DataContext as BaseCardContentViewModel; } }
    }
}
