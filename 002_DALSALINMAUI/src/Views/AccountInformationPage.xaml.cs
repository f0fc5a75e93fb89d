using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class AccountInformationPage : BaseContentPage
{
    readonly AccountInformationViewModel accountInformationViewModel;

    public AccountInformationPage()
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyAccount;
        accountInformationViewModel = App.Locator.AccountInformationViewModel;
        // Foreign mailing addresses take letters in the zip code.
        accountInformationViewModel.ZipCodeKeyboardChangeEventHandler = (sender, keyboard) =>
            zipCodeEntry.Keyboard = keyboard == "Numeric" ? Keyboard.Numeric : Keyboard.Text;
        BindingContext = accountInformationViewModel;
    }

    /// <summary>
    /// Opened from a premise's "Edit Mailing Address" action, on that premise's account.
    /// </summary>
    public AccountInformationPage(ManagePremises managePremises) : this()
    {
        App.Locator.AppManager.SaveLastViewedAccountToLocalDB(App.Locator.ManageMyPremisesViewModel.Accounts.FirstOrDefault(x => x.AccountNumber == managePremises.AccountNumber));
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await accountInformationViewModel.OnAppearingAsync();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        accountInformationViewModel.OnDisappearingAsync();
    }

    async void OnBiometricToggled(object sender, ToggledEventArgs e)
    {
        // The switch also moves when the view model sets it from the stored setting; only a
        // change away from that setting turns biometric sign-in on or off.
        if (e.Value == Settings.IsBiometricAuthEnabled)
            return;
        if (e.Value)
            await accountInformationViewModel.DoBiometricAuthenticationAsync(CancellationToken.None);
        else
            accountInformationViewModel.DisableBiometricAuthenticationAsync();
    }
}
