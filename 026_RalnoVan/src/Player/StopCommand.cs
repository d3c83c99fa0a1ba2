using RalnoVan.Enum;
using RalnoVan.Model.Interface;

namespace RalnoVan.Player
{
    /// <summary>
    /// Holds the player still, as PauseCommand does, but reports Stopped.
    /// </summary>
    public class StopCommand : Command
    {
        public override PlayerState ItsState { get { return PlayerState.Stopped; } }

        public StopCommand(IStickyEventAggregator eventAggregator)
            : base(eventAggregator, null)
        {
        }

        public override void Execute()
        {
        }
    }
}
