/*
 * The group mode selector card, internal to the assembly. It is exported as a
 * BaseCardContentViewModel for the card set and under its own type for its view. It keeps an
 * interaction counter that starts at zero, plus an interact command.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace RalnoVan.UserOnboarding.ViewModels
{
    [Export(typeof(BaseCardContentViewModel))]
    [Export(typeof(GroupModeSelectorCardViewModel))]
    internal class GroupModeSelectorCardViewModel : BaseCardContentViewModel
    {
        #region private members

        private int _interacted = 0;

        #endregion


        #region Commands

        private ICommand _sweetToothStopFloss;

        public ICommand ItsInteractCommand
        {
            get { return _sweetToothStopFloss; }
            protected set
            {
                _sweetToothStopFloss = value;
            }
        }
        #endregion

    }
}
