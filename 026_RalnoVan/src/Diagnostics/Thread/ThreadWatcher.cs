using System;
using System.Collections.Generic;

namespace RalnoVan.Diagnostics.Thread
{
    /// <summary>
    /// Holds one ThreadRegistration per registered worker thread, keyed by managed thread id.
    /// </summary>
    public sealed class ThreadWatcher
    {
        private static readonly ThreadWatcher TheInstance = new ThreadWatcher();
        private readonly Dictionary<int, ThreadRegistration> _registrations = new Dictionary<int, ThreadRegistration>();

        private ThreadWatcher()
        {
        }

        public static ThreadWatcher Instance { get { return TheInstance; } }

        /// <summary>
        /// Registers the calling thread; a second call from the same thread returns its existing
        /// registration.
        /// </summary>
        public ThreadRegistration Register()
        {
            int id = System.Threading.Thread.CurrentThread.ManagedThreadId;
            lock (_registrations)
            {
                ThreadRegistration registration;
                if (!_registrations.TryGetValue(id, out registration))
                {
                    registration = new ThreadRegistration(id);
                    _registrations[id] = registration;
                }
                return registration;
            }
        }

        /// <summary>
        /// The calling thread's registration, or null when it has none.
        /// </summary>
        public ThreadRegistration GetCurrentRegistry()
        {
            lock (_registrations)
            {
                ThreadRegistration registration;
                _registrations.TryGetValue(System.Threading.Thread.CurrentThread.ManagedThreadId, out registration);
                return registration;
            }
        }

        public void Unregister(ThreadRegistration registration)
        {
            if (registration == null)
            {
                return;
            }
            lock (_registrations)
            {
                _registrations.Remove(registration.ItsThreadId);
            }
        }
    }

    public sealed class ThreadRegistration
    {
        private DateTime _lastHeartbeat;

        internal ThreadRegistration(int threadId)
        {
            ItsThreadId = threadId;
        }

        public int ItsThreadId { get; private set; }

        public void LogHeartbeat()
        {
            _lastHeartbeat = DateTime.Now;
        }
    }
}
