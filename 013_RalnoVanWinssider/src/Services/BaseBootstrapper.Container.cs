using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;

namespace RalnoVan.Winssider.Services
{
    public abstract partial class BaseBootstrapper
    {
        /// <summary>
        /// Leaves the given part out of each catalog of the aggregate. The one library holds both editions' licence
        /// services, each exported as WinssiderLicenseService; each edition leaves the other's out, so the single
        /// import of that service finds its own.
        /// </summary>
        public static void LeaveOutOfCatalog(AggregateCatalog aggregateCatalog, Type partType)
        {
            string contractName = AttributedModelServices.GetContractName(partType);
            foreach (var catalog in aggregateCatalog.Catalogs.ToList())
            {
                aggregateCatalog.Catalogs.Remove(catalog);
                aggregateCatalog.Catalogs.Add(catalog.Filter(part => part.ExportDefinitions.All(export => export.ContractName != contractName)));
            }
        }
    }
}
