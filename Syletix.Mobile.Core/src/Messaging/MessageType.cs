/*
 * Message kinds: Close is set to 3, so no member has 2.
 */
namespace Syletix.Mobile.Core.Messaging
{
    public enum MessageType
    {
        ShowItems,
        HideItems,
        Close = 3
    }
}
