/*
 * Groups alerts under a title and category, holding them in an observable collection that the
 * constructor always creates empty, so ItsAlerts starts out non-null.
 */
using RalnoVan.Inssider.Enums;
using System.Collections.ObjectModel;

namespace RalnoVan.Inssider.Models
{
    public class AlertGroup : RalnoVan.Infrastructure.ViewModels.NotificationObject
    {
        private ObservableCollection<Alert> _ItsAlerts;
        
        public ObservableCollection<Alert> ItsAlerts
        {
            get { return _ItsAlerts; }
            // Notifies only when a different collection instance is assigned; adding or removing
            // items is reported by the collection itself, not by this setter.
            set { if (value == _ItsAlerts) return; _ItsAlerts = value; RaisePropertyChanged(() => ItsAlerts); }
        }

        private AlertCategory _ItsAlertCategory;
        
        public AlertCategory ItsAlertCategory
        {
            get { return _ItsAlertCategory; }
            // The category and title setters raise no property-change notification, unlike
            // ItsAlerts.
            set { _ItsAlertCategory = value; }
        }

        private string _ItsTitle;
        
        public string ItsTitle
        {
            get { return _ItsTitle; }
            set { _ItsTitle = value; }
        }


        public AlertGroup(string title, AlertCategory alertCategory)
        {
            ItsTitle = title;
            ItsAlertCategory = alertCategory;
            ItsAlerts = new ObservableCollection<Alert>();
        }
    }
}
