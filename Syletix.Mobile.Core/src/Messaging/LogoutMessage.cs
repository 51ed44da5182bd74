using MvvmCross.Plugin.Messenger;

namespace Syletix.Mobile.Core.Messaging
{
    /// <summary>
    /// Published when the user signs out.
    /// </summary>
    public class LogoutMessage : MvxMessage
    {
        public LogoutMessage(object sender) : base(sender)
        {
        }
    }
}
