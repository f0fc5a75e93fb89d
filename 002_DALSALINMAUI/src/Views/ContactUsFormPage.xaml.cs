/*
 * Code-behind for the contact form: it clears the shared form view model once when the page is
 * built, and on each appearance refreshes it and, for a signed-in user, loads the profile and
 * initial data together.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class ContactUsFormPage : BaseContentPage
{
    readonly ContactUsFormViewModel contactUsFormViewModel;

    public ContactUsFormPage()
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.Home;
        contactUsFormViewModel = App.Locator.ContactUsFormViewModel;
        // A new form starts empty; returning from sign-in goes back to this same page and keeps it.
        contactUsFormViewModel.ResetContent();
        BindingContext = contactUsFormViewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await contactUsFormViewModel.OnAppearingAsync();
        contactUsFormViewModel.CheckIfAuthenticatedUser();
        if (!contactUsFormViewModel.IsNotSignedIn)
        {
            // Both loads run at once; the page waits for both to finish.
            await Task.WhenAll(contactUsFormViewModel.GetProfileAsync(), contactUsFormViewModel.OnLoadInitializerAsync());
        }
    }
}
