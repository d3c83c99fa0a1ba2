/*
 * Extends BaseEvent<T> with one overridable boolean property, ItsForcePublisherThreadFlag, kept in
 * a plain field that starts false and has a public setter.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Office.Events
{
    public class ThreadAwareBaseEvent<T> : BaseEvent<T>
    {
        private bool _itsForcePublisherThreadFlag;

        public virtual bool ItsForcePublisherThreadFlag
        {
            get
            {
                return _itsForcePublisherThreadFlag;
            }
            set
            {
                _itsForcePublisherThreadFlag = value;
            }
        }
    }
}
