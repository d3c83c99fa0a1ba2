/*
 * Drives the shared note dialog, either to add a note at a given timestamp or to edit an existing
 * note, and publishes the result as a NoteAddedOrModifiedEvent. Both entry points set a localized
 * title, clear the form, load it and block on ShowDialog before publishing. The color scheme
 * subscription made in the constructor is kept by token so Dispose can remove it.
 */
using System;
using RalnoVan.Chrome;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Helpers;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.View;

namespace RalnoVan.Controller
{
    public class ModifyNoteController : IDisposable
    {
        private IEventAggregator _ea;
        private ModifyNoteForm _modifyNoteForm;
        private SubscriptionToken _colorSchemeChangedSubscriptionToken;

        public ModifyNoteController(IEventAggregator ea, ModifyNoteForm modifyNoteForm)
        {
            _ea = ea;
            _modifyNoteForm = modifyNoteForm;

            SubscribeToEvents();
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        private void SubscribeToEvents()
        {
            // The token is kept because Unsubscribe needs it; without it Dispose could not detach
            // this handler from the aggregator.
            _colorSchemeChangedSubscriptionToken = _ea.GetEvent<ColorSchemeChangedEvent>().Subscribe(colorScheme_ColorSchemeChanged);
        }
        private void UnsubscribeFromEvents()
        {
            _ea.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(_colorSchemeChangedSubscriptionToken);
        }
        private void colorScheme_ColorSchemeChanged(System.EventArgs e)
        {
            _modifyNoteForm.ResetColorScheme();
        }


        public void AddNewNote(DateTime timestamp)
        {
            _modifyNoteForm.Text =
                LocalizedValueResolver.Localize("modify_note_add_new_note_form_title_installed");
            _modifyNoteForm.Clear();
            _modifyNoteForm.ItsTimestamp = timestamp;
            _modifyNoteForm.ShowDialog();

            // A null ItsNote after the dialog closes ends the call without publishing anything.
            if (_modifyNoteForm.ItsNote == null)
                return;
            _ea.GetEvent<NoteAddedOrModifiedEvent>().Publish(_modifyNoteForm.ItsNote);
        }
        public void EditNote(Note note)
        {
            _modifyNoteForm.Text =
                LocalizedValueResolver.Localize("modify_note_edit_existing_note_form_title_installed");
            _modifyNoteForm.Clear();
            _modifyNoteForm.SetNote(note);
            _modifyNoteForm.ShowDialog();
            _ea.GetEvent<NoteAddedOrModifiedEvent>().Publish(note);
        }
    }
}
