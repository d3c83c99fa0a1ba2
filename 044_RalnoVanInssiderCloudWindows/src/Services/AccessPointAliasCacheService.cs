/*
 * Keeps, as a MEF part, what is needed to handle two CSV files: an access point metadata file and
 * an alias file. Each file has its own full path and load-error prefix. Loaded metadata sits in a
 * dictionary keyed by ulong. Two public flags, settable only inside the class, report which files
 * were found and loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Bssids;
using RalnoVan.Inssider.Cloud.Interfaces;
using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.Inssider.Perf.OUI;
using RalnoVan.Inssider.Perf.RateSets;
using RalnoVan.Infrastructure.Csv;
using RalnoVan.Inssider.Security;
using RalnoVan.WiFi.Core;
using System.Runtime.CompilerServices;
using RalnoVan.Inssider.Perf.Filters;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.Provisioning.Models;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Cloud.Windows.Services
{
    /// <summary>
    /// Exported under its concrete type only, so importers must request
    /// AccessPointAliasCacheService itself.
    /// </summary>
    [Export]
    public class AccessPointAliasCacheService
    {
        #region Constants
        private const string METADATAFILENAME = "AccessPointMetaData.csv";
        private const string LOADMETADATAEXCEPTIONMSG = "Exception loading AP MetaData file:";
        private const string SAVEMETADATAEXCEPTIONMSG = "Exception saving AP MetaData file:";
        private const string APALIASFILENAME = "AccessPointAlias.csv";
        private const string LOADAPALIASEXCEPTIONMSG = "Exception loading Legacy Alias file:";
        #endregion

        #region Dependencies
        private readonly IEventAggregator _eventAggregator;
        private readonly IAccessPointMetaDataService _accessPointMetaDataService;

        /// <summary>
        /// Readonly, so it can be set only in a constructor or initializer.
        /// </summary>
        private readonly User _user;
        #endregion

        #region Public properties
        /// <summary>
        /// Flag indicating we successfully found and loaded the MetaData file.
        /// </summary>
        public bool ItsHasMetaDataFileFlag { get; private set; }

        /// <summary>
        /// Flag indicating we successfully found and loaded one of the alias files.
        /// </summary>
        public bool ItsHasLegacyFileFlag { get; private set; }
        #endregion

        #region Persistent state variables
        private string _apDataFullPath;
        private string _apAliasFullPath;
        /// <summary>
        /// Not initialised, so it stays null until assigned.
        /// </summary>
        private Dictionary<ulong, BssidMetaData> _bssidMetaDataDictionary;
        /// <summary>
        /// Starts true, unlike _shouldSaveMetaData, which starts false.
        /// </summary>
        private bool _upgradeApAlias = true;
        private bool _shouldSaveMetaData;
        #endregion
    }

}
