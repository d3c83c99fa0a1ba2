/*
 * Base for Wi-Fi data collectors. It holds the chosen WifiInterfaceTarget, the NetworkInterface
 * resolved from it, and a static log4net logger that is created on first use. Setting
 * MyWifiInterface copies the target's MyNetworkInterface at that moment, so subclasses read the
 * cached adapter. Assigning null leaves the earlier adapter in place. Subclasses supply Scan,
 * GetLatestWifiData and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.NetworkInformation;
using RalnoVan;
using RalnoVan.Diagnostics;
using App.Wifi;
using log4net;
using log4net.Config;

namespace RalnoVan.Model.Wifi
{
    public abstract partial class AbstractWifiDataCollector : IWifiDataCollector, IDisposable
    {
        #region Logging
        private static ILog _logger;
        #endregion

        private WifiInterfaceTarget _ifc;
        private NetworkInterface _netIfc;

        protected AbstractWifiDataCollector() { }

        #region "Properties"
        protected static ILog MyLogger
        {
            get
            {
                if (_logger == null)
                {
                    // The application's XML configuration is read only on the first access. Later
                    // reads reuse the cached logger.
                    XmlConfigurator.Configure();
                    _logger = LogManager.GetLogger(EmbeddedResources.GetString(1));
                }
                return _logger;
            }
        }
        protected NetworkInterface MyNetworkInterface
        {
            get { return this._netIfc; }
            set { this._netIfc = value; }
        }
        public virtual WifiInterfaceTarget MyWifiInterface
        {
            get { return this._ifc; }
            set 
            { 
                this._ifc = value;
                // The adapter is looked up once, at assignment time. If it later disappears, the
                // stale object remains until a target is assigned again.
                if (this._ifc != null) MyNetworkInterface = _ifc.MyNetworkInterface; 
            }
        } 
        #endregion


        #region "Abstract Functions"
        public abstract void Scan();
        public abstract void Dispose();
        public abstract IEnumerable<IWifiData> GetLatestWifiData();
        #endregion
    }
}
