using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;

namespace RalnoVan.Controller
{
    /// <summary>
    /// The controller of the Notes tab, created once by the container; its table view hands it the
    /// note of a clicked row, which it announces as the selected note.
    /// </summary>
    public class NotesTabController
    {
        private readonly IEventAggregator _eventAggregator;

        public NotesTabController(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void SelectNote(Note note)
        {
            _eventAggregator.GetEvent<NoteSelectedEvent>().Publish(note);
        }
    }
}
