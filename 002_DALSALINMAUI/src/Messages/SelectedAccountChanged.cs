/*
 * Messenger message carrying an AccountInfo as its Value, forwarded unchanged to the base
 * constructor.
 */
using DALSALIN.MAUI.Models;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace DALSALIN.MAUI.Messages
{
	public class SelectedAccountChanged :  ValueChangedMessage<AccountInfo>
	{
		public SelectedAccountChanged(AccountInfo value)
		: base(value)
		{

		}
	}
}
