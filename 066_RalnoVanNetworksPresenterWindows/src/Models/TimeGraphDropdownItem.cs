/*
 * A dropdown entry for one time graph type that raises change notifications for its selected,
 * enabled and separator flags. Each setter returns early when the value is unchanged, so no
 * redundant notifications are raised.
 */
namespace RalnoVan.NetworksPresenter.Windows.Models
{
    #region Using Directives
    using RalnoVan.Inssider.Windows.Enums;
    using RalnoVan.Infrastructure.ViewModels;
    #endregion
    /// <summary>
    /// A TimeGraphDropDownItem is an entry in the time graph dropdown listing.
    /// </summary>
    public class TimeGraphDropdownItem : NotificationObject
    {
        #region "Notifiers and Members"
        private bool _itsIsSelected;
        public bool ItsIsSelected
        {
            get
            {
                return _itsIsSelected;
            }

            set
            {
                if (value == _itsIsSelected)
                {
                    return;
                }
                _itsIsSelected = value;
                RaisePropertyChanged(() => ItsIsSelected);
            }
        }
        public TimeGraphsType ItsGraphType
        {
            get; set;
        }
        private bool _itsIsEnabled = true;
        public bool ItsIsEnabled
        {
            get
            {
                return _itsIsEnabled;
            }
            // Disabling an item also clears its selection, so the ItsIsSelected notification comes
            // before the ItsIsEnabled one. Enabling it again does not restore the selection.
            set
            {
                if (value == _itsIsEnabled)
                {
                    return;
                }

                this._itsIsEnabled = value;

                if (value == false)
                {
                    ItsIsSelected = false;
                }

                RaisePropertyChanged(() => ItsIsEnabled);
            }
        }

        private bool _itsSeparatorFlag;
        #endregion
        /// <summary>
        /// ItsGraphType is set here and raises no notification when it is changed later.
        /// </summary>
        public TimeGraphDropdownItem(TimeGraphsType graphType)
        {
            ItsGraphType = graphType;
        }

        public bool ItsSeparatorFlag
        {
            get
            {
                return _itsSeparatorFlag;
            }

            // Same equality guard as the other setters: only a real change raises
            // ItsSeparatorFlag.
            set
            {               
                    if (value == _itsSeparatorFlag)
                    {
                        return;
                    }

                    this._itsSeparatorFlag = value;
                    RaisePropertyChanged(() => ItsSeparatorFlag);
            }
        }
    }
}
