using System.Net.NetworkInformation;
using log4net;

namespace RalnoVan.Model.Wifi
{
    public abstract partial class AbstractWifiDataCollector
    {
        // The classic collectors' names for the same members.
        public WifiInterfaceTarget ItsAbstractWifiInterface
        {
            get { return MyWifiInterface; }
            set { MyWifiInterface = value; }
        }

        protected NetworkInterface ItsNetworkInterface
        {
            get { return MyNetworkInterface; }
        }

        protected static ILog ItsLogger
        {
            get { return MyLogger; }
        }
    }
}
