/*
 * Opens a capture file in an external network analyzer and tells the user and analytics how it
 * went. Whether the executable exists at its fixed path is read once at construction and exposed
 * through WiresharkIsInstalled. After MEF sets the lazy logger import, OnImportsSatisfied logs
 * that status. LaunchWireshark quotes the file name and starts the process. It then chooses a
 * plain success text or a localized failure text and, in finally, publishes a banner and logs a
 * launch event.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Reflection;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Utility;
using UnilyticsLogger = RalnoVan.UnilyticsLogger;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export(typeof(ILaunchWiresharkService))]
    public class LaunchWiresharkService : ILaunchWiresharkService, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// One hard-coded path feeds both the install check and the launch; an install in any other
        /// folder counts as missing.
        /// </summary>
        private const string WiresharkExecutableLocation = "C:\\Program Files\\Wireshark\\Wireshark.exe";

        private readonly IEventAggregator _eventAggregator;
        private ILocalizer _localizer;
        /// <summary>
        /// Set by MEF after construction; when it stays null, both logging sites below do nothing.
        /// </summary>
        [Import] internal Lazy<UnilyticsLogger.Interfaces.IUnilyticsLogger> unilyticsLogger;
        private bool _wiresharkIsInstalled;

        public bool WiresharkIsInstalled => _wiresharkIsInstalled;

        [ImportingConstructor]
        internal LaunchWiresharkService(IEventAggregator eventAggregator, ILocalizer localizer)
        {
            _eventAggregator = eventAggregator;
            // Evaluated once per instance, so the flag stays stale if the program is added or
            // removed later.
            _wiresharkIsInstalled = FileUtilities.FileExistsAtLocation(WiresharkExecutableLocation);
            _localizer = localizer;
        }

        public void LaunchWireshark(string fileName)
        {
            string message = string.Empty;
            try
            {
                // Quotes around the name make a path such as D:\Trace Files\run.pcapng arrive as a
                // single command-line argument.
                string unformattedFileName = string.Format("\"{0}\"", fileName);
                ProcessStartInfo processStartInfo = new ProcessStartInfo(WiresharkExecutableLocation, unformattedFileName);
                // Without the shell, Start needs an existing executable file; if none is at the
                // path, Start throws a Win32Exception, handled below.
                processStartInfo.UseShellExecute = false;

                Process launchExternalProcess = new Process();
                launchExternalProcess.StartInfo = processStartInfo;
                launchExternalProcess.Start();

                // Reached only when Start did not throw; this text bypasses the localizer.
                message = "Sending to Wireshark";
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // All three handlers log the exception at debug level and swap in the localized
                // failure text, so the method never throws from a failed start.
                Log.Debug("Exception while trying to start capture application: {0}", e.Format());
                message = _localizer.GetMessage("_launchWiresharkFailedMessage");
            }
            catch (InvalidOperationException e)
            {
                Log.Debug("Exception while trying to start capture application: {0}", e.Format());
                message = _localizer.GetMessage("_launchWiresharkFailedMessage");
            }
            catch (Exception e)
            {
                Log.Debug("Exception while trying to start capture application: {0}", e.Format());
                message = _localizer.GetMessage("_launchWiresharkFailedMessage");
            }
            finally
            {
                // Placed in finally so the user sees a banner after both outcomes, carrying the
                // message chosen above.
                var details = new BannerDetails("\uE927", message, (int)BannerDetails.Timeouts.Medium, true, false);
                ShowBannerRequestEvent bannerEvent = _eventAggregator.GetEvent<ShowBannerRequestEvent>();
                Publisher.PublishEvent(bannerEvent, details);

                // The wireshark_launched event is sent regardless of whether the start succeeded.
                if (unilyticsLogger != null)
                {
                    var logger = unilyticsLogger.Value;
                    logger.LogEvent("wireshark_launched", new System.Collections.Generic.Dictionary<string, string>
                    {
                        {"channel", "file"}
                    });
                }
            }
        }

        public void OnImportsSatisfied()
        {
            if (unilyticsLogger == null)
                return;

            UnilyticsLogger.Interfaces.IUnilyticsLogger logger = unilyticsLogger.Value;
            // The status value is bool.ToString output, "True" or "False", fixed at construction.
            logger.LogEvent("wireshark_installed", new System.Collections.Generic.Dictionary<string, string>
            {
                {"status", _wiresharkIsInstalled.ToString()}
            });
        }
    }
}
