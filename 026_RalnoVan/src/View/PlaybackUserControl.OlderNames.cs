using System.Windows.Forms;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using Ninject;

namespace RalnoVan.View
{
  /// <summary>
  /// The names the older 082 playback controls (HorizontalPlaybackUserControl, WaterfallPlaybackUserControl) lay out
  /// this control's buttons and time-span panel by, and the parameterless constructor they call: the control over the
  /// application kernel's event aggregator and time-span synchronizer.
  /// </summary>
  public partial class PlaybackUserControl
  {
    protected PlaybackUserControl()
      : this(DependencyInjection.Instance.ItsKernel.Get<IEventAggregator>(), DependencyInjection.Instance.ItsKernel.Get<TimeSpanSynchronizer>())
    {
    }

    protected Button rewindButton { get { return _rewindButton; } }

    protected Button pauseButton { get { return _pauseButton; } }

    protected Button playButton { get { return _playButton; } }

    protected Button fastButton { get { return _fastButton; } }

    protected Button IncreaseTimeButton { get { return _increaseTimeButton; } }

    protected Button DecreaseTimeButton { get { return _decreaseTimeButton; } }

    protected Label TimeSpanLabel { get { return _timeSpanLabel; } }

    protected Panel TimeSpanPanel { get { return _timeSpanPanel; } }
  }
}
