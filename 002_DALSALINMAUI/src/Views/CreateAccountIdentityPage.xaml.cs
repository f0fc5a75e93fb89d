/*
 * Code-behind that binds the shared identity view model and has it load the security questions
 * each time the page is built.
 */
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Views;

public partial class CreateAccountIdentityPage : BaseContentPage
{
    public CreateAccountIdentityPage()
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.CreateAccount;
        var createAccountIdentityVM = App.Locator.CreateAccountIdentityVM;
        BindingContext = createAccountIdentityVM;
        createAccountIdentityVM.LoadSecurityQuestions();
    }
}
