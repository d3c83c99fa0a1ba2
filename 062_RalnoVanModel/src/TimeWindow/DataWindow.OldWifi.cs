using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Network;
using RalnoVan.Model.Wifi;

namespace RalnoVan.Model.TimeWindow
{
    /// <summary>
    /// The oldest Wi-Fi manager's names for the window (026 Model.WiFi.NetworkManager reads it as
    /// DataPlayer.Instance.MyDataWindow; the other oldest names are in DataWindow.Oldest.cs): its Wi-Fi
    /// data as the oldest model's NetworkData, each IWifiData made one by NetworkData's constructor of
    /// the same nine values.
    /// </summary>
    public partial class DataWindow
    {
        public List<NetworkData> MyDataWindowNetworkCollection
        {
            get { return GetWifiDataContainer().ItsWifiDataHeaderList.ToList().ConvertAll(ToNetworkData); }
        }

        internal static NetworkData ToNetworkData(IWifiData data)
        {
            return new NetworkData(data.ItsTimestamp, data.ItsMacAddress.Bytes, data.ItsPrivacyString, data.ItsSsid,
                data.ItsChannel, data.ItsRssi, data.ItsSignalQuality, data.ItsSupportedRates, data.ItsMode);
        }
    }
}

namespace RalnoVan.Model
{
    /// <summary>
    /// The oldest Wi-Fi manager subscribes to the window's events with += and -= (read as
    /// event = event + handler, the same event back): a handler of the oldest model's network data
    /// gets the window's Wi-Fi data made NetworkData.
    /// </summary>
    public static class DataWindowOldWifiNames
    {
        private static readonly ConditionalWeakTable<object, Dictionary<Delegate, Delegate>> Wrappers =
            new ConditionalWeakTable<object, Dictionary<Delegate, Delegate>>();

        extension<T>(RegisteredEventHandler<T>)
        {
            public static RegisteredEventHandler<T> operator +(RegisteredEventHandler<T> registered, EventHandler<T> handler)
            {
                registered.Register(handler);
                return registered;
            }

            public static RegisteredEventHandler<T> operator -(RegisteredEventHandler<T> registered, EventHandler<T> handler)
            {
                registered.Unregister(handler);
                return registered;
            }
        }

        extension(RegisteredEventHandler<TimeWindow.DataWindowDataEventArgs<IWifiData>>)
        {
            public static RegisteredEventHandler<TimeWindow.DataWindowDataEventArgs<IWifiData>> operator +(
                RegisteredEventHandler<TimeWindow.DataWindowDataEventArgs<IWifiData>> registered,
                EventHandler<DataWindowDataEventArgs<NetworkData>> handler)
            {
                EventHandler<TimeWindow.DataWindowDataEventArgs<IWifiData>> wrapper = (sender, e) =>
                    handler(sender, new DataWindowDataEventArgs<NetworkData>(e.AddedData.ConvertAll(TimeWindow.DataWindow.ToNetworkData)));
                lock (Wrappers)
                {
                    Wrappers.GetOrCreateValue(registered)[handler] = wrapper;
                }
                registered.Register(wrapper);
                return registered;
            }

            public static RegisteredEventHandler<TimeWindow.DataWindowDataEventArgs<IWifiData>> operator -(
                RegisteredEventHandler<TimeWindow.DataWindowDataEventArgs<IWifiData>> registered,
                EventHandler<DataWindowDataEventArgs<NetworkData>> handler)
            {
                Delegate wrapper;
                lock (Wrappers)
                {
                    Dictionary<Delegate, Delegate> wrappers = Wrappers.GetOrCreateValue(registered);
                    if (!wrappers.TryGetValue(handler, out wrapper))
                        return registered;
                    wrappers.Remove(handler);
                }
                registered.Unregister((EventHandler<TimeWindow.DataWindowDataEventArgs<IWifiData>>)wrapper);
                return registered;
            }
        }
    }
}
