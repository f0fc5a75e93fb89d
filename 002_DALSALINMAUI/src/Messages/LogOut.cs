/*
 * Messenger message that carries an Application instance as its Value, passed through unchanged.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace DALSALIN.MAUI.Messages
{
    public class LogOut : ValueChangedMessage<Application>
    {
        public LogOut(Application value)
        : base(value)
        {

        }
    }
}
