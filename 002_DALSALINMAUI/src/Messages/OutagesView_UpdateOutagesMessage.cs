/*
 * Messenger message with a string Value, a separate type from HomeView_UpdateOuatgesMessage.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace DALSALIN.MAUI.Messages
{
    public class OutagesView_UpdateOutagesMessage : ValueChangedMessage<string>
    {
        public OutagesView_UpdateOutagesMessage(string value)
        : base(value)
        {

        }
    }
}
