using System;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// A subscription whose action runs on the publisher's thread when its filter lets the payload
    /// through. Gives no execution strategy once its action or filter has been collected.
    /// </summary>
    public class EventSubscription<TPayload> : IEventSubscription
    {
        private readonly IDelegateReference _actionReference;
        private readonly IDelegateReference _filterReference;

        public EventSubscription(IDelegateReference actionReference, IDelegateReference filterReference)
        {
            if (actionReference == null)
                throw new ArgumentNullException(nameof(actionReference));

            _actionReference = actionReference;
            _filterReference = filterReference;
        }

        public SubscriptionToken SubscriptionToken { get; set; }

        public Action<TPayload> Action => (Action<TPayload>)_actionReference.Target;

        /// <summary>
        /// Null when the subscription had no filter.
        /// </summary>
        public Predicate<TPayload> Filter => (Predicate<TPayload>)_filterReference?.Target;

        public Action<object[]> GetExecutionStrategy()
        {
            Action<TPayload> action = Action;
            Predicate<TPayload> filter = Filter;

            if (action == null || (_filterReference != null && filter == null))
                return null;

            return arguments =>
            {
                TPayload payload = arguments != null && arguments.Length > 0 && arguments[0] != null
                    ? (TPayload)arguments[0]
                    : default(TPayload);

                if (filter == null || filter(payload))
                    InvokeAction(action, payload);
            };
        }

        public virtual void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            action(argument);
        }
    }
}
