using RalnoVan.Enum;
using RalnoVan.Model.Interface;

namespace RalnoVan.Player
{
    /// <summary>
    /// Plays device data: each tick the window takes what the device has added up to now.
    /// </summary>
    public class PlayToCurrentCommand : Command
    {
        public PlayToCurrentCommand(IStickyEventAggregator eventAggregator, IDataWindow dataWindow = null)
            : base(eventAggregator, dataWindow)
        {
        }

        public override PlayerState ItsState { get { return PlayerState.PlayToCurrent; } }

        public override void Execute()
        {
            if (ItsDataWindow != null)
            {
                ItsDataWindow.PlayDevice();
            }
        }
    }
}
