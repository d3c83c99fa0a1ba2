using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Inssider.Services
{
    public partial class MaxRadioCountTracker
    {
        internal const string MaxRadioCountKey = "max_radio_count";

        [ImportingConstructor]
        public MaxRadioCountTracker(RadioStore radioStore)
        {
            _radioStore = radioStore;
        }

        /// <summary>
        /// The most radios the radio store has held when asked, this time included.
        /// </summary>
        public Dictionary<string, string> CollectAppCloseData()
        {
            _itsMaxRadioCount = Math.Max(_itsMaxRadioCount, _radioStore.NetworkDataGroups?.Count ?? 0);
            return new Dictionary<string, string> { { MaxRadioCountKey, _itsMaxRadioCount.ToString() } };
        }
    }
}
