using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class SignInPage : BaseContentPage
{
    readonly SignInViewModel signInViewModel;

    public SignInPage() : this((NavigationInfo)null)
    {
    }

    /// <summary>
    /// The navigation info names the tab to highlight and the page to open after sign-in.
    /// </summary>
    public SignInPage(NavigationInfo navigationInfo)
    {
        InitializeComponent();
        CurrentNavIcon = navigationInfo?.SelectedBarIcon ?? NavigationBarIconType.MyAccount;
        signInViewModel = App.Locator.SignInViewModel;
        signInViewModel.DestinationNavInfo = navigationInfo;
        // Keeps the first TextChanged of the bound entries from showing validation messages.
        signInViewModel.IsOnAppearing = true;
        BindingContext = signInViewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await signInViewModel.InitializeAsync(signInViewModel.DestinationNavInfo);
    }
}
