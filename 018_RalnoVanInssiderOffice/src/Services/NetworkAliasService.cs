using System.Collections.Generic;
using CsvHelper;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.WiFi.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Aliases are keyed by a 64-bit number, so two access points with the same key share one
    /// alias.
    /// </summary>
    [Export]
    public class NetworkAliasService
    {
        private string _itsAliasPath;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Prefixes for log messages written when reading or writing the alias file fails.
        /// </summary>
        private const string ExceptionSavingAlias = "Exception saving alias file:";
        private const string ExceptionLoadingAlias = "Exception loading alias file:";
        private const string ApAliasString = "ApAlias";
        private Dictionary<ulong, string> _itsApAliases;

        public Dictionary<ulong, string> ItsApAliases
        {
            get
            {
                return _itsApAliases;
            }
            // Only this class can replace the whole dictionary, but callers can still add or
            // remove entries through the getter.
            private set
            {
                _itsApAliases = value;
            }
        }
    }
}
