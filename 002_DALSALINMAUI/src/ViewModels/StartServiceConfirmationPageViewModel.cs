/*
 * Backs the confirmation screen shown after a start-service request, exposing the account number,
 * deposit amount and deposit visibility for binding, along with commands for navigation and links.
 * Five of the link commands open the site address from GlobalSetting through the helper. The
 * assistance command opens an in-app web view using the link and tab name from SitecoreContent.
 * The home command reloads the premises view model and then navigates.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Services;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    public class StartServiceConfirmationPageViewModel : ExtendedViewModelBase
    {
        private readonly IHelper helper;
        private readonly ISitecoreContentService sitecoreContentService;
        /// <summary>
        /// The content item supplies the assistance link and tab name. If it is still null when the
        /// assistance command runs, the resulting exception is caught and logged.
        /// </summary>
        StartSvcLandingPageItem sitecoreContent;
        string contractAccountNumber;
        string securityDeposit;
        bool isSecurityDepositVisible;

        public StartServiceConfirmationPageViewModel(IDalsalinNavigationService navigationService,
            IDialogService dialogService, IHelper helper, ISitecoreContentService sitecoreContentService) : base(navigationService, dialogService)
        {
            this.helper = helper;
            this.sitecoreContentService = sitecoreContentService;

            // RelayCommand takes a synchronous action, so each lambda runs fire-and-forget and the
            // command returns before the awaited work finishes.
            NavigateToHome = new RelayCommand(async () => await ExecuteNavigateToHome());
            TapAutoPayCommand = new RelayCommand(async () => await OnTapAutoPayAsync());
            // The online bill pay, ATF, guarantor and organization LOC commands reuse the auto-pay
            // handler, so every one of them opens the same website address.
            TapOnlineBillPayCommand = new RelayCommand(async () => await OnTapAutoPayAsync());
            TapAtfCommand = new RelayCommand(async () => await OnTapAutoPayAsync());
            TapGuarantorCommand = new RelayCommand(async () => await OnTapAutoPayAsync());
            TapOrganizationLOCCommand = new RelayCommand(async () => await OnTapAutoPayAsync());
            TapAssistanceProgramsCommand = new RelayCommand(async () => await OnTapAssistanceProgramsCommand());
        }


        private async Task OnTapAssistanceProgramsCommand()
        {
            try
            {
                // The link and the tab name are passed together as one tuple parameter, in that
                // order, to the web view page.
                var serviceParams = (SitecoreContent.AssistanceLink, SitecoreContent.AssistanceTabName);
                await App.Locator.NavigationService.NavigateToAsync("WebviewWithUrlPageKey", serviceParams);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), "OnTapAssistanceProgramsCommand");
            }
        }
        public async Task ExecuteNavigateToHome()
        {
            try
            {
                // Premises data is reloaded with false before navigating. If either step throws,
                // the error is logged and the home page is not shown.
                await App.Locator.ManageMyPremisesViewModel.OnLoadInitializer(false);
                await navigationService.NavigateToAsync("HomePage");
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), "ExecuteNavigateToHome");
            }
        }

        private async Task OnTapAutoPayAsync()
        {
            await helper.OpenUrlAsync(GlobalSetting.Instance.DALSALINWebSiteUrl);
            await Task.FromResult(0);
        }

        public RelayCommand NavigateToHome { get; set; }
        public RelayCommand TapAutoPayCommand { get; set; }
        public RelayCommand TapOnlineBillPayCommand { get; set; }
        public RelayCommand TapAtfCommand { get; set; }
        public RelayCommand TapGuarantorCommand { get; set; }
        public RelayCommand TapOrganizationLOCCommand { get; set; }
        public ICommand TapAssistanceProgramsCommand { get; set; }

        public string ContractAccountNumber
        {
            get { return contractAccountNumber; }
            set { SetProperty(ref contractAccountNumber, value); }
        }

        public string SecurityDeposit
        {
            get { return securityDeposit; }
            set { SetProperty(ref securityDeposit, value); }
        }

        public bool IsSecurityDepositVisible
        {
            get { return isSecurityDepositVisible; }
            // SetProperty returns true only on a real change. Only then is the dependent
            // description flag notified, so its binding flips together with this one.
            set { if (SetProperty(ref isSecurityDepositVisible, value)) OnPropertyChanged(nameof(IsStartServiceConfirmationDescpVisible)); }
        }

        /// <summary>
        /// The request-submitted description shows when no deposit is due; a deposit due shows the
        /// deposit's steps instead.
        /// </summary>
        public bool IsStartServiceConfirmationDescpVisible => !IsSecurityDepositVisible;
        /// <summary>
        /// Set this before any view reads from it; bound views are notified through SetProperty.
        /// </summary>
        public StartSvcLandingPageItem SitecoreContent
        {
            get => sitecoreContent;
            set => SetProperty(ref sitecoreContent, value);
        }
    }
}
