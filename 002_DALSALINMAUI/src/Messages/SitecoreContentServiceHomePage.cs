/*
 * Messenger message holding one string Value, supplied only through the constructor.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace DALSALIN.MAUI.Messages
{
	public class SitecoreContentServiceHomePage : ValueChangedMessage<string>
	{
		public SitecoreContentServiceHomePage(string value)
		: base(value)
		{
		}
	}
}
