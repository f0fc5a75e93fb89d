using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.Views;

/// <summary>
/// Create Account Confirmation Page.
/// </summary>
public partial class CreateAccountConfirmationPage : BaseContentPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CreateAccountConfirmationPage"/> class.
    /// </summary>
    /// <param name="fullName">Uses with full name.</param>
    public CreateAccountConfirmationPage(string fullName)
    {
        InitializeComponent();
        // The view model comes from the locator, so the message set here overwrites any earlier
        // one.
        var bindingContext = App.Locator.CreateAccountConfirmationVM;
        bindingContext.ConfirmationMessageWithFirstName = $"{AppResources.CongratulationsText}, {App.Locator.Helper.GetFormattedFullName(fullName)}!";
        BindingContext = bindingContext;

        // Hides the navigation bar back arrow as well, leaving the home button as the only way off
        // this page.
        NavigationPage.SetHasBackButton(this, false);
    }

    /// <summary>
    /// On Back Button Pressed.
    /// </summary>
    /// <returns>Return boolean value asper requirement.</returns>
    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the hardware back press as handled, so it never navigates back into
        // the finished sign-up flow.
        return true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CreateAccountConfirmationPage"/> class.
    /// </summary>
    /// <param name="fullName">fullName.</param>
    public CreateAccountConfirmationPage(CreateAccountInfo fullName)
    {
        InitializeComponent();
        var bindingContext = App.Locator.CreateAccountConfirmationVM;
        bindingContext.ConfirmationMessageWithFirstName = $"{AppResources.CongratulationsText}, {App.Locator.Helper.GetFormattedFullName(fullName.NameAsPerBill)}!";
        BindingContext = bindingContext;
        // Only this overload sets DestinationPage; the string overload leaves whatever the shared
        // view model already holds.
        bindingContext.DestinationPage = fullName.DestinationNavigationPage;
        NavigationPage.SetHasBackButton(this, false);
    }
}
