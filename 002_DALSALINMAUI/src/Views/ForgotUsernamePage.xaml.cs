using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class ForgotUsernamePage : BaseContentPage
{
    readonly ForgotUsernameViewModel forgotUsernameViewModel;

    public ForgotUsernamePage()
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.Home;
        forgotUsernameViewModel = App.Locator.ForgotUsernameViewModel;
        // The shared view model still holds the email and errors of an earlier visit.
        forgotUsernameViewModel.ResetPage();
        BindingContext = forgotUsernameViewModel;
    }
}
