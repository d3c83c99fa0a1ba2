/*
 * Tracks whether an event has been published. Publish runs the base publish first, then sets
 * ItsBeenFiredFlag to true. Nothing here resets the flag except the public setter.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Services;
using System;

namespace RalnoVan.WiSpy.Events
{
    public partial class CREvent : BaseEvent<EventArgs>
    {
        #region Properties
        private bool _itsBeenFiredFlag;
        public bool ItsBeenFiredFlag
        {
            get { return _itsBeenFiredFlag; }
            set { _itsBeenFiredFlag = value; }
        }
        #endregion Properties

        #region Methods
        public override void Publish(EventArgs payload)
        {
            base.Publish(payload);
            ItsBeenFiredFlag = true;
        }
        #endregion Methods
    }
}
