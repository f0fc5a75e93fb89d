/*
 * Drives the payment arrangement ineligible page, which shows account information and an
 * IneligibleReason text assigned from outside. The injected account info control has its
 * make-payment balance content hidden at construction. The page registers with that control on
 * appearing and detaches from it on disappearing. Loading checks the network, then initializes the
 * control without an account number.
 */
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public class PAIneligibleViewModel : ExtendedViewModelBase, IPAIneligibleViewModel
    {
        private string ineligibleReason;
        public IAccountInfoControlViewModel AccountInfoControlViewModel
        {
            get;
            set;
        }
        public PAIneligibleViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountInfoControlViewModel accountInfoControlViewModel) :
        base(navigationService, dialogService)
        {
            this.AccountInfoControlViewModel = accountInfoControlViewModel;
            // Hidden once here rather than on each appearance, so this page's control never shows
            // the make-payment balance section.
            AccountInfoControlViewModel.IsMakePaymentBalanceControlContentVisible = false;
        }

        #region Properties
        /// <summary>
        /// This property holds reason for ineligible
        /// </summary>
        public string IneligibleReason
        {
            get { return ineligibleReason; }
            set { SetProperty(ref ineligibleReason, value); }
        }


        #endregion

        #region Public functions
        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();

            // Setup current page control
            this.AccountInfoControlViewModel.CurrentPageOnAppearing(this);


            // Loads with caching enabled, the same default as OnLoadInitializer.
            await this.OnLoadInitializer(true);
        }

        public override Task OnDisappearingAsync()
        {
            // Setup current page control
            this.AccountInfoControlViewModel.CurrentPageOnDisappearing();

            return base.OnDisappearingAsync();
        }

        public async Task OnLoadInitializer(bool useCache = true)
        {
            try
            {
                // With no network, the user is alerted and the control is left uninitialized.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                // Unlike the cancellation confirmation page, no account number is passed to
                // InitializeControl.
                this.IsActivityInProgress = true;

                // Initialize account info control for this page
                await this.AccountInfoControlViewModel.InitializeControl(useCache, null);

                this.IsActivityInProgress = false;
            }
            catch (Exception ex)
            {
                // Failures reset the busy flag and are logged to telemetry without an alert.
                this.IsActivityInProgress = false;

                App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializer));
            }
        }
        #endregion
    }
}
