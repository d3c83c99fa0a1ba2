/*
 * Starts the application: creates a ChanalyzerBootstrapper, runs it on an STA thread and disposes
 * it when Run returns.
 */
using System;
using System.Windows.Forms;
using RalnoVan.Helper;
using RalnoVan.Local.Wifi;
using RalnoVan.Resources;
using RalnoVan.License.Windows;
using RalnoVan.WiFi.Windows.Views;
using RalnoVan.WiFi.Windows.Helpers;
using RalnoVan.License;
using RalnoVan.Provisioning;
using RalnoVan.WifiDataStore;

static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
        // The using block disposes the bootstrapper even if Run throws.
        using (ChanalyzerBootstrapper app = new ChanalyzerBootstrapper())
        {
            app.Run();
        }
    }
}
