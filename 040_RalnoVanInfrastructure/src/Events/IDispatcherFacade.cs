/*
 * Abstracts invoking a delegate with a single argument through a dispatcher.
 */
using System;

namespace RalnoVan.Infrastructure.Events
{
    public interface IDispatcherFacade
    {
        void BeginInvoke(Delegate method, object arg);
    }
}
