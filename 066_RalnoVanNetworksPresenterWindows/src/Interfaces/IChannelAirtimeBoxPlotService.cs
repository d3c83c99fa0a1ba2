/*
 * Exposes airtime box plot data keyed by Channel; use TryGetValue, since the Dictionary indexer
 * throws for a channel with no entry.
 */
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.WiFi.Core.Models;
using System.Collections.Generic;

namespace RalnoVan.NetworksPresenter.Windows.Interfaces {
    public interface IChannelAirtimeBoxPlotService {
        Dictionary<Channel, ChannelAirtimeBoxPlotDataInfo> ItsChannelToAirtimeBoxPlotInfoMap { get; }
    }
}
