using System;
using System.Collections.Generic;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// An event held as a field: handlers attach through ItsEvent (or MyEvent) and Raise calls
    /// each handler registered at that moment, in the order they were added, on the raising
    /// thread. A handler removed before Raise is not called.
    /// </summary>
    public class RegisteredEventHandler<T>
    {
        private readonly List<EventHandler<T>> _handlers = new List<EventHandler<T>>();
        private readonly object _handlerLock = new object();

        public event EventHandler<T> ItsEvent
        {
            add { Register(value); }
            remove { Unregister(value); }
        }

        public event EventHandler<T> MyEvent
        {
            add { Register(value); }
            remove { Unregister(value); }
        }

        public void Register(EventHandler<T> handler)
        {
            if (handler == null)
            {
                return;
            }
            lock (_handlerLock)
            {
                _handlers.Add(handler);
            }
        }

        /// <summary>
        /// Removes the last registration of an equal handler; an unknown handler is ignored.
        /// </summary>
        public void Unregister(EventHandler<T> handler)
        {
            if (handler == null)
            {
                return;
            }
            lock (_handlerLock)
            {
                int index = _handlers.LastIndexOf(handler);
                if (index >= 0)
                {
                    _handlers.RemoveAt(index);
                }
            }
        }

        public void Add(EventHandler<T> handler) { Register(handler); }

        public void Remove(EventHandler<T> handler) { Unregister(handler); }

        /// <summary>
        /// Calls the handlers registered now; one that registers or unregisters during the call
        /// changes only later raises.
        /// </summary>
        public void Raise(object sender, T args)
        {
            EventHandler<T>[] handlers;
            lock (_handlerLock)
            {
                handlers = _handlers.ToArray();
            }
            foreach (EventHandler<T> handler in handlers)
            {
                handler(sender, args);
            }
        }

        public void Invoke(object sender, T args) { Raise(sender, args); }

        public void Fire(object sender, T args) { Raise(sender, args); }

        public void RaiseEvent(object sender, T args) { Raise(sender, args); }

        public void Notify(object sender, T args) { Raise(sender, args); }

        public void Handle(object sender, T args) { Raise(sender, args); }
    }
}
