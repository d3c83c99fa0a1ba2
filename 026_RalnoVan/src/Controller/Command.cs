/*
 * Base for player commands, each of which reports a player state and can be executed.
 */
using RalnoVan.View;

namespace RalnoVan.Controller
{
  public abstract class Command
  {
    public abstract PlayerState ItsState { get; }

    public abstract void Execute();
  }
}
