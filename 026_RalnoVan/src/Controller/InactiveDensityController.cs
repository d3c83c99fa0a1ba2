/*
 * Drives the density view for the inactive session. The constructor binds the store's inactive
 * density view, turns off its axis labels, grid lines and ticks while enabling the swap button and
 * utilization display, then subscribes NormalizedDensityDataProcessor_NewDensityDataEvent to
 * NewDensityDataEvent. Both the session lookup and the session-map handler read ItsInactiveSession
 * from the data model and cast it to SweepDeviceSessionInfo, and the handler pushes the result
 * onto the view. Dispose runs the base cleanup before dropping the subscription.
 */
using System;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.SweepDeviceBase.Interfaces;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;

namespace RalnoVan.Controller
{
    public class InactiveDensityController : AbstractDensityController, IDisposable
    {
        private SubscriptionToken _normalizedDensityUpdateReadyEventSubscriptionToken;

        public InactiveDensityController(IEventAggregator eventAggregator,
            IApplicationProperties properties,
            IVisualizationComponentsStore componentsStore)
            : base(eventAggregator, properties, componentsStore)
        {
            // ItsDensityView must be assigned before OverrideDefaultColorScheme runs, because that
            // method writes its flags onto this view.
            ItsDensityView = componentsStore.ItsInactiveDensityView;
            OverrideDefaultColorScheme();
            Hook();
        }

        public void Dispose()
        {
            base.Dispose();
            Unhook();
        }

        private void OverrideDefaultColorScheme()
        {
            ItsDensityView.ItsSwapButtonVisibilityFlag = true;
            ItsDensityView.ItsDrawXAxisGridLinesFlag = false;
            ItsDensityView.ItsDrawXAxisValueLabelsFlag = false;
            ItsDensityView.ItsDrawXAxisUnitLabelFlag = false;
            ItsDensityView.ItsDisplayUtilizationFlag = true;
            ItsDensityView.ItsDrawYAxisValueLabelsFlag = false;
            ItsDensityView.ItsDrawYAxisGridLinesFlag = false;
            ItsDensityView.ItsDrawYAxisUnitLabelFlag = false;
            ItsDensityView.ItsDragOverlaySupportFlag = false;
            ItsDensityView.ItsDrawBottomTicksFlag = false;
            ItsDensityView.ItsDrawLeftTicksFlag = false;
        }

        private void Hook()
        {
            // The returned token is kept so that Unhook can remove exactly this subscription.
            _normalizedDensityUpdateReadyEventSubscriptionToken = _eventAggregator.GetEvent<NewDensityDataEvent>().Subscribe(NormalizedDensityDataProcessor_NewDensityDataEvent, true);
        }

        private void Unhook()
        {
            _eventAggregator.GetEvent<NewDensityDataEvent>().Unsubscribe(_normalizedDensityUpdateReadyEventSubscriptionToken);
        }

        protected override SweepDeviceSessionInfo GetSessionInfoFromDataModel()
        {
            return (SweepDeviceSessionInfo)ItsDataModel.ItsInactiveSession;
        }

        protected override void DataModel_SessionMapChangedEvent(Model.Interface.SessionStateContainer sessionStateContainer)
        {
            // The explicit cast throws InvalidCastException if the inactive session is some other
            // session type.
            ItsSweepDeviceSessionInfo = (SweepDeviceSessionInfo)sessionStateContainer.ItsInactiveSession;

            ItsDensityView.ItsSweepDeviceSessionInfo = ItsSweepDeviceSessionInfo;
        }
    }
}
