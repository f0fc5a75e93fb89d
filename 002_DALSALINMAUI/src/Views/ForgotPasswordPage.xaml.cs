/*
 * Sets up the forgot-password screen by showing the home navigation icon, taking its view model
 * from App.Locator, resetting it, and then binding the page to it.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class ForgotPasswordPage : BaseContentPage
{
    #region declaration

    ForgotPasswordViewModel forgotpwdViewModel;

    #endregion

    #region Public Constructor

    public ForgotPasswordPage()
    {
        this.InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.Home;
        forgotpwdViewModel = App.Locator.ForgotPasswordViewModel;
        // The reset runs before the page is bound, so the bindings first read the values that
        // ResetPage leaves.
        forgotpwdViewModel.ResetPage();
        this.BindingContext = forgotpwdViewModel;
    }

    #endregion
}
