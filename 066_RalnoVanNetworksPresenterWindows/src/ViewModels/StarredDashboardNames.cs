using System.Collections.Generic;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.Provisioning.Models;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The names the starred network dashboard reads the model and services by. The built network
    /// analysis and site topology services keep starred networks, not groups of them: a starred
    /// ESSID stands for its group, and the service analyses the one it holds. (In the view models'
    /// namespace, so its ItsAccessPoint() hides GraphInterfaceNames' property from nothing else.)
    /// </summary>
    internal static class StarredDashboardNames
    {
        extension(INetworkAnalysisService analysis)
        {
            /// <summary>
            /// The analysed starred network. The service keeps no other selection, so a network
            /// picked on the dashboard is not kept: the dashboard reads the service's back.
            /// </summary>
            public IEssidDetails CurrentSelectedNetworkGroup
            {
                get => analysis.ItsStarredNetwork;
                set { }
            }
            public IEssidDetails CurrentSelectedEssid => analysis.ItsStarredNetwork;
            public IEnumerable<Observation> CurrentSelectedConfigurationObservations => analysis.ItsConfigurationObservations.Values;
            public IEnumerable<Observation> CurrentSelectedPerformanceObservations => analysis.ItsPerformanceObservations.Values;
            public void IgnoreObservation(Observation observation) => analysis.AddToDismissedObservations(observation);
            public void ResetObservation(Observation observation) => analysis.AddToDeletedObservations(observation);
        }

        extension(ISiteTopologyService siteTopology)
        {
            public IReadOnlyList<IEssidDetails> StarredNetworkGroups => siteTopology.ItsStarredNetworks;
        }

        extension(IEssidDetails essid)
        {
            public string DisplayName => essid.ItsName;
            public string SsidString => essid.ItsSsidString;
            public IEnumerable<IEssidDetails> Essids => new[] { essid };
        }

        extension(IBssidDetails bssid)
        {
            public ChannelBand GetChannelBand() => bssid.Channel?.Band ?? ChannelBand.Unknown;

            /// <summary>The user's alias of the BSSID, else its address.</summary>
            public string ItsUserNotesOrBssid() => string.IsNullOrEmpty(bssid.ItsAlias) ? bssid.ItsBssid?.ToString() : bssid.ItsAlias;
            public void ItsSetUserNotes(string notes) => bssid.ItsAlias = notes;

            /// <summary>The radio the BSSID is on: the access point radio that takes its alias.</summary>
            public IApRadioDetails ItsAccessPoint() => bssid.ParentRadio;
        }

        extension(IApRadioDetails radio)
        {
            public void ItsSetAlias(string alias) => radio.UpdateAlias(alias);
        }

        extension(Observation observation)
        {
            public int ItsConfigurationId => (int)observation.ItsType;
        }

        extension(User user)
        {
            /// <summary>A signed-in user with a paid subscription (User.IsAuthorizedForProduct).</summary>
            public bool HasInssiderSubscription() => user.IsAuthorizedForProduct(false);
        }

        extension(IAdministratorService administrator)
        {
            public bool CheckAdminMode() => administrator.IsRunningAsAdministrator();
            public void RestartApplication() => administrator.RestartAsAdmin();
        }

        extension(ScanningStateModel model)
        {
            public bool DeviceCanScan() => model.ItsHasAirtimeFlag;
        }
    }
}
