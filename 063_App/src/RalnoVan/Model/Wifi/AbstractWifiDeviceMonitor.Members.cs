using log4net;
using RalnoVan.Diagnostics;

namespace RalnoVan.Model.Wifi
{
    public abstract partial class AbstractWifiDeviceMonitor
    {
        /// <summary>
        /// Raised when the user has to be told that Wi-Fi cannot be read (permission, missing
        /// library).
        /// </summary>
        public RegisteredEventHandler<ErrorMessageEventArgs> NotifyUserEvent = new RegisteredEventHandler<ErrorMessageEventArgs>();

        protected static ILog ItsLogger
        {
            get { return MyLogger; }
        }
    }
}
