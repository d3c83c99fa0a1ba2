/*
 * Holds the proxy host, port, user name, password and a formatted summary, plus a save command,
 * for the proxy settings window. MEF exports it under its own type. Every property is a plain
 * pass-through to its field and raises no change notification, so bound views do not refresh when
 * code changes a value.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.License.Windows.ViewModels
{
    /// <summary>
    /// This class provides the view model for the proxy settings window.
    /// </summary>
    [Export]
    public class ProxySettingsWindowViewModel : NotificationObject
    {
        private IEventAggregator _itsEventAggregator;
        private string _itsHttp;
        private string _itsPort;
        private string _itsUserName;
        private ICommand _itsSaveCommand;
        private string _itsPassword;
        private string _itsFormattedProxySettings;
        public ICommand ItsSaveCommand 
        {
            get { return _itsSaveCommand; }
            set { _itsSaveCommand = value; }
        }

        public string ItsHttp
        {
            get { return _itsHttp; }
            set { _itsHttp = value; }
        }

        public string ItsPort
        {
            get { return _itsPort; }
            set { _itsPort = value; }
        }

        public string ItsUserName
        {
            get { return _itsUserName; }
            set { _itsUserName = value; }
        }

        public string ItsPassword
        {
            get { return _itsPassword; }
            set { _itsPassword = value; }
        }

        /// <summary>
        /// Nothing here builds this from the other fields; whatever sets it has to keep it in step
        /// with them.
        /// </summary>
        public string ItsFormattedProxySettings
        {
            get { return _itsFormattedProxySettings; }
            set { _itsFormattedProxySettings = value; }
        }
    }
}
