// Stand-in for MvvmCross (MvvmCross.ViewModels.MvxNotifyTask): runs a task and observes its exception.
using System;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public class MvxNotifyTask
    {
        private readonly Task _task;

        private MvxNotifyTask(Task task)
        {
            _task = task;
            TaskCompleted = MonitorTaskAsync(task);
        }

        /// <summary>
        /// Completes when the task ends, whether it succeeded or threw; never faults.
        /// </summary>
        public Task TaskCompleted { get; }

        public Exception Exception => _task.Exception?.InnerException;

        public static MvxNotifyTask Create(Func<Task> asyncAction)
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
            return new MvxNotifyTask(task);
        }

        // The exception stays readable through Exception.
        private static async Task MonitorTaskAsync(Task task)
        {
            try
            {
                await task;
            }
            catch (Exception)
            {
            }
        }
    }
}
