/*
 * A player command whose state is always Paused; its constructor passes the event aggregator and
 * null to the base Command.
 */
using RalnoVan.Enum;
using RalnoVan.Model.Interface;
using RalnoVan.Controller;

namespace RalnoVan.Player
{
    public class PauseCommand : Command
    {
        public override PlayerState ItsState { get { return PlayerState.Paused; } }

        public PauseCommand(IStickyEventAggregator eventAggregator)
            : base(eventAggregator, null)
        {
        }

        public override void Execute()
        {

        }
    }
}
