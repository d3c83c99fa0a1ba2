using System;
using System.Diagnostics;
using System.Threading;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// Runs the action on the UI thread: through the registered dispatcher when there is one,
    /// otherwise through the synchronization context the subscriber was on, otherwise on the
    /// publisher's thread. When asked, an exception from the action is traced instead of thrown.
    /// </summary>
    public class DispatcherEventSubscription<TPayload> : EventSubscription<TPayload>
    {
        private readonly IDispatcherFacade _dispatcher;
        private readonly SynchronizationContext _context;
        private readonly bool _traceExceptions;

        public DispatcherEventSubscription(IDelegateReference actionReference, IDelegateReference filterReference,
            IDispatcherFacade dispatcher, SynchronizationContext context, bool traceExceptions)
            : base(actionReference, filterReference)
        {
            _dispatcher = dispatcher;
            _context = context;
            _traceExceptions = traceExceptions;
        }

        public override void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            if (_traceExceptions)
                action = Traced(action);

            if (_dispatcher != null)
                _dispatcher.BeginInvoke(action, argument);
            else if (_context != null)
                _context.Post(state => action((TPayload)state), argument);
            else
                action(argument);
        }

        private static Action<TPayload> Traced(Action<TPayload> action)
        {
            return payload =>
            {
                try
                {
                    action(payload);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
            };
        }
    }
}
