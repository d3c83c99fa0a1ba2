/*
 * The co-channel radio summary card. It is exported as a BaseCardContentViewModel so it is
 * gathered with the other cards. It is also exported under its own type so that its view can
 * import it directly.
 */
using RalnoVan.Inssider.Office.ABTesting;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace RalnoVan.UserOnboarding.ViewModels
{
    [Export(typeof(BaseCardContentViewModel))]
    [Export(typeof(CoChannelRadioSummaryCardViewModel))]
    public class CoChannelRadioSummaryCardViewModel : BaseCardContentViewModel
    {
        #region svc refs and private vars
        private int _coChannelInteractCount;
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
