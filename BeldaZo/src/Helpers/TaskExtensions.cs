/*
 * Lets callers start a task without awaiting it while still surfacing its failure: a faulted task
 * is reported through a static event that carries that task.
 */
using System;
using System.Threading.Tasks;

namespace BeldaZo.Helpers
{
    public static class TaskExtensions
    {
        public static event EventHandler<ForgottenExceptionEventArgs> ForgottenExceptionOccurred;

        /// <summary>
        /// The continuation runs only on fault, so a cancelled or successful task raises nothing.
        /// The sender is null because the event is static, and with no handler attached nothing is
        /// raised.
        /// </summary>
        public static void Forget(this Task task) => 
            task
                .ContinueWith(t => ForgottenExceptionOccurred?.Invoke(null, new ForgottenExceptionEventArgs(t)),
                              TaskContinuationOptions.OnlyOnFaulted);
    }

    public class ForgottenExceptionEventArgs
        : EventArgs
    {
        public ForgottenExceptionEventArgs(Task task) =>
            FaultedTask = task;

        public Task FaultedTask { get; }
    }

  
}
