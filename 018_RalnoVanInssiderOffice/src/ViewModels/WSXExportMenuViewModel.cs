/*
 * View model for an export menu, exported through MEF. It imports an optional, lazily created
 * analytics logger and the recording feature enabler. It also keeps an event aggregator,
 * configurator and export command, with a public can-export flag.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Leanalytics.Interfaces;
using System;
using System.ComponentModel.Composition;
using WSXStorage = RalnoVan.WSXStorage;
using RalnoVan.Infrastructure;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy;
using RalnoVan.WSXStorage;

namespace RalnoVan.Inssider.Office.ViewModels
{
    [Export]
    public partial class WSXExportMenuViewModel : NotificationObject
    {
        /// <summary>
        /// Constant event identifier, internal so other code in the assembly can refer to it.
        /// </summary>
        internal const string itsExportMenuClickId = "feature-file-export-click-count";

        /// <summary>
        /// AllowDefault lets composition succeed with no logger export, leaving this field null;
        /// Lazy defers creating the logger until Value is read.
        /// </summary>
        [Import(AllowDefault = true)]
        internal Lazy<ILeanalyticsLogger> itsLeanalyticsLogger;

        /// <summary>
        /// A required import, so composition fails without an IRecordingFeatureEnabler export.
        /// </summary>
        [Import]
        internal IRecordingFeatureEnabler itsRecordingFeatureEnabler;

        private bool mExportMenuWarning;
        private readonly IEventAggregator itsEventAggregator;
        private int itsSavedLastViewedConfiguration;
        private readonly IWSXConfigurator itsWSXConfigurator;
        private DelegateCommand mExportCommand;

        public bool ItsCanExportFlag { get; private set; }
        public DelegateCommand ItsExportCommand { get; private set; }
    }
}
