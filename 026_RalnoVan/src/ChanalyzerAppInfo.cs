/*
 * Supplies application details to the update and analytics parts through MEF, exported both as the
 * base type and as itself. Icons come from embedded resources. The update feed address is taken
 * from an override, then a registry value, then a setting, in that order. The analytics cache
 * folder is named after the assembly's GUID.
 */
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Interface;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Magpie;
using RalnoVan.Model.Interface;
using RalnoVan.Resources.Properties;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Runtime.InteropServices;

namespace RalnoVan
{
    [Export(typeof(ApplicationInformationBase))]
    [Export(typeof(ChanalyzerAppInfo))]
    public partial class ChanalyzerAppInfo : ApplicationInformationBase
    {
        #region Public Properties

        /// <summary>
        /// When set, this takes priority over the registry and settings in GetUpdateUrl.
        /// </summary>
        public string ItsAlternateUpdateUrl { get; set; }

        /// <summary>
        /// The application's version as text (the analytics client is handed it).
        /// </summary>
        public string Version => AppVersion.ToString();

        [NotNull]
        public string ItsAmplitudeCachePath
        {
            get
            {
                // The folder name embeds the assembly GuidAttribute value, so assemblies with
                // different GUIDs get separate cache folders; the attribute must be present.
                var globalIdAttribute = GetApplicationAttribute<GuidAttribute>();
                string applicationGuid = globalIdAttribute.Value;

                return PathHelpers.CombineWithLocalAppDataPath($@"Chanalyzer\cache_{applicationGuid}");
            }
        }

        #endregion Public Properties

        #region Private Fields

        private readonly IRegistryIO itsRegistryIO;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// MEF calls this constructor and supplies the registry reader.
        /// </summary>
        [ImportingConstructor]
        public ChanalyzerAppInfo(IRegistryIO registryIO)
        {
            itsRegistryIO = registryIO;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Gets the application's icon represented as an image.
        /// </summary>
        /// <returns></returns>
        public override Image GetUpdateAppImage()
        {
            // A new Bitmap is built from the resource image on every call, so each caller gets its
            // own copy to dispose.
            return new Bitmap(Resources.Properties.Resources.icon);
        }

        /// <summary>
        /// Gets the application's icon.
        /// </summary>
        /// <returns></returns>
        public override Icon GetUpdateWindowIcon()
        {
            return Resources.Properties.Resources.favicon;
        }

        public string GetUpdateUrl()
        {
            string url = ItsAlternateUpdateUrl;

            // At each step only null counts as absent; an empty string from the property or the
            // registry is returned as it is.
            if (url == null)
            {
                // Reads the key from the machine-wide registry under the application's fixed
                // prefix.
                url = itsRegistryIO.ReadFromRegistry(
                    regPath: MagicStrings.Registry.LOCAL_MACHINE_REGISTRY_PREFIX,
                    key: MagpieConstants.REGISTRY_URL_KEY,
                    registryType: RegistryType.LocalMachine);

                if (url == null)
                {
                    // This is the last fallback, used when neither the override nor the registry
                    // supplies a value.
                    url = Resources.Properties.Settings.Default.AppCastUrl;
                }
            }

            return url;
        }

        public string GetTitle()
        {
            return Resources.Properties.Settings.Default.ApplicationName;
        }

        #endregion Public Methods
    }
}
