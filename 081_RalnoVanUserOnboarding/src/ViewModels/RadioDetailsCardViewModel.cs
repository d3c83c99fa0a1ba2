/*
 * The radio details card, internal to the assembly. It is exported as a BaseCardContentViewModel
 * and under its own type. It keeps an interaction count, an interact command and two synchronizers
 * for the selected group type and the group details.
 */
using RalnoVan.Inssider.Office.ABTesting;
using RalnoVan.Inssider.Interfaces;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace RalnoVan.UserOnboarding.ViewModels
{
    [Export(typeof(BaseCardContentViewModel))]
    [Export(typeof(RadioDetailsCardViewModel))]
    internal class RadioDetailsCardViewModel : BaseCardContentViewModel
    {

        #region supporting services

        /// <summary>
        /// Readonly, so both synchronizers can only be assigned in a constructor.
        /// </summary>
        private readonly ISelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private readonly IGroupDetailsSynchronizer _itsGroupDetailsSynchronizer;

        #endregion

        #region private members
        private int _radioDetailsInteractCount;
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
