/*
 * Shows a page whose bindings resolve against a view model taken from the app-wide locator, with
 * the navigation bar's back button hidden.
 */
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;



namespace DALSALIN.MAUI.Views;



public partial class EmailVerificationGreeting : BaseContentPage
{
    EmailVerificationGreetingViewModel emailVerificationViewModel;
    public EmailVerificationGreeting()
    {
        InitializeComponent();
        // The view model is fetched from App.Locator instead of being created here.
        emailVerificationViewModel = App.Locator.EmailVerificationGreetingViewModel;

        
        BindingContext = emailVerificationViewModel;
        NavigationPage.SetHasBackButton(this, false);       
    }
}
