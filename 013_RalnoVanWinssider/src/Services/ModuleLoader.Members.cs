using System;
using System.Collections.Generic;
using System.Linq;

using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Winssider.Services
{
    public partial class ModuleLoader
    {
        /// <summary>
        /// Accepts the modules whose attribute carries one of these guids.
        /// </summary>
        public ModuleLoader(IEnumerable<string> supportedModulesGuids)
        {
            _supportedModulesGuids = new List<String>(supportedModulesGuids);
        }

        ///<inheritdoc></inheritdoc>
        public bool ShouldLoadModuleWithAttribute(RalnoVanModuleAttribute attribute)
        {
            // A module without a guid is never one this program asked for.
            return attribute != null && !String.IsNullOrEmpty(attribute.Guid)
                && _supportedModulesGuids.Any(guid => String.Equals(guid, attribute.Guid, StringComparison.OrdinalIgnoreCase));
        }
    }
}
