/*
 * ILocalizer holding a resource-assembly format with one {0} placeholder and the StringResources
 * dictionary name.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Winssider.Services
{
    [Export(typeof(ILocalizer))]
    [Export(typeof(WinssiderLocalizer))]
    public class WinssiderLocalizer : ILocalizer
    {
        private const string RESOURCE_ASSEMBLY_FORMAT = "RalnoVan.ResourceSatellite:{0}";
        private const string RESOURCE_DICTIONARY_NAME = "StringResources";
    }
}
