/*
 * Exposes a MEF-exported service holding a WiPryClarityCli instance, with public delegate fields
 * that callers assign to get connection notices and RSSI readings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVanWiPryClarityCli;

namespace RalnoVan.WiPryClarityCliWrapper
{
    [Export]
    public partial class WiPryClarityCliWrapperService : IDisposable
    {
        private readonly WiPryClarityCli _wiPryClarityCli;
        public WiPryConnectedCallback WiPryConnectedCallbackHandler;
        public WiPryDataReceivedCallback WiPryDataReceivedCallbackHandler;

        public delegate void WiPryConnectedCallback();
        /// <summary>
        /// Each call pairs a list of float RSSI values with a single radio band value.
        /// </summary>
        public delegate void WiPryDataReceivedCallback(List<float> rssiList, Enums.WiPryRadioBandCli band);
    }
}
