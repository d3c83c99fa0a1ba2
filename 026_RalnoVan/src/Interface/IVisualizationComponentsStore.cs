using RalnoVan.Controller;
using RalnoVan.Player;
using RalnoVan.View;

namespace RalnoVan.Interface
{
  /// <summary>
  /// The store of the visualization views that the playback controllers take from it rather than
  /// from their own constructors (see VisualizationComponentsStore).
  /// </summary>
  public interface IVisualizationComponentsStore
  {
    WaterfallPlaybackView ItsActiveWaterfallPlaybackView { get; }
    WaterfallPlaybackView ItsInactiveWaterfallPlaybackView { get; }
    PlaybackUserControl ItsPlaybackControlsView { get; }

    /// <summary>The density views of the active and inactive slots and of the device finder; each controller and view takes its own from here.</summary>
    DensityView ItsActiveDensityView { get; }
    DensityView ItsInactiveDensityView { get; }
    DensityView ItsDeviceFinderDensityView { get; }

    /// <summary>The active slot's density controller (the main form's VisualizationComponentsFactory.CreateDensityController).</summary>
    ActiveDensityController ItsActiveDensityController { get; }

    /// <summary>The waterfalls of the primary (active) and secondary (inactive) slots; the main form swaps their Lines.</summary>
    AbstractWaterfallPlaybackController PrimaryWaterfall { get; }
    AbstractWaterfallPlaybackController SecondaryWaterfall { get; }

    /// <summary>The primary and secondary slots whose views the main form shows.</summary>
    IVisualizationComponent PrimaryComponent { get; }
    IVisualizationComponent SecondaryComponent { get; }

    /// <summary>Releases the slot views and controllers when the main form closes.</summary>
    void Reset();
  }
}
