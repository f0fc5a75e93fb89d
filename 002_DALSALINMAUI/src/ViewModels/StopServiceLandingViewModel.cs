/*
 * Drives the stop-service entry screen, where the view sets one of three account-kind flags before
 * the stop command runs. NavigateToNewValidPageAsync records the chosen kind on the shared
 * StartServiceManager. It then sends an online user to sign-in, shows an in-page popup for an
 * existing-account user, or opens the stop-service website in a browser. The popup's two action
 * commands hide it and then open the forgot-account-number site or start account creation; the
 * dismiss command only hides it.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public class StopServiceLandingViewModel : ExtendedViewModelBase
    {
        IHelper helper;
        bool isExistingAccountVisible;
        public bool IsOnlineAccount { get; set; }
        public bool IsNewAccount { get; set; }
        public bool IsExistingAccount { get; set; }
        public ICommand GotoWebPopup { get; set; }
        public ICommand CreateAccountPopup { get; set; }
        public RelayCommand StopServiceCommand { get; set; }
        public ICommand OnDismissPopup { get; set; }
        public StopServiceLandingViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IHelper helper) : base(navigationService, dialogService)
        {
            this.navigationService = navigationService;
            this.helper = helper;
            StopServiceCommand = new RelayCommand(async () =>
            {
                await NavigateToNewValidPageAsync();
            });

            GotoWebPopup = new Command(async () =>
            {
                await ExecutPopupCloseAsync();
            });
            CreateAccountPopup = new Command(async () =>
            {
                await ExecutPopupCreateAccountCloseAsync();
            });
            // Dismiss uses a plain Command whose parameter ClosePopup ignores.
            OnDismissPopup = new Command(ClosePopup);
        }
        private void ClosePopup(object obj)
        {
            IsExistingAccountVisible = false;
        }
        public async Task NavigateToNewValidPageAsync()
        {
            // Flags are tested in priority order, with online ahead of existing. The else branch
            // also runs when no flag is set, and in that case it stores IsNewAccount as false.
            if (IsOnlineAccount)
            {
                //Existing Online user
                 StartServiceManager.Instance.IsStopServiceOnlineAccount = IsOnlineAccount;
                // Carries the premises page name and the My Account bar icon along with the
                // sign-in navigation.
                NavigationInfo navigationInfo = new NavigationInfo
                {
                    SelectedBarIcon = NavigationBarIconType.MyAccount,
                    DestinagePage = "ManageMyPremisesPage"
                };
                await navigationService.NavigateToAsync("SignInPage", navigationInfo);
            }
            else if (IsExistingAccount)
            {
                StartServiceManager.Instance.IsStopServiceExistingAccount = IsExistingAccount;
                // Nothing navigates here; the popup's commands decide the next step.
                IsExistingAccountVisible = true;
            }
            else
            {
                StartServiceManager.Instance.IsStopServiceNewAccount = IsNewAccount;
                // The configured site address goes through FormatURlWithHttps before it is opened.
                string url = helper.FormatURlWithHttps(GlobalSetting.Instance.StopServiceWebSiteUrl);
                await helper.OpenUrlAsync(url);               
            }
        }

        public bool IsExistingAccountVisible
        {
            get { return isExistingAccountVisible; }
            set
            {
                SetProperty(ref isExistingAccountVisible, value, nameof(IsExistingAccountVisible));
            }
        }
        public async Task ExecutPopupCloseAsync()
        {
            try
            {
                // The popup is hidden before the browser opens, so it is gone even if opening the
                // URL throws; such failures are only logged.
                IsExistingAccountVisible = false;
                string url = helper.FormatURlWithHttps(GlobalSetting.Instance.GuestFlowStopServiceForgotAccountNumberWebsiteUrl);
                await helper.OpenUrlAsync(url);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ExecutPopupCloseAsync");
            }
        }

        public async Task ExecutPopupCreateAccountCloseAsync()
        {
            try
            {
                IsExistingAccountVisible = false;
                // Both create-account view models are reset before navigation, so those pages open
                // without data from an earlier attempt.
                App.Locator.CreateAccountCredentialsViewModel.ResetContents();
                App.Locator.CreateAccountIdentityVM.ResetContents();
                // ManageMyPremisesPage is passed as the navigation argument alongside the
                // account-creation page.
                await navigationService.NavigateToAsync("CreateAccountPage", "ManageMyPremisesPage");
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ExecutPopupCreateAccountCloseAsync");
            }
        }
    }
}
