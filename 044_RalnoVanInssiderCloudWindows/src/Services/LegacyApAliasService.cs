/*
 * Holds, as a MEF part, the state for a legacy access point alias file: its full path, a
 * load-error message and a dictionary from ulong keys to alias strings.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Inssider.Bssids;
using RalnoVan.Inssider.Cloud.Interfaces;
using RalnoVan.Inssider.Perf.OUI;
using RalnoVan.Inssider.Perf.RateSets;
using RalnoVan.Infrastructure.Csv;
using RalnoVan.Inssider.Security;
using RalnoVan.WiFi.Core;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Perf.Filters;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Inssider.Cloud.Windows.Services
{
    /// <summary>
    /// Exported twice, so importers may ask for the concrete class or for ILegacyApAliasService.
    /// </summary>
    [Export]
    [Export(typeof(ILegacyApAliasService))]
    public class LegacyApAliasService : ILegacyApAliasService
    {
        #region Constants
        /// <summary>
        /// A bare name without an extension, unlike the CSV names in AccessPointAliasCacheService.
        /// </summary>
        private const string APALIASFILENAME = "ApAlias";
        private const string LOADAPALIASEXCEPTIONMSG = "Exception loading Legacy ApAlias file";
        #endregion Constants

        #region Persistent state variables
        private string _apAliasFullPath;
        private readonly bool _canLoadLegacy;
        /// <summary>
        /// Get-only, so its value is fixed once construction ends.
        /// </summary>
        public bool ItsHasLegacyAliasFileFlag { get; }
        private Dictionary<ulong, string> _legacyAliasDictionary;

        #endregion Persistent state variables

    }
}
