/*
 * Turns database activity notifications from a DataStore into status text and re-raises that text
 * as DatabaseStateChangeEvent. The constructor subscribes to the store's event and Dispose
 * unsubscribes, so a controller keeps receiving notifications until it is disposed. The state and
 * activity of each notification pick the message. Some pairs produce text, others an empty string
 * or null, and unsupported pairs throw before anything is raised.
 */
using System;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.Persistence;

namespace RalnoVan.Controller
{
  public class DatabaseStateController : IDisposable
  {
    public RegisteredEventHandler<AlterMessageTextEventArgs> DatabaseStateChangeEvent =
      new RegisteredEventHandler<AlterMessageTextEventArgs>();

    private DataStore dataStore;

    public DatabaseStateController(DataStore dataStore)
    {
      this.ItsDataStore = dataStore;

      this.SubscribeToEvents();
    }

    private void SubscribeToEvents()
    {
      this.ItsDataStore.DatabaseStateChangeEvent.ItsEvent += this.DatabaseStateChanged;
    }

    protected DataStore ItsDataStore
    {
      get { return this.dataStore; }
      set { this.dataStore = value; }
    }

    /// <summary>
    /// Example: State Error with Activity Updating and Message "timeout" gives "Error writing or
    /// reading records: timeout"; Waiting with Writing gives "Saving to database".
    /// </summary>
    private void DatabaseStateChanged(object sender, DatabaseStateEventArgs e)
    {
      // Starts empty, so every pair that only breaks, such as Complete or InProgress with Writing,
      // raises an empty string.
      string s = string.Empty;
      switch (e.State)
      {
        case DatabaseStateEventArgs.DatabaseActivityState.Waiting:
          switch (e.Activity)
          {
            case DatabaseStateEventArgs.DatabaseActivity.Writing:
              s = "Saving to database";
              break;
            case DatabaseStateEventArgs.DatabaseActivity.Reading:
              s = "Loading data";
              break;
            case DatabaseStateEventArgs.DatabaseActivity.Cleaning:
              s = "Performing database maintenance";
              break;
            case DatabaseStateEventArgs.DatabaseActivity.Cancelling:
            case DatabaseStateEventArgs.DatabaseActivity.Updating:
            default:
              // Waiting with Cancelling or Updating has no message and throws; the exception
              // leaves this handler and no event is raised.
              throw new ArgumentOutOfRangeException();
          }
          break;
        case DatabaseStateEventArgs.DatabaseActivityState.InProgress:
          switch (e.Activity)
          {
            case DatabaseStateEventArgs.DatabaseActivity.Writing:
            case DatabaseStateEventArgs.DatabaseActivity.Reading:
              break;
            case DatabaseStateEventArgs.DatabaseActivity.Cleaning:
              // InProgress with Cleaning is the only pair that sends null rather than an empty
              // string.
              s = null;
              break;
            case DatabaseStateEventArgs.DatabaseActivity.Cancelling:
            case DatabaseStateEventArgs.DatabaseActivity.Updating:
            default:
              throw new ArgumentOutOfRangeException();
          }
          break;
        case DatabaseStateEventArgs.DatabaseActivityState.Error:
          switch (e.Activity)
          {
            case DatabaseStateEventArgs.DatabaseActivity.Writing:
            case DatabaseStateEventArgs.DatabaseActivity.Reading:
            case DatabaseStateEventArgs.DatabaseActivity.Cleaning:
              break;
            case DatabaseStateEventArgs.DatabaseActivity.Cancelling:
              s = string.Format("Error cancelling request: {0}", e.Message);
              break;
            case DatabaseStateEventArgs.DatabaseActivity.Updating:
              s = string.Format("Error writing or reading records: {0}", e.Message);
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
          break;
        case DatabaseStateEventArgs.DatabaseActivityState.Complete:
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      this.DatabaseStateChangeEvent.Raise(this, new AlterMessageTextEventArgs(s));
    }

    public void Dispose()
    {
      // Removes the handler that SubscribeToEvents added, so the store no longer calls this
      // controller.
      this.ItsDataStore.DatabaseStateChangeEvent.ItsEvent -= this.DatabaseStateChanged;
    }
  }
}
