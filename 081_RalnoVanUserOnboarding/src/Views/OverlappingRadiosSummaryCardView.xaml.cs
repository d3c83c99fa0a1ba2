/*
 * Code-behind for the overlapping radios summary card. It is exported as an ICardContentView, and
 * its MEF-imported view model is set as DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.UserOnboarding.Interfaces;
using RalnoVan.UserOnboarding.ViewModels;

namespace RalnoVan.UserOnboarding.Views
{
    /// <summary>
    /// Interaction logic for OverlappingRadiosSummaryCardView.xaml
    /// </summary>
    [Export(typeof(ICardContentView))]
    public partial class OverlappingRadiosSummaryCardView : UserControl , ICardContentView
    {
        [Import]
        internal OverlappingRadiosSummaryCardViewModel ViewModel { set { this.DataContext = value;} }
        /// <summary>
        /// The as cast returns null when DataContext is not a card view model.
        /// </summary>
        public BaseCardContentViewModel ItsContentViewModel
        { get { return DataContext as BaseCardContentViewModel;} }
    }
}
