/*
 * Wraps an Application instance as a CommunityToolkit messenger payload; the constructor only
 * forwards it.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Messages
{
    public class ConnectionLost : ValueChangedMessage<Application>
    {
        public ConnectionLost(Application value)
        : base(value)
        {

        }
    }
}
