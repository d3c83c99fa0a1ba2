/*
 * Applies command line options and app settings once, when the module system calls Initialize on
 * this exported module. Composition fills the imported services beforehand.
 * HandleCommandLineOptions then uses them to set, in order, the configuration name, log level,
 * thread culture, single log file mode and license activation, before the startup trace line is
 * written.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.LicenseModule.Services;
using RalnoVan.Services;
using RalnoVan.Diagnostics;
using Chanalyzer.Properties;
using System.Globalization;

namespace Chanalyzer
{
    /// <summary>
    /// This class is for code that runs before/after other module initializations.
    /// </summary>
    [Export(typeof(IModule))]
    public class ChanalyzerModuleDefinition : IModule
    {
        #region Public Method(s).

        [Import]
        private TraceTextFileLoggerHandler _TraceTextFileLoggerHandler;
        [Import]
        private IAppSettingsAccessor _AppSettingsAccess;
        [Import]
        private ChanalyzerAppInfo _ChanalyzerAppInfo;

        [Import]
        private PlaybackInteractionLogger _playbackInteractionLogger;

        [Import]
        private RalnoVanLicenseActivator _RalnoVanLicenseActivator;

        public void Initialize()
        {
            HandleCommandLineOptions();

            Trace.TraceInformation("-------- Initializing Chanalyzer '{0}' ---------", GetType().Name);
        }

        private void HandleCommandLineOptions()
        {
            var ChanalyzerCommandLineOptions = RalnoVan.Helper.ChanalyzerCommandLineOptions.s_ChanalyzerCommandLineOptions;

            if (!string.IsNullOrWhiteSpace(ChanalyzerCommandLineOptions.Configuration))
            {
                Trace.TraceInformation("Command line configuration reads '{0}'", ChanalyzerCommandLineOptions.Configuration);
                _ChanalyzerAppInfo.SetConfiguration(ChanalyzerCommandLineOptions.Configuration);
            }

            if (ChanalyzerCommandLineOptions.ConfigLogLevel > 0)
            {
                // Levels above 7 are clamped, then scaled by 8: option 3 gives 24, and option 12
                // gives 7 * 8 = 56; zero or negative values leave the log level unchanged.
                var maxLevel = Math.Min(ChanalyzerCommandLineOptions.ConfigLogLevel, 7);
                LogManager.Instance.LogLevel = maxLevel * 8;
            }

            if (!string.IsNullOrWhiteSpace(ChanalyzerCommandLineOptions.UserCultureString))
            {
                // An unknown culture name makes the CultureInfo constructor throw; without a
                // culture option, the invariant culture is used rather than the system one.
                SetCultureInfo(new CultureInfo(ChanalyzerCommandLineOptions.UserCultureString));
            }
            else
            {
                SetCultureInfo(CultureInfo.InvariantCulture);
            }

            // Either the command line switch or the default app setting turns on single log file
            // mode.
            if (ChanalyzerCommandLineOptions.EnableSingleInstanceMode
                || _AppSettingsAccess.ReadDefaultSetting<bool>(AppSetting.EnableSingleInstanceChanalyzerRunning))
            {
                _TraceTextFileLoggerHandler.UseSingleLogFile();
                Trace.WriteLine("Single instance mode is enabled.");
            }

            if (ChanalyzerCommandLineOptions.HasLicenseOptions)
                _RalnoVanLicenseActivator.SetLicenseAndDownloadToken();
        }

        /// <summary>
        /// Changes both the formatting culture and the resource culture, but only for the calling
        /// thread.
        /// </summary>
        public void SetCultureInfo(CultureInfo cultureInfo)
        {
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }

        #endregion Public Method(s).
    }
}
