using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;

namespace RalnoVan.Controller
{
    /// <summary>
    /// The device finder's mini density view: it follows the active (live) session like the main
    /// density view, drawn without axes, ticks or the drag overlay. It subscribes to density
    /// updates on construction and must be disposed to release that subscription.
    /// </summary>
    public class DeviceFinderDensityViewController : AbstractDensityController
    {
        private SubscriptionToken _newDensityDataEventSubscriptionToken;

        public DeviceFinderDensityViewController(IEventAggregator eventAggregator,
            IApplicationProperties properties,
            IVisualizationComponentsStore componentsStore)
            : base(eventAggregator, properties, componentsStore)
        {
            // The view must be assigned before the overrides below, which all write to it.
            ItsDensityView = componentsStore.ItsDeviceFinderDensityView;
            OverrideDefaultColorScheme();
            _newDensityDataEventSubscriptionToken = _eventAggregator.GetEvent<NewDensityDataEvent>().Subscribe(NormalizedDensityDataProcessor_NewDensityDataEvent, true);
        }

        public new void Dispose()
        {
            base.Dispose();
            _eventAggregator.GetEvent<NewDensityDataEvent>().Unsubscribe(_newDensityDataEventSubscriptionToken);
        }

        private void OverrideDefaultColorScheme()
        {
            ItsDensityView.ItsDrawXAxisGridLinesFlag = false;
            ItsDensityView.ItsDrawXAxisValueLabelsFlag = false;
            ItsDensityView.ItsDrawXAxisUnitLabelFlag = false;
            ItsDensityView.ItsDrawYAxisValueLabelsFlag = false;
            ItsDensityView.ItsDrawYAxisGridLinesFlag = false;
            ItsDensityView.ItsDrawYAxisUnitLabelFlag = false;
            ItsDensityView.ItsDragOverlaySupportFlag = false;
            ItsDensityView.ItsDrawBottomTicksFlag = false;
            ItsDensityView.ItsDrawLeftTicksFlag = false;
        }

        protected override SweepDeviceSessionInfo GetSessionInfoFromDataModel()
        {
            return (SweepDeviceSessionInfo)ItsDataModel.ItsActiveSession;
        }

        protected override void DataModel_SessionMapChangedEvent(Model.Interface.SessionStateContainer sessionStateContainer)
        {
            // Follows the active session from the new map and hands the same instance to the view.
            ItsSweepDeviceSessionInfo = (SweepDeviceSessionInfo)sessionStateContainer.ItsActiveSession;
            ItsDensityView.ItsSweepDeviceSessionInfo = ItsSweepDeviceSessionInfo;
        }
    }
}
