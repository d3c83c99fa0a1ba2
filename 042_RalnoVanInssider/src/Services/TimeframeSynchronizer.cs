/*
 * Keeps the chosen display timeframe, an enum whose integer value is used as a number of seconds,
 * and pushes it to the rest of the program. Construction reads the stored option and subscribes to
 * BSSID and client additions, so each new item gets that span as its DisplaySeconds. It then
 * publishes the span at once. Sync changes the option, republishes the span, sets the sweep
 * window's timeframe when one is composed, and stores the new choice.
 */
namespace RalnoVan.Inssider.Services
{
    using System;
    using System.ComponentModel.Composition;

    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Infrastructure.Interfaces;
    using RalnoVan.Inssider.Enums;
    using RalnoVan.Inssider.Interfaces;
    using RalnoVan.Inssider.Models;
    using RalnoVan.Tonic.Common.Events;
    using RalnoVan.Tonic.Common.Interfaces;
    using RalnoVan.WiFi.Core.Events;
    using RalnoVan.WiFi.Core.Interfaces;

    [Export(typeof(ITimeframeSynchronizer))]
    public class TimeframeSynchronizer : ITimeframeSynchronizer
    {
        private IEventAggregator _ea;
        private readonly IAppSettingsAccessor _settingsAccessor;
        private IWiFiCollectionsService _wiFiCollections;
        private ISweepDataWindowService _sweepDataWindowService;

        /// <summary>
        /// The added-item handlers read this at call time, so items added after a Sync get the new
        /// span.
        /// </summary>
        public TimeframeOption ItsTimeframeOption { get; private set; }

        /// <summary>
        /// The capture collections and sweep window are optional: the Mac programs compose neither.
        /// </summary>
        [ImportingConstructor]
        public TimeframeSynchronizer(IEventAggregator eventAggregator, IAppSettingsAccessor settingsAccessor,
            [Import(AllowDefault = true)] IWiFiCollectionsService wiFiCollections, [Import(AllowDefault = true)] ISweepDataWindowService sweepDataWindowService)
        {
            this._ea = eventAggregator;
            this._settingsAccessor = settingsAccessor;
            this._wiFiCollections = wiFiCollections;
            this._sweepDataWindowService = sweepDataWindowService;
            this.ItsTimeframeOption = (TimeframeOption)settingsAccessor.ReadDefaultSetting<int>(AppSettings.TimeframeSelectedTimeframe);

            this.SetDefaultValues();
            this.SyncTimeframe();
        }

        private void SetDefaultValues()
        {
            this._ea.GetEvent<BssidAddedEvent>().Subscribe(this.AddedBssidData);
            this._ea.GetEvent<ClientAddedEvent>().Subscribe(this.AddedClientData);
        }

        private void AddedClientData(IClientDetails cd)
        {
           // This only touches newly added clients; ones already present are not revisited when
           // the timeframe changes.
           cd.DisplaySeconds = new TimeSpan(0, 0, (int)this.ItsTimeframeOption);
        }

        private void AddedBssidData(IBssidDetails bd)
        {
            bd.DisplaySeconds = new TimeSpan(0, 0, (int)this.ItsTimeframeOption);
        }

        public void Sync(TimeframeOption timeframe)
        {
            // An unchanged option returns early, so nothing is republished or written to settings.
            if (timeframe == this.ItsTimeframeOption)
            {
                return;
            }

            // This must be assigned before SyncTimeframe, which builds the span from this
            // property.
            this.ItsTimeframeOption = timeframe;
            this.SyncTimeframe();
            this._settingsAccessor.WriteDefaultSetting(AppSettings.TimeframeSelectedTimeframe, (int)timeframe);
        }

        private void SyncTimeframe()
        {
            // TimeSpan(0, 0, s) takes hours, minutes and seconds, so an option whose integer value
            // is 60 gives a one-minute span.
            var newSpan = new TimeSpan(0, 0, (int)this.ItsTimeframeOption);
            this._ea.GetEvent<TimeFrameUpdatedEvent>().Publish(newSpan);
            // The sweep window is only updated when one was composed into this service.
            if (this._sweepDataWindowService != null)
            {
                this._sweepDataWindowService.TimeFrame = newSpan;
            }
        }
    }
}
