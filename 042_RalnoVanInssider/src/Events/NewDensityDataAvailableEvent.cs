/*
 * Event class that gives BaseEvent the UInt32 type argument and adds only a parameterless
 * constructor.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Inssider.Events
{
    public class NewDensityDataAvailableEvent : BaseEvent<UInt32>
    {
        public NewDensityDataAvailableEvent()
            : base()
        {
        }
    }
}
