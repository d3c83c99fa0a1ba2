/*
 * Exported for MEF composition, the class holds a WebClient, an OUI paths provider and an
 * app-settings accessor, alongside a fixed download address and flags for progress and success.
 */
using System.ComponentModel.Composition;
using System.Net;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.WiFi.Services
{
    [Export]
    public partial class OuiDownloader
    {
        private const string OUI_FILE_URL = "https://oui-updates.example/oui";

        public bool ItsDowloadSuccessfulFlag { get; private set; }

        /// <summary>
        /// Public, so that other code can read or write the same settings entry.
        /// </summary>
        public const string LAST_OUI_UPDATE_EXECUTED_SETTINGS_KEY = "lastOuiUpdateExecutedTime";

        private readonly WebClient webClient;
        private readonly OuiPathsProvider ItsPathsProvider;

        private readonly IAppSettingsAccessor ItsAppSettingsAccessor;


        protected bool _updateInProgress;
        protected bool _dowloadSuccessfulFlag;
    }
}
