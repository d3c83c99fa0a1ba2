/*
 * Ranks USB adapters by looking up their exact name in a fixed table, which the constructor builds
 * once. Names missing from the table fall back to rank 10, which is below every listed entry. Each
 * unrecognised name that is not blank is also reported through a lazily imported logger, when that
 * import has been set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Capture.Backend.Services
{
    /// <summary>
    /// Service provides precedence values to 'known' USB Adapters.
    /// </summary>
    [Export(typeof(IAdapterRankProviderService))]
    public class AdapterRankProviderService : IAdapterRankProviderService
    {
        /// <summary>
        /// Uses the default case-sensitive string comparer, so "asus usb-ax56" is treated as
        /// unknown and ranks 10.
        /// </summary>
        Dictionary<string, int> _rankDict;

        /// <summary>
        /// Lazy defers creating the logger until the first unknown name needs reporting.
        /// </summary>
        [Import]
        internal Lazy<IUnilyticsLogger> UnilyticsLoggerLazy;

        [ImportingConstructor]
        public AdapterRankProviderService()
        {
            // Ranks run from 0 to 9, with 1 unassigned. A lower number means higher precedence.
            _rankDict = new Dictionary<string, int>
            {
                { "ASUS USB-AX56", 0},
                { "Alfa AWUS1900", 2},
                { "Edimax EW-7833UAC", 3},
                { "Linksys WUSB6300 v2", 4},
                { "Linksys WUSB6300", 5},
                { "TP-LINK Archer T9UH v2", 6},
                { "Edimax EW-7822UAC", 7},
                { "Realtek 8812AU", 8},
                { "ASUS USB-AC53", 9}
            };
        }
        /// <summary>
        /// Gets the rank of the adapter based on its exact name.
        /// Unknown or empty names get the lowest precedence.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetAdapterRankBasedOnName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return 10;

            if (_rankDict.ContainsKey(name))
            {
                return _rankDict[name];
            }
            else
            {
                // The field stays null unless composition filled the import, so lookups still work
                // without logging.
                if (UnilyticsLoggerLazy != null)
                {
                    UnilyticsLoggerLazy.Value.SendMessage("Unknown Adapter", new Dictionary<string, string> {
                        { "Adapter Name", name }
                    }, null);
                }
            }
            // Unknown names reach this line after being reported. Blank names returned earlier
            // without being reported.
            return 10;
        }
    }
}
