/*
 * Runs the unauthenticated payment form: the constructor resets the locator's view model and binds
 * it, appearing attaches the text-changed behaviors and refreshes the session id, and disappearing
 * removes them.
 */
using System.Diagnostics.CodeAnalysis;
using DALSALIN.MAUI.Converters;
using DALSALIN.MAUI.ViewModels;


namespace DALSALIN.MAUI.Views;

public partial class MakePaymentUnauthenticatedPage : BaseContentPage
{
	readonly MakePaymentUnauthenticatedViewModel viewModel;

	public MakePaymentUnauthenticatedPage()
	{
		InitializeComponent();
		CurrentNavIcon = Enums.NavigationBarIconType.MyBill;
		viewModel = App.Locator.MakePaymentUnauthenticatedViewModel;
		viewModel.ResetPage();
		BindingContext = viewModel;
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();

		// Only the account entry is checked, so both behaviors are added together once and never
		// twice.
		if (accountNumberEntry.Behaviors.Count == 0)
		{
			zipCodeEntry.Behaviors.Add(textChangedBehaviorOfZipCode);
			accountNumberEntry.Behaviors.Add(textChangedBehaviorOfAccountNumber);
		}

		await viewModel.UpdateSessionId();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		RemoveBehaviours();
	}

	void RemoveBehaviours()
	{
		// Clearing brings the count back to zero, so the next OnAppearing attaches them again.
		zipCodeEntry.Behaviors.Clear();
		accountNumberEntry.Behaviors.Clear();
	}

}
