// Stand-in for MvvmCross (MvvmCross.Commands: IMvxCommand, MvxCommand and their generic forms).
using System;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
        bool CanExecute();
    }

    public interface IMvxCommand<T> : ICommand
    {
        void Execute(T parameter);
        bool CanExecute(T parameter);
    }

    public abstract class MvxCommandBase
    {
        public event EventHandler CanExecuteChanged;

        protected void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// A null parameter stands for the type's default value.
        /// </summary>
        protected static T ToParameter<T>(object parameter) => parameter == null ? default : (T)parameter;
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public bool CanExecute() => CanExecute(null);

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }

        public void Execute() => Execute(null);
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(ToParameter<T>(parameter));

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);

        void ICommand.Execute(object parameter) => Execute(ToParameter<T>(parameter));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }
    }
}
