using System;
using System.Diagnostics;
using RalnoVan.Tonic.Common.Properties;

namespace RalnoVan.Tonic.Common.Services
{
    public partial class ChanalyzerUIStringsProvider
    {
        /// <summary>
        /// Reads the common UI strings, as <see cref="RalnoVanAppUIStringsProvider"/> does.
        /// </summary>
        public ChanalyzerUIStringsProvider()
        {
            _resourceManager = StringResources.ResourceManager;
        }

        /// <summary>
        /// Null for an absent key; a failed lookup is traced and gives an empty string.
        /// </summary>
        public string GetUIString(string stringKey)
        {
            try
            {
                return _resourceManager.GetString(stringKey);
            }
            catch (Exception ex)
            {
                Trace.TraceError("From GetUIString(): stringKey = '" + stringKey + "': ex:" + ex.Message);
                return string.Empty;
            }
        }
    }
}
