using System;
using System.Windows;

namespace RalnoVan.Inssider.Windows.Helpers
{
    /// <summary>
    /// Runs work on the application's UI thread; with no application (a service or a test) it runs on
    /// the caller's thread.
    /// </summary>
    public static class UiDispatcher
    {
        public static void Execute(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
