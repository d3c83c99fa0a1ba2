/*
 * Localizer exported both as ILocalizer and as its own type, so either contract resolves to it.
 */
using System.Resources;
using System.Windows;
using System.Windows.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Windows.Properties;
using System.ComponentModel.Composition;

namespace RalnoVan.Winssider.Services
{
	[Export(typeof(ILocalizer))]
	[Export(typeof(WinssiderLocalizer))]
	public partial class WinssiderLocalizer : ILocalizer
    {
        #region Fields

        /// <summary>
        /// {0} is a composite-format placeholder, so this string needs string.Format before it can
        /// be used as a name.
        /// </summary>
        private const string ASSEMBLY_FORMAT = "RalnoVan.ResourceSatellite:{0}";
        private const string RESOURCE_SOURCE = "StringResources";

        #endregion
    }
}
