/*
 * Three categories for a coverage threshold column graph: ClientCount, Rssi and Utilization.
 */
namespace RalnoVan.NetworksPresenter.Windows.Enums {
    public enum CoverageThresholdColumnGraphCategory {
        ClientCount, Rssi, Utilization
    }
}
