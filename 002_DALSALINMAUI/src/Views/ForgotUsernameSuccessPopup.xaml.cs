/*
 * Code-behind that binds the popup to its shared view model from the locator.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class ForgotUsernameSuccessPopup : BaseContentPage
{
    public ForgotUsernameSuccessPopup()
    {
        InitializeComponent();
        BindingContext = App.Locator.ForgotUsernameSuccessPopupViewModel;
    }
}
