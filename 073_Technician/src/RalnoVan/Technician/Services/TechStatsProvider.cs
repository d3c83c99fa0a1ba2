/*
 * Exported through MEF as the stats provider. It starts a time tracker and reads the API
 * credentials once at construction. On each request, it merges base time and credential streams
 * with every imported collector's output, adds the session location, and hands the result with the
 * ids to the formatter.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Technician.Interfaces;
using RalnoVan.Technician.Models;

namespace RalnoVan.Technician.Services
{
    [Export(typeof(ITechStatsProvider))]
    public class TechStatsProvider : ITechStatsProvider
    {
        private readonly ITechStatsTimeTracker ItsTimeTracker;

        private readonly string ItsApiKey;

        private readonly string ItsApiSecret;

        [ImportMany]
        internal IEnumerable<ITechInfoCollector> ItsCollectors { get; set; }

        [ImportingConstructor]
        public TechStatsProvider(IAppSettingsAccessor appSettingsAccessor, ITechStatsTimeTracker techStatsTimeTracker)
        {
            ItsTimeTracker = techStatsTimeTracker;
            // Started at construction, so the start time in every request is when this provider
            // was created, not when the data was requested.
            ItsTimeTracker.Start();
            ItsApiKey = appSettingsAccessor.ReadDefaultSetting<string>(MagicStrings.TechAnalyticsApiKeySettingsKey);
            ItsApiSecret = appSettingsAccessor.ReadDefaultSetting<string>(MagicStrings.TechAnalyticsApiSecretSettingsKey);
        }

        public async Task<T> GetDataAsync<T>(TechSessionInfo sessionInfo, ITechDataFormatter<T> formatter)
        {
            return await Task.Factory.StartNew(() =>
            {
                var info = new Dictionary<string, object>
                {
                    {MagicStrings.JsonLivePayloadTechIdKey, sessionInfo.ItsTechId},
                    {MagicStrings.JsonLivePayloadCustomerIdKey, sessionInfo.ItsCustomerId}
                };
                // The base streams seed the fold. Union drops only pairs that are equal in both
                // key and value, so two sources giving one key different values make ToDictionary
                // throw.
                var datastreams = ItsCollectors.Select(pCollector => pCollector.Collect())
                    .Aggregate(GetBaseDatastreams(), (pCurrent, pNext) => pCurrent.Union(pNext).ToDictionary(pKvp => pKvp.Key, pKvp => pKvp.Value));
                // Assigned after merging, so the session location always replaces any collector
                // value for this key; a null location is sent as an empty string.
                datastreams[MagicStrings.TechStreamLocationKey] = sessionInfo.ItsLocation ?? string.Empty;
                info.Add(MagicStrings.TechDatasetKey, datastreams);

                return formatter.Format(info);
            });
        }

        private Dictionary<string, string> GetBaseDatastreams()
        {
            return new Dictionary<string, string>
                   {
                       {MagicStrings.TechStreamStartTimeKey, ItsTimeTracker.ItsStartTime.ToShortDateString()},
                       {MagicStrings.TechStreamTimeTrackerKey, ItsTimeTracker.ToString()},
                       {MagicStrings.TechStreamApiKeyKey, ItsApiKey},
                       {MagicStrings.TechStreamApiSecretKey, ItsApiSecret}
                   };
        }
    }
}
