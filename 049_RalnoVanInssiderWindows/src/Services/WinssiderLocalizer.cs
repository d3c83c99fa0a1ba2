/*
 * Localizes a key by looking it up in a named resource-satellite dictionary, using StringResources
 * when no dictionary name is given; it is exported through MEF both as ILocalizer and under its
 * own type.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export(typeof(ILocalizer))]
    [Export(typeof(WinssiderLocalizer))]
    public class WinssiderLocalizer : ILocalizer
    {
        private const string RESOURCE_SATELLITE_FORMAT = "RalnoVan.ResourceSatellite:{0}";
        private const string STRING_RESOURCES = "StringResources";

        public virtual string Localize(string key, string dictName = null)
        {
            // Null, empty and whitespace-only names all fall back to the default dictionary.
            if (String.IsNullOrWhiteSpace(dictName))
            {
                dictName = STRING_RESOURCES;
            }
            // With the default, the dictionary name becomes
            // "RalnoVan.ResourceSatellite:StringResources".
            return SatelliteResources.GetString(key, Strings.Format(RESOURCE_SATELLITE_FORMAT, dictName));
        }
    }
}
