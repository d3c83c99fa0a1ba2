/*
 * Event class that gives BaseEvent the Int32 type argument and adds only a parameterless
 * constructor.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Inssider.Events
{
    public class PrimarySignalThresholdChangedEvent : BaseEvent<Int32>
    {
        public PrimarySignalThresholdChangedEvent()
            : base()
        {

        }
    }
}
