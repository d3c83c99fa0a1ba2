using System.Collections.Generic;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The starred networks the selector starts with: none, since networks are starred while the
    /// program runs and each change is announced by StarredNetworkChangedEvent.
    /// </summary>
    internal static class StarredNetworkManager
    {
        public static List<IEssidDetails> GetStarredNetworks() => new List<IEssidDetails>();
    }
}
