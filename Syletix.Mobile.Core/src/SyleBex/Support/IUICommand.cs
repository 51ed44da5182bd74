/*
 * Adds a read-only Label to ICommand, so one object carries the action and its display text.
 */
namespace SyleBex.Support
{
    using System.Windows.Input;

    public interface IUICommand : ICommand
    {
        string Label { get; }
    }
}
