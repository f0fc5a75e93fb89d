/*
 * Backs the outage page. Its one command sends the user home: visitors who are neither remembered
 * nor signed in go to the landing page, and everyone else goes to the home page. Appearing logic
 * is left entirely to the base view model.
 */
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public class OmsOutageViewModel : ExtendedViewModelBase
    {     
        // Home Button command
        public RelayCommand HomeButtonCommand { get; set; }
        public OmsOutageViewModel(IDalsalinNavigationService navigationService,
            IDialogService dialogService) : base(navigationService, dialogService)
        {
            HomeButtonCommand = new RelayCommand(async () => await HomeButtonCommandAsync());           
        }

        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
        }

        public async Task HomeButtonCommandAsync()
        {
            // Either a remember-me opt-in or an active authentication is enough to reach HomePage;
            // only when both are false does the user land on LandingPage.
            if (!Settings.IsOptedForRememberMe && !App.Locator.AuthenticationService.IsAuthenticated)
            {
                await navigationService.NavigateToAsync("LandingPage");
            }
            else
            {
                await navigationService.NavigateToAsync("HomePage");
            }
        }
    }
}
