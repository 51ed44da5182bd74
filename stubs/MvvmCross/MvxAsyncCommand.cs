// Stand-in for MvvmCross (MvvmCross.Commands: IMvxAsyncCommand, MvxAsyncCommand and their generic forms).
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    /// <summary>
    /// The command cannot execute while it is running.
    /// Execute starts the work without waiting for it; ExecuteAsync returns it.
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private int _running;

        protected bool CanStart => Volatile.Read(ref _running) == 0;

        protected async Task Run(Func<Task> execute)
        {
            Interlocked.Increment(ref _running);
            RaiseCanExecuteChanged();
            try
            {
                await execute();
            }
            finally
            {
                Interlocked.Decrement(ref _running);
                RaiseCanExecuteChanged();
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => CanStart && (_canExecute == null || _canExecute());

        public bool CanExecute() => CanExecute(null);

        public void Execute(object parameter) => _ = ExecuteAsync(parameter);

        public void Execute() => Execute(null);

        public Task ExecuteAsync(object parameter = null) => CanExecute(parameter) ? Run(_execute) : Task.CompletedTask;
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(ToParameter<T>(parameter));

        public bool CanExecute(T parameter) => CanStart && (_canExecute == null || _canExecute(parameter));

        void ICommand.Execute(object parameter) => Execute(ToParameter<T>(parameter));

        public void Execute(T parameter) => _ = ExecuteAsync(parameter);

        public Task ExecuteAsync(T parameter) => CanExecute(parameter) ? Run(() => _execute(parameter)) : Task.CompletedTask;
    }
}
