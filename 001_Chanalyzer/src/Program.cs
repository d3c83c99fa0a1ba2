using System;
using System.Windows.Forms;
using Chanalyzer.Fonts;
using RalnoVan.Helper;
using RalnoVan.WiFi.Windows.Chrome.Icon;
using RalnoVan.Log;
using RalnoVan.Local.Wifi;
using RalnoVan.Local.Wifi.Accelerometer;
using RalnoVan.Resources;
using RalnoVan.License.Windows;
using RalnoVan.Local.Cloud.NameResolution;
using RalnoVan.Model.Enum;
using RalnoVan.WiFi.Windows.Views;
using RalnoVan.WiFi.Windows.Dialogs;
using RalnoVan.WiFi.Windows.Helpers;
using RalnoVan.License;
using RalnoVan.Provisioning;
using RalnoVan.UnilyticsLogger.Windows;
using RalnoVan.UnilyticsSDK;
using RalnoVan.WifiDataStore;
using RalnoVan.WiFi.Windows.WiSpy.Virtual;
using RalnoVan.Model.Virtual.Utils;
using RalnoVan.MGNumeric;

/// <summary>
/// Entry point only; all startup work happens inside the bootstrapper.
/// </summary>
static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
        // The using block disposes the bootstrapper when Run returns, including when Run throws.
        using (ChanalyzerBootstrapper app = new ChanalyzerBootstrapper())
        {
            app.Run();
        }
    }
}
