/*
 * Reports usage and update events through the unilytics logger supplied to the MEF importing
 * constructor. Each method makes one LogAsync call with an event name and at most one string
 * dictionary. Depending on the event, that dictionary goes in the second or third argument. The
 * update-related events carry the channel's version as text, and the Renew Meta Care event sends
 * no values.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Interface;
using RalnoVan.UnilyticsLogger.Interfaces;
using MagpieUpdater.Models;
using MagpieUpdater.Services;
using System.ComponentModel.Composition;
using RalnoVan.Model;

namespace RalnoVan.Services
{
    /// <summary>
    /// Exported under its own type, so it is imported as MagpieAnalyticsLogger rather than by its
    /// base type.
    /// </summary>
    [Export]
    public class MagpieAnalyticsLogger : AnalyticsLogger
    {
        readonly IUnilyticsLogger itsUnilyticsLogger;

        [ImportingConstructor]
        public MagpieAnalyticsLogger(IUnilyticsLogger unilyticsLogger)
        {
            itsUnilyticsLogger = unilyticsLogger;

        }

        public void LogUserSwitchesChannel(int channel)
        {
            // The channel goes in the third argument with the second null, the reverse of the
            // update events below.
            itsUnilyticsLogger.LogAsync("channel", null, new Dictionary<string, string> { { "channel", channel.ToString() } });
        }

        /// <summary>
        /// Overrides a base AnalyticsLogger hook; the version is sent in the second argument.
        /// </summary>
        public override void LogUserSkipsUpdate(Channel channel)
        {
            itsUnilyticsLogger.LogAsync("User Skips Update",
                                        new Dictionary<string, string>
                                            {
                                                {"Version", channel.Version.ToString()}
                                            }, 
                                            null);
        }

        public override void LogUpdateAvailable(Channel channel)
        {
            itsUnilyticsLogger.LogAsync("Update Available", new Dictionary<string, string>
                                                                {
                                                                    {"Version",
                                                                     channel.Version.
                                                                         ToString()}
                                                                },
                                        null);
        }

        /// <summary>
        /// Unlike the two events above, this is not an override, so it is reached only through this
        /// type. The channel must not be null, because its Version is dereferenced.
        /// </summary>
        public void LogIneligibleUpdateAvailable([NotNull] Channel channel)
        {
            itsUnilyticsLogger.LogAsync("Ineligible Update Available", new Dictionary<string, string>
                                                                {
                                                                    {"Version",
                                                                     channel.Version.
                                                                         ToString()}
                                                                },
                                        null);
        }

        public void LogRenewMetaCareEvent()
        {
            // Both value arguments are null, so only the event name is recorded.
            itsUnilyticsLogger.LogAsync("Renew Meta Care", null, null);
        }

    }
}
