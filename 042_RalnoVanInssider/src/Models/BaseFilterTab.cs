using System;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Models
{
    /// <summary>
    /// One open filter shown as a tab: closing it hands the tab to the remove callback of its own
    /// filter kind; re-selecting it raises ItsReselectFlag true and then false again, so the tab strip
    /// can flash it.
    /// </summary>
    public class BaseFilterTab : NotificationObject, ITabElement, Interfaces.ITabElement
    {
        private string _itsTitle;
        private bool _itsReselectFlag;

        public BaseFilterTab()
        {
        }

        public BaseFilterTab(string title)
        {
            _itsTitle = title;
        }

        public Action<Interfaces.ITabElement> ItsRemoveCallbackDelegate { get; set; }

        public object ItsTag { get; set; }

        public string ItsTitle
        {
            get { return _itsTitle; }
            set { SetProperty(ref _itsTitle, value); }
        }

        public bool ItsReselectFlag
        {
            get { return _itsReselectFlag; }
            set { SetProperty(ref _itsReselectFlag, value); }
        }

        public void Reselect()
        {
            ItsReselectFlag = true;
            ItsReselectFlag = false;
        }

        public void Remove()
        {
            ItsRemoveCallbackDelegate?.Invoke(this);
        }
    }
}
