using MvvmCross.Plugin.Messenger;

namespace Syletix.Mobile.Core.Messaging
{
    /// <summary>
    /// Sent by a tab to the screen that hosts the tabs.
    /// </summary>
    public class RootTabMessage : MvxMessage
    {
        public MessageType Type { get; }

        public RootTabMessage(object sender, MessageType type) : base(sender)
        {
            Type = type;
        }
    }
}
