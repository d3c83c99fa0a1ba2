/*
 * A player command that reports the Pause state and does nothing when the player executes it.
 */
using RalnoVan.View;
using RalnoVan.Model.TimeWindow;

namespace RalnoVan.Controller
{
    public class PauseCommand : Command
    {

        public PauseCommand() { }

        public override PlayerState ItsState
        {
            get { return PlayerState.Pause; }
        }

        public override void Execute()
        {
        }
    }
}
