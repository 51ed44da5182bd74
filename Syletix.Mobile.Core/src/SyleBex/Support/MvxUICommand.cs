using System;
using System.Threading.Tasks;

namespace SyleBex.Support
{
    /// <summary>
    /// A labelled command (for a menu or a swipe action) whose parameter is a T, such as the
    /// index of the item it acts on.
    /// </summary>
    public class MvxUICommand<T> : IUICommand
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxUICommand(Func<T, Task> execute, Func<T, bool> canExecute, string label)
        {
            _execute = execute;
            _canExecute = canExecute;
            Label = label;
        }

        public string Label { get; }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute((T)parameter);
        }

        public async void Execute(object parameter)
        {
            await _execute((T)parameter);
        }
    }
}
