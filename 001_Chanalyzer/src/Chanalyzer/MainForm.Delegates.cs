using System;
using System.Windows.Forms;
using Chanalyzer.Properties;
using RalnoVan;
using RalnoVan.Controller;
using RalnoVan.Event;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Local.Cloud;
using RalnoVan.Local.Wifi;
using RalnoVan.License.Windows;
using RalnoVan.Model.Interface;
using RalnoVan.ReportBuilder;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Windows;
using RalnoVan.WiFi.Windows.Helpers;
using RalnoVan.WiFi.Windows.Views;
using RalnoVan.WiSpy.Interfaces;
using Ninject;
using Application = System.Windows.Application;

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
        /// A click on the survey button (the field trialButton) only re-shows the Net Promoter Score
        /// view; the sender and event args are ignored.
        /// </summary>
        private void OnNetPromoterScoreButtonClick(object sender, EventArgs e)
        {
            ShowElementHost();
        }

        #endregion
    }
}
