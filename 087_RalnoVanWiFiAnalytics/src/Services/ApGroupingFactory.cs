/*
 * Maps a vendor name to an access-point grouping strategy and can also list every strategy on
 * offer. GetAllApGroupingStrategies builds one new instance of each of the three strategies.
 * GetSelectedApGroupingStrategies checks the vendor against the name constants in a fixed order
 * and returns a new strategy for the first one that matches.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.WiFiAnalytics.Services
{
    [Export(typeof(RalnoVan.WiFiAnalytics.Interfaces.IApGroupingFactory))]
    public class ApGroupingFactory : RalnoVan.WiFiAnalytics.Interfaces.IApGroupingFactory
    {
        /// <summary>
        /// Each name is matched anywhere in the vendor string, ignoring case, not only at its
        /// start.
        /// </summary>
        private const string NetgearVendorBeginsWith = "Netgear";
        private const string TpLinkVendorBeginsWith = "Tp-Link";
        private const string EeroVendorBeginsWith = "eero";
        private const string ActiontecVendorBeginsWith = "Actiontec";
        private const string UbiquitiVendorBeginsWith = "Ubiquiti";

        /// <summary>
        /// Gets all ApGroupingStrategies
        /// </summary>
        /// <returns></returns>
        public List<IApGroupingStrategy> GetAllApGroupingStrategies()
        {
            // Every call returns new instances, so callers never share strategy state.
            var strategies = new List<IApGroupingStrategy>();

            strategies.Add(new DefaultApGroupingStrategy());
            strategies.Add(new RangeRoutersApGroupingStartegy());
            strategies.Add(new AccessPointApGroupingStrategy());

            return strategies;
        }

        public IApGroupingStrategy GetSelectedApGroupingStrategies(string vendor)
        {
            IApGroupingStrategy groupingStrategy = null;

            // The vendor must not be null. The first match wins, so "Netgear Ubiquiti" gives the
            // range-router strategy.
            if (vendor.IndexOf(EeroVendorBeginsWith, StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                groupingStrategy = new DefaultApGroupingStrategy();
            }
            else if (vendor.IndexOf(ActiontecVendorBeginsWith, StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                groupingStrategy = new DefaultApGroupingStrategy();
            }
            else if (vendor.IndexOf(NetgearVendorBeginsWith, StringComparison.InvariantCultureIgnoreCase) != -1 || vendor.IndexOf(TpLinkVendorBeginsWith, StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                groupingStrategy = new RangeRoutersApGroupingStartegy();
            }
            else if (vendor.IndexOf(UbiquitiVendorBeginsWith, StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                groupingStrategy = new AccessPointApGroupingStrategy();
            }

            // Stays null when no vendor name matches.
            return groupingStrategy;
        }
    }
}
