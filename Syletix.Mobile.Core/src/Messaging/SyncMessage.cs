using MvvmCross.Plugin.Messenger;

namespace Syletix.Mobile.Core.Messaging
{
    /// <summary>
    /// Published as synchronization areas finish.
    /// </summary>
    public class SyncMessage : MvxMessage
    {
        public bool Successfully { get; }

        public bool ForceSync { get; }

        public string Error { get; }

        public SyncMessage(object sender, bool successfully, bool forceSync, string error) : base(sender)
        {
            Successfully = successfully;
            ForceSync = forceSync;
            Error = error;
        }
    }
}
