/*
 * Backs the move-service landing screen. NavigateToNewValidPageAsync picks one of three paths from
 * the IsOnlineAccount, IsExistingAccount and IsNewAccount flags and records the matching flag on
 * StartServiceManager.Instance. The online path goes to sign-in with ManageMyPremisesPage as the
 * destination. The existing-account path opens a popup through IsExistingAccountVisible. Otherwise
 * the move-service website opens. The popup's commands close it and then either open the
 * forgot-account-number site or reset the create-account view models before navigating to account
 * creation.
 */
using System.Windows.Input;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Services.DTO;

namespace DALSALIN.MAUI.ViewModels
{
    public class MoveServiceLandingViewModel : ExtendedViewModelBase
    {
        IHelper helper;
        public bool IsOnlineAccount { get; set; }
        public bool IsNewAccount { get; set; }
        public bool IsExistingAccount { get; set; }
        bool isExistingAccountVisible;
        public ICommand GotoWebPopup { get; set; }
        public ICommand CreateAccountPopup { get; set; }
        public RelayCommand MoveServiceCommand { get; set; }
        public ICommand OnDismissPopup { get; set; }

        public MoveServiceLandingViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IHelper helper) : base(navigationService, dialogService)
        {
            this.navigationService = navigationService;
            this.helper = helper;
            MoveServiceCommand = new RelayCommand(async () => await NavigateToNewValidPageAsync());
            GotoWebPopup = new Command(async () => await ExecutPopupCloseAsync());
            CreateAccountPopup = new Command(async () => await ExecutPopupCreateAccountCloseAsync());
            // The command parameter is ignored, and the popup is simply hidden.
            OnDismissPopup = new Command(ClosePopup);
        }

        void ClosePopup(object obj)
        {
            IsExistingAccountVisible = false;
        }

        /// <summary>
        /// The flags are checked in order, so IsOnlineAccount wins when several are true. The last
        /// branch also runs when every flag is false, and then records IsNewAccount as false.
        /// </summary>
        public async Task NavigateToNewValidPageAsync()
        {
            if (IsOnlineAccount)
            {
                StartServiceManager.Instance.IsMoveServiceOnlineAccount = IsOnlineAccount;
                var navigationInfo = new NavigationInfo
                {
                    SelectedBarIcon = NavigationBarIconType.MyAccount,
                    DestinagePage = "ManageMyPremisesPage"
                };
                await navigationService.NavigateToAsync("SignInPage", navigationInfo);
            }
            else if (IsExistingAccount)
            {
                StartServiceManager.Instance.IsMoveServiceExistingAccount = IsExistingAccount;
                IsExistingAccountVisible = true;
            }
            else
            {
                StartServiceManager.Instance.IsMoveServiceNewAccount = IsNewAccount;
                // The configured URL goes through helper.FormatURlWithHttps before it is opened.
                var url = helper.FormatURlWithHttps(GlobalSetting.Instance.MoveServiceWebSiteUrl);
                await helper.OpenUrlAsync(url);
            }
        }

        public bool IsExistingAccountVisible
        {
            get => isExistingAccountVisible;
            set => SetProperty(ref isExistingAccountVisible, value);
        }

        /// <summary>
        /// The popup is hidden before the browser opens. A failure in opening it is only logged.
        /// </summary>
        public async Task ExecutPopupCloseAsync()
        {
            try
            {
                IsExistingAccountVisible = false;
                var url = helper.FormatURlWithHttps(GlobalSetting.Instance.GuestFlowMoveServiceForgotAccountNumberWebsiteUrl);
                await helper.OpenUrlAsync(url);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType());
            }
        }

        public async Task ExecutPopupCreateAccountCloseAsync()
        {
            try
            {
                IsExistingAccountVisible = false;
                // Both create-account view models are reset before navigating, and
                // ManageMyPremisesPage is passed as the navigation parameter.
                App.Locator.CreateAccountCredentialsViewModel.ResetContents();
                App.Locator.CreateAccountIdentityVM.ResetContents();
                await navigationService.NavigateToAsync("CreateAccountPage", "ManageMyPremisesPage");
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType());
            }
        }
    }

}
