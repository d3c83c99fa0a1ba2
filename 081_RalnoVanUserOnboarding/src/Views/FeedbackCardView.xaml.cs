/*
 * Code-behind for the feedback card. It is exported as an ICardContentView and takes its internal
 * view model through an MEF import into DataContext.
 */
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.UserOnboarding.Interfaces;
using RalnoVan.UserOnboarding.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.UserOnboarding.Views
{
    /// <summary>
    /// Interaction logic for FeedbackCardView.xaml
    /// </summary>
    [Export(typeof(ICardContentView))]
    public partial class FeedbackCardView : UserControl, ICardContentView
    {
        [Import]
        internal FeedbackCardViewModel ViewModel { set { DataContext = value; } }
        /// <summary>
        /// The as cast gives null if DataContext is not a card view model.
        /// </summary>
        public BaseCardContentViewModel ItsContentViewModel
        { get { return DataContext as BaseCardContentViewModel; } }

    }
}
