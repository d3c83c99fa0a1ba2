using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.Contracts;

using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.UI;

namespace RalnoVan.Winssider.Services
{
    ///<inheritdoc></inheritdoc>
    public partial class ModuleLoader : IModuleLoader
    {
        #region Fields

        /// <summary>
        /// List of modules (as guids embedded in attributes)
        /// </summary>
        protected readonly List<String> _supportedModulesGuids;

		#endregion
    }
}
