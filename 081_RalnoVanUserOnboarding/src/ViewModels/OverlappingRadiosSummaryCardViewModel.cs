/*
 * The overlapping radios summary card. It is exported as a BaseCardContentViewModel for the card
 * set and under its own type for its view. It holds an int counter starting at zero and an
 * interact command stored in _sweetTooth.
 */
using RalnoVan.Inssider.Office.ABTesting;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace RalnoVan.UserOnboarding.ViewModels
{
    [Export(typeof(BaseCardContentViewModel))]
    [Export(typeof(OverlappingRadiosSummaryCardViewModel))]
    public class OverlappingRadiosSummaryCardViewModel : BaseCardContentViewModel
    {
        #region internal members

        private int _overlapRadioCount  = 0;

        #endregion


        #region Commands

        private ICommand _sweetTooth;

        public ICommand ItsInteractCommand
        {
            get { return _sweetTooth; }
            protected set
            {
                _sweetTooth = value;
            }
        }

        #endregion

    }
}
