// Stand-in for MvvmCross (MvvmCross.ViewModels.MvxNotifyTask): runs a task and observes its exception.
using System;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public class MvxNotifyTask
    {
        private MvxNotifyTask(Task task, Action<Exception> onException)
        {
            Task = task;
            TaskCompleted = MonitorTaskAsync(task, onException);
        }

        /// <summary>
        /// The task itself (faults when it throws).
        /// </summary>
        public Task Task { get; }

        /// <summary>
        /// Completes when the task ends, whether it succeeded or threw; never faults.
        /// </summary>
        public Task TaskCompleted { get; }

        public Exception Exception => Task.Exception?.InnerException;

        public static MvxNotifyTask Create(Func<Task> asyncAction, Action<Exception> onException = null)
        {
            Task task;
            try
            {
                task = asyncAction();
            }
            catch (Exception ex)
            {
                task = Task.FromException(ex);
            }
            return new MvxNotifyTask(task, onException);
        }

        private static async Task MonitorTaskAsync(Task task, Action<Exception> onException)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                onException?.Invoke(ex);
            }
        }
    }
}
