using System.Collections.Generic;
using System.Linq;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Wifi;
using RalnoVan.Wifi;

namespace RalnoVan.Model.Recording
{
    /// <summary>
    /// The older name the recording database fills a Wi-Fi container by: the readings of a span, which
    /// become the container's lists (one header per MAC address, its first reading, and one part per reading).
    /// </summary>
    public static class WifiDataContainerOlderNames
    {
        extension(WifiDataContainer container)
        {
            public LockingList<IWifiData> ItsWifiData
            {
                set
                {
                    container.Clear();
                    var headers = new Dictionary<string, IWifiData>();
                    foreach (IWifiData data in value.ToList())
                    {
                        string key = data.ItsMacAddress.ToString();
                        if (!headers.TryGetValue(key, out IWifiData header))
                        {
                            header = data;
                            headers.Add(key, header);
                            container.ItsWifiDataHeaderList.Add(header);
                        }

                        container.ItsWifiDataInfoList.Add(new UniqueWifiDataPart
                        {
                            ItsHeaderDataPart = header,
                            ItsRssi = data.ItsRssi,
                            ItsSignalQuality = data.ItsSignalQuality,
                            ItsTimestamp = data.ItsTimestamp
                        });
                    }
                }
            }
        }
    }
}
