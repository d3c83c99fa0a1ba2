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
  }
}
