using RalnoVan.Enum;
using RalnoVan.Model;
using RalnoVan.Model.Interface;

namespace RalnoVan.Player
{
    /// <summary>
    /// One step of the player, run on the player's thread. It works on the window it is handed, or
    /// else on the window DataWindowProvider holds when the command is made.
    /// </summary>
    public abstract class Command
    {
        protected Command(IStickyEventAggregator eventAggregator, IDataWindow dataWindow)
        {
            ItsEventAggregator = eventAggregator;
            ItsDataWindow = dataWindow ?? DataWindowProvider.ItsDataWindow;
            ItsDataModelType = ReferenceEquals(ItsDataWindow, DataWindowProvider.ItsDataWindow) ? DataWindowProvider.GetDataWindowType() : DataModelType.Unknown;
        }

        public abstract PlayerState ItsState { get; }

        protected IStickyEventAggregator ItsEventAggregator { get; private set; }

        protected IDataWindow ItsDataWindow { get; private set; }

        /// <summary>
        /// The type of model the window shows, as DataWindowProvider names it; Unknown for a window
        /// the provider does not hold.
        /// </summary>
        public DataModelType ItsDataModelType { get; set; }

        public abstract void Execute();
    }
}
