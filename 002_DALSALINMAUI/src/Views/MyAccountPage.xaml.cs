/*
 * Binds the account page to the locator's view model, resets it and passes it the start-service
 * content, then hands appearing and disappearing to the view model's async handlers.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class MyAccountPage : BaseContentPage
{
    MyAccountViewModel myAccountViewModel;

    public MyAccountPage()
    {

        InitializeComponent();

        CurrentNavIcon = NavigationBarIconType.MyAccount;

        myAccountViewModel = App.Locator.MyAccountViewModel;

        // Reset runs before binding, so the page never shows state left from before.
        myAccountViewModel.ResetPage();

        BindingContext = myAccountViewModel;
        // Gets null when App.SitecoreContent is null.
        myAccountViewModel.SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;

    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await myAccountViewModel.OnAppearingAsync();

    }


    protected override async void OnDisappearing()
    {
        base.OnDisappearing();
        await myAccountViewModel.OnDisappearingAsync();
    }
}
