/*
 * Keeps a bindable flag that says whether a sweep device is currently active, driven only by
 * event-aggregator events. The initial enumeration sets the flag from the device count. A
 * completed swap sets it true and starts listening for deactivation, and a deactivation sets it
 * false. The deactivation subscription is removed when a swap begins and on disposal, so each swap
 * leaves at most the one subscription made by its did-swap handler.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Events;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Services
{
    [Export]
    public class ActiveSweepDeviceStateSynchronizer : NotificationObject, IDisposable
    {
        private readonly IEventAggregator eventAggregator;
        private bool itsSweepDeviceActiveFlag;
        private SubscriptionToken deviceDectivatedSubscriptionToken;

        public bool ItsSweepDeviceActiveFlag
        {
            get { return itsSweepDeviceActiveFlag; }
            // Change notification is raised on every assignment, even when the value has not
            // changed.
            set
            {
                itsSweepDeviceActiveFlag = value;
                RaisePropertyChanged(() => ItsSweepDeviceActiveFlag);
            }
        }

        [ImportingConstructor]
            public ActiveSweepDeviceStateSynchronizer(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            ItsSweepDeviceActiveFlag = false;
            // Only swap and enumeration events are subscribed here; deactivation is listened for
            // only after the first completed swap.
            SubscribeToDeviceSwappedEvent();
        }

        private void SubscribeToDeviceSwappedEvent()
        {
            eventAggregator.GetEvent<ActiveDeviceWillSwapEvent>().Subscribe(DeviceWillSwapHandler);
            eventAggregator.GetEvent<ActiveDeviceDidSwapEvent>().Subscribe(DeviceDidSwapHandler, true);
            ((BaseEvent<List<ISweepDevice>>)eventAggregator.GetEvent<InitialHidDeviceEnumerationCompletedEvent>()).Subscribe(InitialHidDeviceEnumerationCompletedHandler);
        }

        private void SubscribeToDeviceDeactivatedEvent()
        {
            // This overwrites any earlier token, so the will-swap handler must clear the previous
            // subscription first, or that subscription can no longer be removed here.
            deviceDectivatedSubscriptionToken = eventAggregator.GetEvent<DeviceDeactivatedEvent>().Subscribe(DeviceDeactivated, true);
        }

        private void UnsubscribeToDeviceDeactivatedEvent()
        {
            if (deviceDectivatedSubscriptionToken != null)
            {
                eventAggregator.GetEvent<DeviceDeactivatedEvent>().Unsubscribe(deviceDectivatedSubscriptionToken);
            }
            // Clearing the token makes repeated calls, such as Dispose after a swap has begun, do
            // nothing further.
            deviceDectivatedSubscriptionToken = null;
        }

        private void DeviceWillSwapHandler(ISweepDevice deviceBeingSwapped)
        {
            UnsubscribeToDeviceDeactivatedEvent();
        }

        private void DeviceDidSwapHandler(ISweepDevice newDevice)
        {
            ItsSweepDeviceActiveFlag = true;
            SubscribeToDeviceDeactivatedEvent();
        }

        private void InitialHidDeviceEnumerationCompletedHandler(List<ISweepDevice> activeDevices)
        {
            // An empty list leaves the flag false, and any device found sets it true.
            ItsSweepDeviceActiveFlag = (activeDevices.Count > 0);
        }

        private void DeviceDeactivated(DeviceIdentifier deactivatedDeviceId)
        {
            ItsSweepDeviceActiveFlag = false;
        }

        public void Dispose()
        {
            UnsubscribeToDeviceDeactivatedEvent();
        }
    }
}
