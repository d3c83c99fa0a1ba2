using System;
using System.Windows.Forms;
using Chanalyzer.Analysis.Controls;
using Chanalyzer.Properties;
using RalnoVan;
using RalnoVan.Event;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.LicenseModule.Logic;
using RalnoVan.LicenseModule.Views;
using RalnoVan.Local.Cloud;
using RalnoVan.Local.SweepDevice.Data;
using RalnoVan.Local.Wifi;
using RalnoVan.Local.Wifi.Accelerometer;
using RalnoVan.License.Windows;
using RalnoVan.Log;
using RalnoVan.Model.Enum;
using RalnoVan.Model.Interface;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.Dto;
using RalnoVan.Routing;
using RalnoVan.SweepDevice.Data.Models;
using RalnoVan.Updates;
using RalnoVan.VendorData;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Windows;
using RalnoVan.WiFi.Windows.ApAnalyzer;
using RalnoVan.WiFi.Windows.ApAnalyzer.Views;
using RalnoVan.WiFi.Windows.Chart.Controls;
using RalnoVan.WiFi.Windows.Chart.Controls.ChartContainer;
using RalnoVan.WiFi.Windows.ChartSettings;
using RalnoVan.WiFi.Windows.Chart.Controls.ChartSettingsSelector;
using RalnoVan.WiFi.Windows.Chart.ViewModels;
using RalnoVan.WiFi.Windows.Dialogs;
using RalnoVan.WiFi.Windows.Dialogs.FindSaveLocation;
using RalnoVan.WiFi.Windows.Dto;
using RalnoVan.WiFi.Windows.Helpers;
using RalnoVan.WiFi.Windows.Instrumentation;
using RalnoVan.WiFi.Windows.Key;
using RalnoVan.WiFi.Windows.Loading;
using RalnoVan.WiFi.Windows.Modules;
using RalnoVan.WiFi.Windows.MovementControl;
using RalnoVan.WiFi.Windows.RecommendationPanel;
using RalnoVan.WiFi.Windows.Settings;
using RalnoVan.WiFi.Windows.Utility;
using RalnoVan.WiFi.Windows.Views;
using RalnoVan.WiFi.Windows.Web;
using RalnoVan.WiFi.Windows.WiFiList;
using RalnoVan.WiFi.Windows.WiFiList.ViewModels;
using RalnoVan.WiFi.Windows.WiFiList.Views;
using RalnoVan.WiFi.Windows.WiSpy.Controls;
using RalnoVan.WiFi.Windows.WiSpy.ViewModels.Container;
using RalnoVan.WiFi.Windows.WiSpyDetail;
using RalnoVan.WiPry.ViewModel;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.ViewModels;
using Ninject;
using Application = System.Windows.Application;
using RalnoVan.WiFi.Windows.Chart.ViewModels.Accelerometer;
using RalnoVan.WiFi.Windows.Chart.Controls.Accelerometer;
using RalnoVan.Local.Wifi.Accelerometer;
using RalnoVan.WiFi.Windows.Utility.Accelerometer;
using RalnoVan.WiFi.Windows.Modules.Accelerometer;
using RalnoVan.WiFi.Windows.Chart.Models;
using RalnoVan.WiFi.Windows.Debug;
using RalnoVan.WiFi.Windows.Overlay;
using WirelessLan = RalnoVan.Local.SweepDevice.Data.Models.WirelessLan;
using RalnoVan.MGNumeric;

namespace Chanalyzer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Callback signature for posting a true/false status change onto the UI thread.
        /// </summary>
        private delegate void StatusFlagHandler(bool value);

        /// <summary>
        /// Same shape as StatusFlagHandler, kept as a separate type for activity changes so the two
        /// calls cannot be mixed up.
        /// </summary>
        private delegate void ActivityFlagHandler(bool value);

        /// <summary>
        /// Carries the event args unchanged so the UI thread receives the full message-text change.
        /// </summary>
        private delegate void AlterMessageTextHandler(AlterMessageTextEventArgs e);

        /// <summary>
        /// Parameterless callback for notifications that carry no data.
        /// </summary>
        private delegate void NotifyHandler();

        #region Event Handlers

        /// <summary>
        /// Any refresh request only re-shows the element host; the sender and event args are
        /// ignored.
        /// </summary>
        private void OnRefreshRequested2(object sender, EventArgs e)
        {
            ShowElementHost();
        }

        #endregion
    }
}
