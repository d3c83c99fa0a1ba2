/*
 * Groups alerts under a category and a title, each property raising a change notification through
 * NotificationObject. All setters are public, so any caller can swap the collection, the category
 * or the title.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.Infrastructure.ViewModels;
using System.Collections.ObjectModel;

namespace RalnoVan.Inssider.Office.Models
{
    public class AlertGroup : NotificationObject
    {
        private ObservableCollection<Alert> _itsAlerts;
        private AlertCategory _itsAlertCategory;
        private string _itsTitle;

        public ObservableCollection<Alert> ItsAlerts
        {
            get
            {
                return _itsAlerts;
            }
            set
            {
                // Assigning the same collection reference raises nothing; adds and removes inside
                // the collection are reported by ObservableCollection's own CollectionChanged, not
                // by this property.
                if (_itsAlerts != value)
                {
                    _itsAlerts = value;
                    OnPropertyChanged();
                }
            }
        }

        public AlertCategory ItsAlertCategory
        {
            get
            {
                return _itsAlertCategory;
            }
            set
            {
                _itsAlertCategory = value;
                OnPropertyChanged();
            }
        }

        public string ItsTitle
        {
            get
            {
                return _itsTitle;
            }
            set
            {
                _itsTitle = value;
                OnPropertyChanged();
            }
        }
    }
}
