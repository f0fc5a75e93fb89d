/*
 * Backs the greeting page with one command. The command navigates to the landing page with the
 * Home bar icon selected, using the navigation service held by the base view model. The other
 * injected services are only stored in fields.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.UserPreference;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Email Verify greeting view model, which has UI logic for email verifiaction greeting page.
    /// Binding properties to email verification view,which properties you are binding here that 
    /// properties should be existed in this class
    /// </summary>
    public class EmailVerificationGreetingViewModel : ExtendedViewModelBase
    {
        private INotificationService _notificationService;
        private IAuthenticationService _authenticationService;
        public RelayCommand EmailVerificationGreetingReturnClicked { get; set; }

        private ICustomerService customerService;
        private IAppManager appManager;
        private IAccountService accountService;
        private ICredentialsService credentialsService;
        #region Constructors
        /// <summary>
        /// The navigation and dialog services are passed to the base view model, and the remaining
        /// services are kept on this instance.
        /// </summary>
        public EmailVerificationGreetingViewModel(IDalsalinNavigationService navigationService
           , IDialogService dialogService
           , INotificationService notificationService
                    , IAuthenticationService authenticationService
                   , ICustomerService customerService
                   , IAccountService accountService
                   , IAppManager appManager
                   , ICredentialsService credentialsService) : base(navigationService, dialogService)
        {
            _authenticationService = authenticationService;
            this.customerService = customerService;
            this.accountService = accountService;
            this.appManager = appManager;
            this.credentialsService = credentialsService;
            _notificationService = notificationService;
            // RelayCommand takes a synchronous action, so the async lambda runs as fire-and-forget
            // and the command returns before navigation finishes.
            EmailVerificationGreetingReturnClicked = new RelayCommand(async ()=> await OnEmailVerificationReturnClickedAsync());
        }

        #endregion

        #region Method
        async Task OnEmailVerificationReturnClickedAsync()
        {
            var navigationInfo = new Models.NavigationInfo();
            // The navigation info marks which bar icon is selected on arrival. The verification
            // page's back path uses Settings in the same way.
            navigationInfo.SelectedBarIcon = Enums.NavigationBarIconType.Home;
            await navigationService.NavigateToAsync("LandingPage", navigationInfo);
        }
        #endregion
    }
}
