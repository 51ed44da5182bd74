using MvvmCross.Commands;

namespace Syletix.Mobile.Core.SyleBex.ViewModel
{
    /// <summary>
    /// A list screen that can be pulled to synchronize its area with the server; IsBusy shows the
    /// refresh while it runs.
    /// </summary>
    public interface ISynchronizableViewModel
    {
        bool IsBusy { get; set; }

        IMvxAsyncCommand ForceSynchronizationCommand { get; }
    }
}
