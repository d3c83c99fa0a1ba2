/*
 * Keeps one decoration object per ESSID key and one per radio key, both derived from an access
 * point, so display state such as IsGraphing persists across lookups. The TryAdd methods create a
 * decoration on first request and return that same instance afterwards. The TryGet methods only
 * look up, returning null when nothing was added for the key. The display-mode updates overwrite
 * IsGraphing on every stored decoration, and the count methods report how many are currently
 * graphing.
 */
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Controller;
using RalnoVan.Interface;
using RalnoVan.WiFi.Interfaces;
using static RalnoVan.WiFi.Models.EssidStore;
using static RalnoVan.WiFi.Models.RadioStore;

namespace RalnoVan.Services
{
    public class DecoratedWiFiDataProvider : IDecoratedWiFiDataProvider
    {
        readonly Dictionary<EssidDictionaryKey, WifiDataDecoration> itsDecoratedEssids;
        readonly Dictionary<RadioDictionaryKey, WifiDataDecoration> itsDecoratedRadios;

        public DecoratedWiFiDataProvider()
        {
            itsDecoratedEssids = new Dictionary<EssidDictionaryKey, WifiDataDecoration>();
            itsDecoratedRadios = new Dictionary<RadioDictionaryKey, WifiDataDecoration>();
        }

        public WifiDataDecoration TryAddDecoratedEssid(IAccessPoint ap)
        {
            WifiDataDecoration decoration;
            // Lookup relies on key equality, not reference, since a fresh key is built each time;
            // any access points mapping to equal keys share one decoration.
            if (itsDecoratedEssids.TryGetValue(new EssidDictionaryKey(ap), out decoration))
                return decoration;

            decoration = new WifiDataDecoration();
            itsDecoratedEssids.Add(new EssidDictionaryKey(ap), decoration);
            return decoration;
        }

        public WifiDataDecoration TryAddDecoratedRadio(IAccessPoint ap)
        {
            WifiDataDecoration decoration;
            if (itsDecoratedRadios.TryGetValue(new RadioDictionaryKey(ap), out decoration))
                return decoration;

            decoration = new WifiDataDecoration();
            itsDecoratedRadios.Add(new RadioDictionaryKey(ap), decoration);
            return decoration;
        }

        /// <summary>
        /// Returns null until TryAddDecoratedEssid has stored a decoration for an equal key;
        /// nothing is created here.
        /// </summary>
        public WifiDataDecoration TryGetDecoratedEssidForAp(IAccessPoint ap)
        {
            WifiDataDecoration decoration;
            itsDecoratedEssids.TryGetValue(new EssidDictionaryKey(ap), out decoration);
            return decoration;
        }

        /// <summary>
        /// Returns null until TryAddDecoratedRadio has stored a decoration for an equal key.
        /// </summary>
        public WifiDataDecoration TryGetDecoratedRadioForAp(IAccessPoint ap)
        {
            WifiDataDecoration decoration;
            itsDecoratedRadios.TryGetValue(new RadioDictionaryKey(ap), out decoration);
            return decoration;
        }

        public void UpdateDecoratedEssidsDisplayMode(bool displayMode)
        {
            // Replaces any individually toggled state on every ESSID decoration.
            foreach (var essid in itsDecoratedEssids)
            {
                essid.Value.IsGraphing = displayMode;
            }
        }

        public void UpdateDecoratedRadiosDisplayMode(bool displayMode)
        {
            foreach (var radio in itsDecoratedRadios)
            {
                radio.Value.IsGraphing = displayMode;
            }
        }

        public int CalculateNumOfGraphableEssids()
        {
            // Recomputed on every call by scanning all ESSID decorations; nothing is cached.
            return itsDecoratedEssids.Count(a => a.Value.IsGraphing);
        }

        public int CalculateNumOfGraphableRadios()
        {
            return itsDecoratedRadios.Count(a => a.Value.IsGraphing);
        }
    }
}
