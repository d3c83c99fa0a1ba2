using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Inssider.Windows.Services
{
    public partial class ModuleLoader
    {
        /// <summary>
        /// Accepts the modules whose attribute carries one of these guids.
        /// </summary>
        public ModuleLoader(IEnumerable<string> supportedModulesGuids)
        {
            _supportedModulesGuids = new List<string>(supportedModulesGuids);
        }

        /// <summary>
        /// A module without a guid is never one this program asked for.
        /// </summary>
        public bool ShouldLoadModuleWithAttribute(RalnoVanModuleAttribute attribute)
        {
            return attribute != null && !string.IsNullOrEmpty(attribute.Guid)
                && _supportedModulesGuids.Any(guid => string.Equals(guid, attribute.Guid, StringComparison.OrdinalIgnoreCase));
        }
    }
}
