/*
 * Holds a CLI client instance and two public callback slots: one for a connection notice and one
 * carrying float lists tagged with a radio band.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiPryCliWrapper.Enums;
using RalnoVanWiPryClarityCli;

namespace RalnoVan.WiPryCliWrapper
{
    [Export]
    public partial class WiPryClarityCliWrapper : IDisposable
    {
        private readonly WiPryClarityCli _wiPryClarityCli;

        public delegate void WiPryConnectedCallback();
        public WiPryConnectedCallback WiPryConnectedCallbackHandler;

        public delegate void WiPryDataReceivedCallback(List<float> rssiList, WiPryRadioType band);
        /// <summary>
        /// This is a plain field, not an event, so assigning a handler replaces any earlier one.
        /// </summary>
        public WiPryDataReceivedCallback WiPryDataReceivedCallbackHandler;
    }
}
