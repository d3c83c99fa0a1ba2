using System;
using System.Threading;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// Runs the action on a thread-pool thread, so the publisher does not wait for it.
    /// </summary>
    public class BackgroundEventSubscription<TPayload> : EventSubscription<TPayload>
    {
        public BackgroundEventSubscription(IDelegateReference actionReference, IDelegateReference filterReference)
            : base(actionReference, filterReference)
        {
        }

        public override void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            ThreadPool.QueueUserWorkItem(state => action((TPayload)state), argument);
        }
    }
}
