/*
 * Messenger message carrying a single string value, which the constructor passes straight to the
 * base class.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace DALSALIN.MAUI.Messages
{
    public class CustomMapCustomPinClicked : ValueChangedMessage<string>
    {
        public CustomMapCustomPinClicked(string value)
        : base(value)
        {
        }
    }
}
