/*
 * Code-behind for the create-account screen binds the view model from App.Locator after resetting
 * it, and moves focus from the name field to the account number field when the name is completed.
 * Text-changed behaviors are attached on appearing and cleared on disappearing.
 */
using DALSALIN.MAUI.Behaviors.EventToCommand;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class CreateAccountPage : BaseContentPage
{
	CreateAccountViewModel createAccountViewModel;

	public CreateAccountPage()
	{
		try
		{
			InitializeComponent();

			CurrentNavIcon = Enums.NavigationBarIconType.CreateAccount;
			createAccountViewModel = App.Locator.CreateAccountViewModel;
			createAccountViewModel.ResetPage();
			BindingContext = createAccountViewModel;
			nameEntry.Completed += (s, e) =>
			{
				nameEntry.Unfocus();
				accountNumberEntry.Focus();
			};
		}
		catch (Exception e)
		{
			// Any failure in this constructor is rethrown as ExceptionBase with the page name and
			// the original exception text.
			throw new ExceptionBase(string.Format("Exception while loading {0} and exception details are: {1}", "CreateAccountPage", e));
		}
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		// Behaviors are cleared on disappearing, so a zero count means they are not attached and
		// adding them cannot duplicate them.
		if (nameEntry.Behaviors.Count == 0)
		{
			nameEntry.Behaviors.Add(textChangedBehaviorOfName);
			accountNumberEntry.Behaviors.Add(textChangedBehaviorOfAccountNumber);
		}
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		RemoveBehaviours();
	}

	private void RemoveBehaviours()
	{
		nameEntry.Behaviors.Clear();
		accountNumberEntry.Behaviors.Clear();
	}

	public CreateAccountPage(string destinationPage = null)
	{
		InitializeComponent();

		CurrentNavIcon = Enums.NavigationBarIconType.CreateAccount;
		createAccountViewModel = App.Locator.CreateAccountViewModel;
		createAccountViewModel.ResetPage();
		BindingContext = createAccountViewModel;
		nameEntry.Completed += (s, e) =>
		{
			nameEntry.Unfocus();
			accountNumberEntry.Focus();
		};
		// Null when the caller gives no destination.
		createAccountViewModel.DestinationPage = destinationPage;
	}
}
