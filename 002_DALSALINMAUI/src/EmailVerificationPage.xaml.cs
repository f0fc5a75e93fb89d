/*
 * Code-behind for the email verification page that wires its header and services button, and turns
 * the hardware back press into a back navigation with the Settings bar icon selected.
 */
using DALSALIN.MAUI.ViewModels;
using Xamarin.Google.Android.Material.TextField;
namespace DALSALIN.MAUI;

public partial class EmailVerificationPage : ContentPageExtended
{
    public EmailVerificationPage()
    {
        InitializeComponent();
        this.userControl.AppHeader.SendBackButtonTapped += AppHeader_SendBackButtonTapped;
          userControl.ServiceDetailsButton.Clicked += ShowServicesPage;
    }

    protected override bool OnBackButtonPressed()
    {
        // The task is discarded so this synchronous override can return true at once, which
        // consumes the press while navigation runs.
        _ = SendBackButtonTapped();
        return true;
    }

    private async Task SendBackButtonTapped()
    {
        var navigationInfo = new Models.NavigationInfo();
        navigationInfo.SelectedBarIcon = Enums.NavigationBarIconType.Settings;
        await _navigationService.GoBackAsync(navigationInfo);
    }
}
