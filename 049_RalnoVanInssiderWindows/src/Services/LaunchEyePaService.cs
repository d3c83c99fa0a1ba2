/*
 * Starts the external Eye PA program either on a channel or with a capture file, then publishes a
 * banner through the event aggregator reporting launch or failure. Whether the program exists is
 * read once from a fixed install path at construction. That flag is sent as telemetry once MEF has
 * satisfied the imports. Each launch also sends telemetry through the lazily created logger when
 * one was imported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export(typeof(ILaunchEyePaService))]
    public class LaunchEyePaService : ILaunchEyePaService, IPartImportsSatisfiedNotification
    {
        #region Members

        /// <summary>
        /// Both launch overloads start this exact path; no other location is searched.
        /// </summary>
        private const string EyePaPath = @"C:\Program Files (x86)\RalnoVan\Eye PA\EyePA.exe";

        private readonly IEventAggregator eventAggregator;
        private ILocalizer localizer;

        #endregion

        #region Constructors

        [ImportingConstructor]
        internal LaunchEyePaService(IEventAggregator eventAggregator, ILocalizer localizer)
        {
            this.eventAggregator = eventAggregator;
            this.localizer = localizer;
            // Checked only here, so installing or removing the program while the app runs does not
            // change this value.
            EyePaIsInstalled = System.IO.File.Exists(EyePaPath);
        }

        #endregion

        #region Properties

        public bool EyePaIsInstalled { get; }

        #endregion

        #region Imports

        /// <summary>
        /// Set by MEF after the constructor runs, so the constructor cannot use it; the other
        /// members check it for null before use.
        /// </summary>
        [Import]
        internal System.Lazy<IUnilyticsLogger> unilyticsLogger;

        #endregion

        #region IPartImportsSatisfiedNotification

        /// <summary>
        /// Called by MEF once imports are set. It reports the installed flag as True or False, the
        /// text of bool.ToString.
        /// </summary>
        public void OnImportsSatisfied()
        {
            if (unilyticsLogger != null)
            {
                var telemetryData = new Dictionary<string, string>();
                telemetryData["status"] = EyePaIsInstalled.ToString();

                unilyticsLogger.Value.SendTelemetry("eye_pa_installed", telemetryData);
            }
        }

        #endregion

        #region ILaunchEyePaService

        public void LaunchEyePa(uint channel)
        {
            string message = string.Empty;
            bool success = false;

            try
            {
                // Channel 6, for example, gives the argument --channel=6; UseShellExecute false
                // starts the executable directly.
                ProcessStartInfo si = new ProcessStartInfo(EyePaPath, string.Format("--channel={0}", channel));
                si.UseShellExecute = false;
                var process = new Process
                {
                    StartInfo = si
                };
                process.Start();
                // Set only after Start returns, so every caught exception leaves success false for
                // the telemetry below.
                success = true;
                message = string.Format(localizer.GetString("_launchEyePAMessage"), channel);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                Logger.Log("Exception while trying to start capture application: {0}", ex.Describe());
                message = localizer.GetString("_launchEyePAFailedMessage");
            }
            catch (InvalidOperationException ex)
            {
                Logger.Log("Exception while trying to start capture application: {0}", ex.Describe());
                message = localizer.GetString("_launchEyePAFailedMessage");
            }
            catch (Exception exception)
            {
                Logger.Log("Exception while trying to start capture application: {0}", exception.Describe());
                message = localizer.GetString("_launchEyePAFailedMessage");
            }

            // The banner is published on both success and failure, carrying whichever message the
            // try or a handler chose.
            var banner = BannerDetails.Create("\uE927", message);
            eventAggregator.GetEvent<ShowBannerRequestEvent>().Publish(banner);

            // Send Eye PA launch telemetry.
            if (unilyticsLogger != null)
            {
                var telemetryData = new Dictionary<string, string>();
                // Both values are sent as text, for example success True and channel 6.
                telemetryData["success"] = success.ToString();
                telemetryData["channel"] = channel.ToString();

                unilyticsLogger.Value.SendTelemetry("eye_pa_launched", telemetryData);
            }
        }

        public void LaunchEyePa(string fileName)
        {
            string message = string.Empty;

            try
            {
                // Quoting keeps a path with spaces, such as C:\My Captures\a.pcap, as one
                // argument.
                string args = String.Format("\"{0}\"", fileName);

                ProcessStartInfo si = new ProcessStartInfo(EyePaPath, args);
                si.UseShellExecute = false;
                var process = new Process
                {
                    StartInfo = si
                };
                process.Start();
                // Unlike the channel overload, this success text is fixed rather than read from
                // the localizer.
                message = "Sending to Eye P.A.";
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                Logger.Log("Exception while trying to start capture application: {0}", ex.Describe());
                message = localizer.GetString("_launchEyePAFailedMessage");
            }
            catch (InvalidOperationException ex)
            {
                Logger.Log("Exception while trying to start capture application: {0}", ex.Describe());
                message = localizer.GetString("_launchEyePAFailedMessage");
            }
            catch (Exception exception)
            {
                Logger.Log("Exception while trying to start capture application: {0}", exception.Describe());
                message = localizer.GetString("_launchEyePAFailedMessage");
            }

            var banner = BannerDetails.Create("\uE927", message);
            eventAggregator.GetEvent<ShowBannerRequestEvent>().Publish(banner);

            // Send Eye PA launch telemetry.
            if (unilyticsLogger != null)
            {
                var telemetryData = new Dictionary<string, string>();
                // The channel is reported as file and no success key is sent, so these events
                // differ from channel launches in both respects.
                telemetryData["channel"] = "file";

                unilyticsLogger.Value.SendTelemetry("eye_pa_launched", telemetryData);
            }
        }

        #endregion
    }
}
