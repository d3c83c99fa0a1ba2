using System.Diagnostics;
using System.Reflection;
using System.Windows;

namespace RalnoVan.Inssider.Windows.Helpers
{
    /// <summary>
    /// Starts the program again and closes this instance.
    /// </summary>
    public static class RestartHandler
    {
        public static void Restart()
        {
            var entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                Process.Start(entry.Location);
            }

            Application.Current?.Shutdown();
        }
    }
}
