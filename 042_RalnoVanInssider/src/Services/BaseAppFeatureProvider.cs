using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Inssider.Services
{
    // This class stores a dictionary of it's string keys to boolean values, each representing
    // the existence or non-existence of specific features of the application.
    public partial class BaseAppFeatureProvider : IAppFeatureProvider
    {
        /// <summary>
        /// Each key maps to true when that feature is present and false when it is absent.
        /// </summary>
        protected Dictionary <string, bool> _featuresDictionary;
    }
}
