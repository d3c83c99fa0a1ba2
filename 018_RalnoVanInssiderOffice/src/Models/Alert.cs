/*
 * Holds one alert as a message, a link and an AlertType, each behind a property that raises a
 * change notification through NotificationObject. All three setters are private, so only code
 * inside Alert can change them.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Office.Models
{
    public class Alert : NotificationObject
    {
        private string _itsMessage;
        private string _itsUrl;
        private AlertType _itsAlertType;

        public string ItsMessage
        {
            get
            {
                return _itsMessage;
            }
            private set
            {
                // Notifies only when the text differs; ItsUrl and ItsAlertType notify on every
                // assignment.
                if (_itsMessage != value)
                {
                    _itsMessage = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ItsUrl
        {
            get
            {
                return _itsUrl;
            }
            private set
            {
                _itsUrl = value;
                OnPropertyChanged();
            }
        }

        public AlertType ItsAlertType
        {
            get
            {
                return _itsAlertType;
            }
            private set
            {
                _itsAlertType = value;
                OnPropertyChanged();
            }
        }
    }
}
