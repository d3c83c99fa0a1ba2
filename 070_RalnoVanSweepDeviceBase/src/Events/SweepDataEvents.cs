/*
 * Declares two events that carry only plain EventArgs, so subscribers learn that one fired and
 * nothing more.
 */
using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.SweepDeviceBase.Events
{
    public class SweepDeviceUninitializedEvent : BaseEvent<EventArgs> { }

    public class SweepDeviceSessionSplitEvent : BaseEvent<EventArgs> { }
}
