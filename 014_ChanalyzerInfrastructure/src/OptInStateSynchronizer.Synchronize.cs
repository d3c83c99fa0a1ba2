using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Xml.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;

namespace Chanalyzer.Infrastructure
{
    public partial class OptInStateSynchronizer
    {
        [ImportingConstructor]
        public OptInStateSynchronizer(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
        {
            this.eventAggregator = eventAggregator;
            this.appSettingsAccessor = appSettingsAccessor;
            // The stored choice, for the programs that never call Synchronize (the Winssider editions' Help item).
            ItsOptInFlag = appSettingsAccessor.ReadDefaultSetting<bool>(METRICS_COLLECTION_ENABLED_SETTINGS_KEY);
        }

        /// <summary>
        /// Reads the metrics opt-in choice from the settings. A settings file holding a choice
        /// (its root element's text, "true" or "false") wins and is written back to the settings;
        /// a missing or unreadable file leaves the stored choice as it is.
        /// </summary>
        public void Synchronize(string settingsFilePath)
        {
            if (isSynchronizing)
            {
                return;
            }

            isSynchronizing = true;
            try
            {
                ItsOptInFlag = appSettingsAccessor.ReadDefaultSetting<bool>(METRICS_COLLECTION_ENABLED_SETTINGS_KEY);
                bool fileFlag;
                if (TryReadFlag(settingsFilePath, out fileFlag) && fileFlag != ItsOptInFlag)
                {
                    ItsOptInFlag = fileFlag;
                    appSettingsAccessor.WriteDefaultSetting(METRICS_COLLECTION_ENABLED_SETTINGS_KEY, fileFlag);
                }
            }
            finally
            {
                isSynchronizing = false;
            }
        }

        private static bool TryReadFlag(string settingsFilePath, out bool flag)
        {
            flag = false;
            if (!File.Exists(settingsFilePath))
            {
                return false;
            }

            try
            {
                return bool.TryParse(XElement.Load(settingsFilePath).Value.Trim(), out flag);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
