using System.Collections.Generic;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// Records the worker threads that are running: a thread calls AddThread when its loop starts
    /// and RemoveThread when it ends.
    /// </summary>
    public sealed class ThreadRegistry
    {
        private static readonly ThreadRegistry TheInstance = new ThreadRegistry();
        private readonly Dictionary<int, System.Threading.Thread> _threads = new Dictionary<int, System.Threading.Thread>();

        private ThreadRegistry()
        {
        }

        public static ThreadRegistry Instance { get { return TheInstance; } }

        public void AddThread()
        {
            System.Threading.Thread current = System.Threading.Thread.CurrentThread;
            lock (_threads)
            {
                _threads[current.ManagedThreadId] = current;
            }
        }

        public void RemoveThread()
        {
            lock (_threads)
            {
                _threads.Remove(System.Threading.Thread.CurrentThread.ManagedThreadId);
            }
        }
    }
}
