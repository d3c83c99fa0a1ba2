/*
 * Handles application keyboard shortcuts. At present only Ctrl+N, which adds a note at the data
 * window's head time when a real session is active. It listens for DataModelProviderEvent to keep
 * the current data model.
 */
using RalnoVan.Controller;
using RalnoVan.Model.Interface;
using RalnoVan.Model;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Helper
{
    public class KeyboardShortcutProcessor
    {
        #region Properties

        /// <summary>
        /// These fields are static, so every instance shares them. Each new instance overwrites
        /// them and adds one more event subscription.
        /// </summary>
        private static ModifyNoteController _modifyNoteController;
        
        private static IDataModel _model;

        private static IEventAggregator _eventAggregator;

        #endregion

        public KeyboardShortcutProcessor(IEventAggregator eventAggregator, ModifyNoteController modifyNoteController)
        {
            _eventAggregator = eventAggregator;
            _modifyNoteController = modifyNoteController;

            init();
        }

        private void init()
        {
            wireUpEvents();
        }

        #region Wire Up Events
        private void wireUpEvents()
        {
            _eventAggregator.GetEvent<DataModelProviderEvent>().Subscribe(datamodelProviderChanged);
        }

        #endregion

        #region Controllers
        // Ctrl + N
        private void newNoteTrigger()
        {
            // log new note
            if (_model != null)
            {
                // No note is added until a DataModelProviderEvent has supplied a model, or while
                // the active session is the NULL sentinel.
                if (!_model.ItsActiveSession.Equals(SweepDeviceBase.Models.SweepDeviceSessionInfo.NULL))
                {
                    var time = DataWindowProvider.ItsDataWindow.ItsHeadTime;
                    _modifyNoteController.AddNewNote(time);
                }
            }
        }
        #endregion

        public bool ProcessKeyData(Keys keyData)
        {

            switch (keyData)
            {
                // This matches only the exact combination of Ctrl and N. Extra modifiers such as
                // Shift produce a different value and fall to default.
                case (Keys.N | Keys.Control):
                    newNoteTrigger();
                    break;

                default:
                    return false;
            }

            // The method returns true for Ctrl+N even when no note was added, so the key counts as
            // handled either way.
            return true;
        }

        private void datamodelProviderChanged(DataModelProviderEventArgs args)
        {
            _model = args.ItsDataModel;
        }
    }
}
