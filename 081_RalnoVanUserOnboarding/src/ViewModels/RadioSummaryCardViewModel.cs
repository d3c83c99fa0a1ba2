/*
 * The radio summary card. It is exported as a BaseCardContentViewModel for the card set and under
 * its own type for its view. It holds a counter starting at zero and an interact command backed by
 * _sweetTooth.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace RalnoVan.UserOnboarding.ViewModels
{
    [Export(typeof(BaseCardContentViewModel))]
    [Export(typeof(RadioSummaryCardViewModel))]
    public class RadioSummaryCardViewModel : BaseCardContentViewModel
    {
        #region svc ref and privates
        private int _overlapRadioCount = 0;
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
