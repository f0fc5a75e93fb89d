/*
 * Builds the success popup page and binds its XAML to the view model that the app-wide locator
 * supplies.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class ForgotPasswordSuccessPopup : BaseContentPage
{
    private ForgotPasswordSuccessPopupViewModel forgotUsernameViewModel;

    public ForgotPasswordSuccessPopup()
    {
        InitializeComponent();
        forgotUsernameViewModel = App.Locator.ForgotPasswordSuccessPopupViewModel;
        BindingContext = forgotUsernameViewModel;
    }
}
