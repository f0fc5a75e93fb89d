/*
 * Shows a redirect message and opens a redirect URL, both fetched from the general information
 * service's app-support data when the page appears. The command created in the constructor reads
 * RedirectUrl at execution time, so it opens whatever the last successful fetch stored. If the
 * network is unavailable or the page was already redirected, the properties keep their previous
 * values, which start out null.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Utilities;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    [IocRegisterService]
    public class RedirectAppViewModel : ExtendedViewModelBase
    {
        private string _redirectMessage;
        private string _redirectUrl;

        private IGeneralInformationService generalInformationService;
        private IHelper _helper;

        public ICommand RedirectNavigateCommand { get; set; }

        public RedirectAppViewModel(
          IDalsalinNavigationService navigationService,
          IDialogService dialogService,
          IGeneralInformationService generalInformationService,
          IHelper helper) : base( navigationService, dialogService) 
        {
            this.generalInformationService = generalInformationService;
            _helper = helper;
            
            // The command's execution is not awaited, so RedirectUser catches everything itself
            // and only logs it, showing nothing to the user.
            RedirectNavigateCommand= new RelayCommand(async () => await RedirectUser());
        }
        private async Task RedirectUser()
        {
            try
            {
               await _helper.OpenUrlAsync(_redirectUrl);
            }
            catch(Exception ex)
            {
                App.Telemetry.Error(ex,this.GetType(), "RedirectUser");
            }
            
        }
        public override async Task OnAppearingAsync()
        {
            
            await base.OnAppearingAsync();
             // we are going back to MainPage after redirecting and we are validating again and navigating to redirectApp,now there is an issue because of that we are going to same page 2 times
            if(isRedirected)
            { return; }
            // Without network access, this fails silently and leaves the message and URL
            // unchanged, with no alert.
            if (NetworkHelper.hasNetworkAccess())
            {
                var appSupportResponse = await generalInformationService.GetAppSupport();
                RedirectMessage = appSupportResponse.redirectMessage;
                RedirectUrl = appSupportResponse.redirectUrl;
            }
        }
       

        #region Public Object Properties
       
        /// <summary>
        /// Both properties go through SetProperty so bound views see the values stored after the
        /// fetch.
        /// </summary>
        public string RedirectMessage
        {
        set => SetProperty(ref _redirectMessage, value);
        get => _redirectMessage;
        }
        public string RedirectUrl
        {
            set => SetProperty(ref _redirectUrl, value);
            get => _redirectUrl;
        }



     #endregion
    }
}
