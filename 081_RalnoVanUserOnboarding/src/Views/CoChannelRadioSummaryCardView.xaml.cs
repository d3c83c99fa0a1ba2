/*
 * Code-behind for the co-channel radio summary card. It is exported as an ICardContentView. The
 * MEF-imported view model becomes its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.UserOnboarding.Interfaces;
using RalnoVan.UserOnboarding.ViewModels;

namespace RalnoVan.UserOnboarding.Views
{
    /// <summary>
    /// Interaction logic for CoChannelRadioSummaryCardView.xaml
    /// </summary>
    [Export(typeof(ICardContentView))]
    public partial class CoChannelRadioSummaryCardView : UserControl , ICardContentView
    {
        [Import]
        internal CoChannelRadioSummaryCardViewModel ViewModel { set { this.DataContext = value; } }
        /// <summary>
        /// The as cast yields null, not an exception, if DataContext holds anything other than a
        /// card view model.
        /// </summary>
        public BaseCardContentViewModel ItsContentViewModel
        { get { return DataContext as BaseCardContentViewModel; } }
    }
}
