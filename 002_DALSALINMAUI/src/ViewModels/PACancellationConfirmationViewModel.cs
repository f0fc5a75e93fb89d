/*
 * Drives the payment arrangement cancellation confirmation page. On appearing, it registers itself
 * with the account info control and with the shared balance view model. It then loads account
 * details for ArrangementModel.AccountNumber and fetches the user's profile to fill the balance
 * view model's email. On disappearing, it detaches from both in turn. PAAccountBalanceViewModel
 * and ArrangementModel are assigned from outside rather than by the constructor, and both must be
 * set before the page appears.
 */
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public class PACancellationConfirmationViewModel : ExtendedViewModelBase, IPACancellationConfirmationViewModel
    {
        private readonly ICustomerService customerService;
        public IAccountInfoControlViewModel AccountInfoControlViewModel
        {
            get;
            set;
        }
        /// <summary>
        /// Not set by the constructor; OnAppearingAsync, OnDisappearingAsync and GetProfile all
        /// dereference it.
        /// </summary>
        public IPAAccountBalanceViewModel PAAccountBalanceViewModel { get; set; }

        public ArrangementModel ArrangementModel { get; set; }

        public PACancellationConfirmationViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService,
            IAccountInfoControlViewModel accountInfoControlViewModel,
            ICustomerService customerService) :
        base(navigationService, dialogService)
        {
            this.customerService = customerService;
            this.AccountInfoControlViewModel = accountInfoControlViewModel;
        }

        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();

            // Setup current page control
            this.AccountInfoControlViewModel.CurrentPageOnAppearing(this);

            // Passing this lets the balance view model's payment command find the selected account
            // through AccountInfoControlViewModel.
            this.PAAccountBalanceViewModel.OnAppearing(this);

            await OnLoadInitializerAsync(true);
        }

        public override Task OnDisappearingAsync()
        {
            // Setup current page control
            this.AccountInfoControlViewModel.CurrentPageOnDisappearing();
            this.PAAccountBalanceViewModel.Ondisappering();

            return base.OnDisappearingAsync();
        }
        public async Task OnLoadInitializerAsync(bool useCache = true)
        {
            try
            {
                // With no network, the alert is shown and loading stops before the busy flag is
                // raised, so nothing is fetched.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                this.IsActivityInProgress = true;

                // Initialize account info control for this page
                await this.AccountInfoControlViewModel.InitializeControl(useCache, ArrangementModel.AccountNumber);

                // GetProfile catches its own errors, so a profile failure never skips the busy
                // flag reset below.
                await GetProfile(useCache);

                this.IsActivityInProgress = false;
            }
            catch (Exception ex)
            {
                // Errors here are only logged; the user sees no dialog.
                this.IsActivityInProgress = false;

                App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializerAsync));
            }
        }

        public async Task GetProfile(bool useCache = true)
        {
            try
            {
                // The request uses the current auth token, and useCache passes through from the
                // page load.
                ProfileInfo response = await this.customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);

                // A null response clears the email rather than leaving a previous value.
                this.PAAccountBalanceViewModel.LoggedInEmail = response?.EmailAddress;
            }
            catch (HttpRequestExceptionEx ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(GetProfile));
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(GetProfile));
            }
        }

    }
}
