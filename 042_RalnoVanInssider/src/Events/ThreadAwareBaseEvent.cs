/*
 * Generic BaseEvent subclass that adds one virtual, settable boolean flag, which is false until
 * something sets it.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class ThreadAwareBaseEvent<T> : BaseEvent<T>
    {
        private bool _forcePublisherThreadFlag;

        public virtual bool ItsForcePublisherThreadFlag
        {
            get { return _forcePublisherThreadFlag; }
            set { _forcePublisherThreadFlag = value; }
        }
    }
}
