/*
 * Messenger message whose Value is one string; the message type, not the text, tells recipients
 * apart.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace DALSALIN.MAUI.Messages
{
    public class HomeView_UpdateOuatgesMessage : ValueChangedMessage<string>
    {
        public HomeView_UpdateOuatgesMessage(string value)
        : base(value)
        {

        }
    }
}
