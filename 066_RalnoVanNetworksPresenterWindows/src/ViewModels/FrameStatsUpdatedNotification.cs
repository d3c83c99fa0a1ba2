/*
 * Parameterless void callback announcing that frame statistics were updated; handlers receive no
 * data with it.
 */
namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    public delegate void FrameStatsUpdatedNotification();
}
