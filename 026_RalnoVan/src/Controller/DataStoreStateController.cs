/*
 * Turns data store state changes into status-bar text. The constructor subscribes to
 * DataStoreStateChangeEvent. Each incoming state and activity pair is mapped to a localized
 * message, and that message is published as an AlterMessageTextEventArgs on
 * DatabaseStateChangeEvent. The data model list is only stored here.
 */
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using System;
using System.Collections.Generic;
using RalnoVan.Model.Interface;
using RalnoVan.Model.Events;

namespace RalnoVan.Controller {
   public class DataStoreStateController : IDisposable {
      private readonly IEventAggregator ItsEventAggregator;
      protected List<IDataModel> ItsDataModelList { get; set; }

      public DataStoreStateController(IEventAggregator eventAggregator, List<IDataModel> dataModelList) {
         ItsEventAggregator = eventAggregator;
         ItsDataModelList = dataModelList;
         // Subscribing in the constructor means events are handled from construction onward, with
         // no separate start call.
         SetupEventHandlers();
      }

      public void Dispose() {
      }

      void DataStoreStateEventHandler(DataStoreStateEventArgs e) {
         // This empty default is what gets published for the Working state and for the Cleared and
         // Unwinding activities that set no text.
         string displayMessage = string.Empty;
         switch (e.State) {
            case DataStoreStateEventArgs.DataStoreActivityState.Clearing:
               switch (e.Activity) {
                  case DataStoreStateEventArgs.DataStoreActivity.Open:
                     displayMessage = Localization.LOADING_NEW_FILE;
                     break;
                  case DataStoreStateEventArgs.DataStoreActivity.Save:
                     displayMessage = Localization.SAVING_FILE;
                     break;
                  case DataStoreStateEventArgs.DataStoreActivity.CheckExportEntireDb:
                     displayMessage = Localization.CHECKING_EXPORT_ENTIRE_DB;
                     break;
                  case DataStoreStateEventArgs.DataStoreActivity.New:
                     displayMessage = Localization.CLEARING_STORED_DATA;
                     break;
                  default:
                     // An activity this state doesn't list, such as Opened or Saved while
                     // Clearing, throws here, so nothing is published for that event.
                     throw new ArgumentOutOfRangeException();
               }
               break;
            case DataStoreStateEventArgs.DataStoreActivityState.Cleared:
               switch (e.Activity) {
                  case DataStoreStateEventArgs.DataStoreActivity.New:
                     // Cleared after New publishes null rather than the empty default, so
                     // receivers get a different value from the other Cleared activities.
                     displayMessage = null;
                     break;
                  case DataStoreStateEventArgs.DataStoreActivity.Open:
                  case DataStoreStateEventArgs.DataStoreActivity.Save:
                  case DataStoreStateEventArgs.DataStoreActivity.CheckExportEntireDb:
                     break;
                  default:
                     throw new ArgumentOutOfRangeException();
               }
               break;
            case DataStoreStateEventArgs.DataStoreActivityState.Working:
               break;
            case DataStoreStateEventArgs.DataStoreActivityState.Unwinding:
               switch (e.Activity) {
                  case DataStoreStateEventArgs.DataStoreActivity.Opened:
                     // The event's Message is inserted into the localized template, as it is for
                     // Saved below.
                     displayMessage = string.Format(Localization.FILE_OPENED, e.Message);
                     break;
                  case DataStoreStateEventArgs.DataStoreActivity.Saved:
                     displayMessage = string.Format(Localization.MWF_SAVED_TO_FILE, e.Message);
                     break;
                  case DataStoreStateEventArgs.DataStoreActivity.New:
                     displayMessage = string.Format(Localization.DATA_CLEARED);
                     break;
                  case DataStoreStateEventArgs.DataStoreActivity.Open:
                  case DataStoreStateEventArgs.DataStoreActivity.Save:
                  case DataStoreStateEventArgs.DataStoreActivity.CheckExportEntireDb:
                     break;
                  default:
                     throw new ArgumentOutOfRangeException();
               }
               break;
            default:
               throw new ArgumentOutOfRangeException();
         }

         // Every state and activity pair that doesn't throw reaches this line, so each such event
         // produces exactly one message event, even when the text is empty.
         ItsEventAggregator.GetEvent<DatabaseStateChangeEvent>().Publish(new AlterMessageTextEventArgs(displayMessage));
      }

      void SetupEventHandlers() {
         ItsEventAggregator.GetEvent<DataStoreStateChangeEvent>().Subscribe(DataStoreStateEventHandler);
      }
   }
}
