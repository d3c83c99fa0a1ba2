using Ninject;
using Ninject.Modules;
using RalnoVan.Controller;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class NotesTabTests
	{
		/// <summary>
		/// The Notes tab's controller, joined as AppBindingsModule joins it (a singleton beside the
		/// program's aggregator): the note of a clicked table row goes out once as the selected note,
		/// which the waterfall controllers follow.
		/// </summary>
		[Fact]
		public void ClickedNoteIsAnnouncedAsTheSelectedNote()
		{
			IKernel kernel = new StandardKernel();
			kernel.Load(new INinjectModule[] { new EventAndSettingsModule() });
			kernel.Bind<NotesTabController>().To<NotesTabController>().InSingletonScope();
			var aggregator = kernel.Get<IEventAggregator>();
			var selected = new System.Collections.Generic.List<Note>();
			aggregator.GetEvent<NoteSelectedEvent>().Subscribe(n => selected.Add(n), true);
			var note = new Note { ItsName = "n1", ItsNote = "microwave on" };

			kernel.Get<NotesTabController>().SelectNote(note);

			Assert.Same(note, Assert.Single(selected));
			Assert.Same(kernel.Get<NotesTabController>(), kernel.Get<NotesTabController>());
		}
	}
}
