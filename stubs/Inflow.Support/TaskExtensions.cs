// Stand-in for Inflow.Support (not served by any registry here): waiting for a cancelled task to end.
using System;
using System.Threading.Tasks;

namespace Inflow.Support
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Completes when the task has ended. Its cancellation counts as a normal end; any other
        /// fault is passed on. A task that was never started (null) counts as ended.
        /// </summary>
        public static async Task WaitingForCancellation(this Task task)
        {
            if (task == null)
                return;
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
