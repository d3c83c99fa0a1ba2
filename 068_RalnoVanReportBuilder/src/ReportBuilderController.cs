/*
 * Links application-wide events to the report builder side bar and its window. The constructor
 * subscribes to color-scheme, new-report, open-report, add-block and refresh events, and each
 * handler forwards to a view method. Some handlers then bring the window forward. Reportables
 * arrive through SetReportViews and are wired onto the block views whose view models name a key.
 * Dispose removes the token-based subscriptions and unregisters the reportables' events.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Chrome;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Event;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.View;

namespace RalnoVan.ReportBuilder
{
    public class ReportBuilderController : IDisposable
    {
        public ReportBuilderController (IEventAggregator eventAggregator, ReportBuilderWindow reportBuilderWindow,
                                        ReportBuilderSideBarView reportBuilderView)
        {
            _EventAggregator = eventAggregator;
            _ReportBuilderWindow = reportBuilderWindow;
            _ReportBuilderView = reportBuilderView;
            _BindEvents ();
        }

        public void Dispose ()
        {
            _UnbindEvents ();
            _ReportBuilderView.UnRegisterReportablesEvents ();
        }

        /// <summary>
        /// This populates the ReportBuilderView with the reportables
        /// since ReportBuilderView doesn't get direct access to the views of the various viewPorts
        /// </summary>
        public void SetReportViews (Dictionary<string, IReportable> reportViews)
        {
            // Reportables must be assigned before the events are registered and the blocks
            // attached, because both steps read this dictionary.
            _ReportBuilderView.Reportables = reportViews;
            _ReportBuilderView.RegisterReportablesEvents ();
            _AttachReportablesToBlocks ();
        }

        void _BindEvents ()
        {
            _ColorSchemeChangedSubscriptionToken = _EventAggregator.GetEvent<ColorSchemeChangedEvent> ().Subscribe (
                _OnColorSchemeChanged);
            _CreateNewReportEventSubscriptionToken =
                _EventAggregator.GetEvent<CreateNewReportEvent> ().Subscribe (_OnCreateNewReport);
            _OpenReportEventSubscriptionToken = _EventAggregator.GetEvent<OpenReportEvent> ().Subscribe (
                _OnOpenReportEvent);
            _AddNewReportBlockEventSubscriptionToken =
                _EventAggregator.GetEvent<AddNewReportBlockEvent> ().Subscribe (_OnAddNewReportBlockEvent);
            // This subscription keeps no token, unlike the four above.
            _EventAggregator.GetEvent<SimpleEventArgsEvent> ().Subscribe (_RefreshDisplayedReports);
        }

        void _UnbindEvents ()
        {
            _EventAggregator.GetEvent<ColorSchemeChangedEvent> ().Unsubscribe (_ColorSchemeChangedSubscriptionToken);
            _EventAggregator.GetEvent<CreateNewReportEvent> ().Unsubscribe (_CreateNewReportEventSubscriptionToken);
            _EventAggregator.GetEvent<OpenReportEvent> ().Unsubscribe (_OpenReportEventSubscriptionToken);
            _EventAggregator.GetEvent<AddNewReportBlockEvent> ().Unsubscribe (_AddNewReportBlockEventSubscriptionToken);
        }

        void _RefreshDisplayedReports (EventArgs e)
        {
            _ReportBuilderView.RefreshDisplayedReports ();
            _ReportBuilderView.Refresh ();
        }

        #region ColorScheme event

        void _OnColorSchemeChanged (EventArgs e)
        {
            _ReportBuilderView.UpdateTheme ();
        }

        #endregion

        void _OnCreateNewReport (EventArgs e)
        {
            _ReportBuilderView.CreateNewReport ();
            _ReportBuilderWindow.BringToFront ();
            _ReportBuilderWindow.Activate ();
        }

        void _OnAddNewReportBlockEvent (string reportableKey)
        {
            if (reportableKey == string.Empty)
            {
                // An empty key means adding one block for every reportable and then rearranging
                // the panel.
                foreach (var reportable in _ReportBuilderView.Reportables)
                    _ReportBuilderView.AddViewPortToResultsPanel (reportable.Key);
                _ReportBuilderView.ArrangeReportBlocks ();
            }
            else
            {
                // A null key is not equal to string.Empty, so it takes this single-block path.
                _ReportBuilderView.AddViewPortToResultsPanel (reportableKey);
            }
            _ReportBuilderWindow.BringToFront ();
        }

        void _OnOpenReportEvent (OpenReportEventArgs e)
        {
            // New blocks from a loaded report have no reportable yet, so attaching must follow
            // loading.
            _ReportBuilderView.LoadReportWithBlocks (e.Blocks);
            _AttachReportablesToBlocks ();
            _ReportBuilderWindow.BringToFront ();
            _ReportBuilderWindow.Activate ();
        }

        void _AttachReportablesToBlocks ()
        {
            // The loop casts every control in the panel to ReportBlockView, so the panel is
            // expected to hold only block views.
            foreach (ReportBlockView reportBlockView in _ReportBuilderView.ReportBlocksPanel.Controls)
            {
                // Blocks without a reportable key are left untouched. A key that is missing from
                // Reportables makes the dictionary indexer throw KeyNotFoundException.
                if (reportBlockView.ViewModel.ReportableKey == null)
                    continue;
                reportBlockView.Reportable =
                    _ReportBuilderView.Reportables[reportBlockView.ViewModel.ReportableKey];
            }
        }

        readonly IEventAggregator _EventAggregator;
        ReportBuilderWindow _ReportBuilderWindow;
        ReportBuilderSideBarView _ReportBuilderView;
        /// <summary>
        /// Tokens returned by Subscribe, which _UnbindEvents needs to remove each subscription.
        /// </summary>
        SubscriptionToken _ColorSchemeChangedSubscriptionToken;
        SubscriptionToken _CreateNewReportEventSubscriptionToken;
        SubscriptionToken _OpenReportEventSubscriptionToken;
        SubscriptionToken _AddNewReportBlockEventSubscriptionToken;
    }
}
