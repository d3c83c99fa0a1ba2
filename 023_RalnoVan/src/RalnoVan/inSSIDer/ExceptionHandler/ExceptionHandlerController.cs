using System;
using RalnoVan.Diagnostics;

namespace RalnoVan.inSSIDer.ExceptionHandler
{
    /// <summary>
    /// Catches what nothing else caught, on the toolkit's main loop or any thread, logs it and asks
    /// the program to shut down through OnDisposingEvent.
    /// </summary>
    public class ExceptionHandlerController
    {
        public event EventHandler OnDisposingEvent;

        public void Init()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Handle(e.ExceptionObject as Exception);
            GLib.ExceptionManager.UnhandledException += e =>
            {
                e.ExitApplication = false;
                Handle(e.ExceptionObject as Exception);
                Gtk.Application.Quit();
            };
        }

        private void Handle(Exception exception)
        {
            Log.Fatal("Unhandled exception", exception);
            Console.Error.WriteLine(exception);

            var handler = OnDisposingEvent;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
