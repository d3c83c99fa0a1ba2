/*
 * Collects Wi-Fi scan results through a RalnoVan IoctlNdis object for the network interface held
 * by the base collector. Scan asks that object to scan the interface and logs any failure instead
 * of throwing. GetLatestWifiData then queries the BSSID list and converts each entry to IWifiData.
 * Both depend on MyWifiInterface having been set earlier, because that setter is what fills
 * MyNetworkInterface.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RalnoVan.Diagnostics;
using RalnoVan.IoctlNdis;
using RalnoVan.Model.Wifi;
using System.ComponentModel;

namespace App.Wifi
{
    internal sealed partial class IoctlNdisDataCollector : AbstractWifiDataCollector
    {
        #region "Variables"
        private RalnoVan.IoctlNdis.IoctlNdis _ioctlNdis;
        #endregion

        #region "Construction"

        public IoctlNdisDataCollector()
            : base()
        {
            MyIoctlNdis = new RalnoVan.IoctlNdis.IoctlNdis();
        }

        #endregion

        #region "Public Functions"
        public override void Dispose()
        {
            //no op
        }

        public override IEnumerable<IWifiData> GetLatestWifiData()
        {
            var wifiDataOut = new List<IWifiData>();
            // When no network interface has been resolved, an empty list is returned rather than
            // null.
            if (MyNetworkInterface == null) return wifiDataOut;
            var wifiDataIn = MyIoctlNdis.QueryBssidList(MyNetworkInterface);
            if (wifiDataIn != null) foreach (var element in wifiDataIn) wifiDataOut.Add((IWifiData)this.ConvertItemToWifiData(element));
            return wifiDataOut;
        }

        public override void Scan()
        {
            try
            {
                if (MyWifiInterface != null)
                {
                    // The boolean result is never examined, so failures surface only as
                    // exceptions, which the handlers below log.
                    bool result = MyIoctlNdis.Scan(MyNetworkInterface);
                }
            }
            catch (Win32Exception ex)
            {
                // A Win32Exception is logged with its full text and then a fixed message from
                // EmbeddedResources. Any other exception is logged with its text and a note that
                // SSID names may be incomplete.
                AbstractWifiDataCollector.MyLogger.Warn(ex.ToString());
                AbstractWifiDataCollector.MyLogger.Warn(EmbeddedResources.GetString(52));
            }
            catch (Exception ex)
            {
                AbstractWifiDataCollector.MyLogger.Warn(ex.ToString());
                AbstractWifiDataCollector.MyLogger.Warn("Scan error. SSID names may be missing or incomplete.", ex);
            }
        }



        #endregion
    }
}
