/*
 * Carries one message string, set only by the constructor, to event handlers.
 */
using System;

namespace RalnoVan.Controller
{
  public class AlterMessageTextEventArgs : EventArgs
  {
    private string message;

    public AlterMessageTextEventArgs(string message)
    {
      this.ItsMessage = message;
    }

    public string ItsMessage
    {
      get { return this.message; }
      private set { this.message = value; }
    }
  }
}
