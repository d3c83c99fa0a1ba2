namespace RalnoVan.Winssider.Services
{
    public partial class WinssiderLocalizer
    {
        /// <summary>
        /// The satellite string resources (ASSEMBLY_FORMAT, RESOURCE_SOURCE) are not in this code base, so a
        /// lookup gives an opaque key of its own: the key asked for.
        /// </summary>
        public string Localize(string key, string resourceDictionary = null)
        {
            return key;
        }
    }
}
