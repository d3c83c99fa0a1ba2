/*
 * Builds a signal-over-time chart for one network group. The constructor pulls each member's RSSI
 * history since a fixed start time, turns it into (seconds since start, value) pairs and wraps
 * each series in a LinearDataIllustrator with that member's color. Draw refreshes the shared scale
 * through the base class and then draws the child series in list order, so the selected access
 * point, added last, is painted on top.
 */
using CoreGraphics;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    public class EssidLinesOverTimeIllustrator : Illustrator
    {
        private readonly INetworkDataGroup _selectedGroup;
        private readonly AccessPointColorProvider _colorFactory;
        private readonly TimeSpan _timeSpan;
        private readonly DateTime _startTime;

        private readonly List<LinearDataIllustrator> _illustrators;

        private const int _DRAW_PRIORITY = 1;

        public EssidLinesOverTimeIllustrator(INetworkDataGroup selectedGroup, AccessPointColorProvider colorFacory,
            TimeSpan timeSpan, IAccessPoint selectedMemberAp, int drawPriority, IFontDictionaryProvider fontDictionaryProvider) : base(drawPriority, fontDictionaryProvider)
        {
            _selectedGroup = selectedGroup;
            _colorFactory = colorFacory;
            _timeSpan = timeSpan;
            // Computed only once, here, so every series is cut off at the same instant and that
            // instant is the zero of the time axis. The data is a snapshot and Draw does not fetch
            // it again.
            _startTime = DateTime.Now - _timeSpan;

            _illustrators = new List<LinearDataIllustrator>();

            // Iterates a copy of the member list, so the loop works on the members as they were
            // when the copy was made.
            foreach (var mem in new List<IAccessPoint>(_selectedGroup.ItsMembers))
            {
                var data = mem.GetRssiHistorySinceTimeThreshold(_startTime);
                
                var cgColor = _colorFactory.GetAccessPointColor(mem).ToCGColor();
                // Example: a reading taken 42.5 s after _startTime becomes the pair (42.5,
                // reading).
                var plotData = data.Select(e => new KeyValuePair<float, int>((float)e.Key.Subtract(_startTime).TotalSeconds, e.Value)).ToList();
                _illustrators.Add(new LinearDataIllustrator(plotData, cgColor, false, false, false, 1, fontDictionaryProvider));
            }

            if (selectedMemberAp != null)
            {
                var data = selectedMemberAp.GetRssiHistorySinceTimeThreshold(_startTime);
                
                var cgColor = _colorFactory.GetAccessPointColor(selectedMemberAp).ToCGColor();
                var plotData = data.Select(e => new KeyValuePair<float, int>((float)e.Key.Subtract(_startTime).TotalSeconds, e.Value)).ToList();
                _illustrators.Add(new LinearDataIllustrator(plotData, cgColor, false, true, false, 1, fontDictionaryProvider));
            }
        }

        public override void Draw(RalnoVan.NetworksPresenter.Mac.Services.ICGContext context, RalnoVan.NetworksPresenter.Mac.Services.DrawingSizeInitializer drawingSizeInitializer)
        {
            base.Draw(context, drawingSizeInitializer);

            foreach (var illus in _illustrators)
            {
                illus.Draw(context, drawingSizeInitializer);
            }
        }
    }
}
