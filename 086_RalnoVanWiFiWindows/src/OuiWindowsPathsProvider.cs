using RalnoVan.WiFi.Services;
using System.ComponentModel.Composition;

namespace RalnoVan.WiFi.Windows
{
    /// <summary>
    /// Exported under the base type, so importers of OuiPathsProvider get this Windows
    /// implementation.
    /// </summary>
    [Export(typeof(OuiPathsProvider))]
    public class OuiWindowsPathsProvider : OuiPathsProvider
    {
        /// <summary>
        /// Provides OUI files and their information
        /// </summary>
        public OuiWindowsPathsProvider() : base()
        {
        }
    }
}
