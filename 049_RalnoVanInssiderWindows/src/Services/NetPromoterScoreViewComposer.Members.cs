using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.Inssider.Windows.Services
{
    public partial class NetPromoterScoreViewComposer
    {
        /// <summary>
        /// Gives the survey's view model the command that shows the survey, then counts this
        /// session, which shows it at the counts the view model offers it at.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _netPromoterScoreViewModel.ItsShowNetPromoterScoreViewCommand = new DelegateCommand(() => _netPromoterScoreView.Visibility = Visibility.Visible);
            _netPromoterScoreViewModel.UpdateSessionCount();
        }

        /// <summary>
        /// The survey reports its answers as they are given, so nothing is added at close.
        /// </summary>
        public Dictionary<string, string> CollectAppCloseData()
        {
            return new Dictionary<string, string>();
        }
    }
}
