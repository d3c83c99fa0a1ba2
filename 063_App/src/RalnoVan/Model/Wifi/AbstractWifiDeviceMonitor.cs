/*
 * Base for monitors that list Wi-Fi adapters as WifiInterfaceTarget arrays and announce adapter
 * changes through the public DeviceChangedEvent, which subclasses raise. Its static logger is
 * configured and created on first access and is shared by every subclass.
 */
using System;
using System.Text;
using RalnoVan.Diagnostics;
using App.Wifi;
using log4net;
using log4net.Config;

namespace RalnoVan.Model.Wifi
{
    public abstract partial class AbstractWifiDeviceMonitor
    {
        #region Logging
        private static ILog _logger;
        #endregion

        protected AbstractWifiDeviceMonitor() { }


        /// <summary>
        /// Listeners are expected to call FetchInterfaces again when this event fires.
        /// </summary>
        public RegisteredEventHandler<EventArgs> DeviceChangedEvent = new RegisteredEventHandler<EventArgs>();
        public abstract WifiInterfaceTarget[] FetchInterfaces();
        public abstract void Dispose();

        #region "Properties"
        protected static ILog MyLogger
        {
            get
            {
                if (_logger == null)
                {
                    XmlConfigurator.Configure();
                    _logger = LogManager.GetLogger(EmbeddedResources.GetString(240));
                }
                return _logger;
            }
        } 
        #endregion
    }
}
