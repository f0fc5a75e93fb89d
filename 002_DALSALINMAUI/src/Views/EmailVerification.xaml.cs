/*
 * Email verification page that binds the view model taken from App.Locator and passes appearing
 * and disappearing to it, with the back button hidden.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class EmailVerification : BaseContentPage
{
	private EmailVerificationViewModel? emailVerificationViewModel;
	public EmailVerification()
	{
		InitializeComponent();

		emailVerificationViewModel = App.Locator.EmailVerificationViewModel;
		BindingContext = emailVerificationViewModel;

		//Hide Navigation Bar Icons
		this.CurrentNavIcon = Enums.NavigationBarIconType.None;
	}

    protected override void OnDisappearing()
    {
		base.OnDisappearing();
        emailVerificationViewModel?.OnDisappearingAsync();
		// Once the reference is cleared, a later OnAppearing on this same page instance skips the
		// view model entirely.
		emailVerificationViewModel = null;
    }

    protected async override void OnAppearing()
    {
		base.OnAppearing();
		NavigationPage.SetHasBackButton(this, false);
		if (emailVerificationViewModel != null)
		{
			emailVerificationViewModel.IsOnAppearing = true;
			await emailVerificationViewModel.OnAppearingAsync();
		}
	}
}
