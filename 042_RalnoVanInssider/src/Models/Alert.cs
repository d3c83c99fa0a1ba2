/*
 * Holds one alert's message text, help link and type as values fixed at construction; the private
 * setters leave the constructor as the only writer, and no change notification is raised for them.
 */
using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Models
{
    public class Alert : RalnoVan.Infrastructure.ViewModels.NotificationObject
    {
        private string _ItsMessage;        
        public string ItsMessage
        {
            get { return _ItsMessage; }            
            private set { _ItsMessage = value; }
        }

        private string _ItsUrl;        
        public string ItsUrl
        {
            get { return _ItsUrl; }            
            private set { _ItsUrl = value; }
        }

        private AlertType _ItsAlertType;        
        public AlertType ItsAlertType
        {
            get { return _ItsAlertType; }            
            private set { _ItsAlertType = value; }
        }

        public Alert(string message, string url, AlertType alertType)
        {
            ItsMessage = message;
            // Concat with an empty string turns a null url into an empty string, so ItsUrl is
            // never null.
            ItsUrl = string.Concat(url, "");
            ItsAlertType = alertType;
        }
    }
}
