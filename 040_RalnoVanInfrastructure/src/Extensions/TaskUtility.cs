using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace RalnoVan.Infrastructure.Extensions
{
    public static class TaskUtility
    {
        /// <summary>
        /// Starts the asynchronous work without waiting for it; a failure is traced, not thrown.
        /// </summary>
        public static void InvokeAsync(Func<Task> work)
        {
            Task.Run(work).ContinueWith(t => Trace.TraceError(t.Exception.ToString()), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
