/*
 * Backs the page shown when there is no connection. A refresh checks for internet access. If
 * online, it goes to the home page for authenticated users or the landing page for everyone else;
 * if offline, it shows the connectivity alert.
 */
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Utilities;
using System;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.ViewModels
{
    public class NotConnectedViewModel : ExtendedViewModelBase
    {
        #region Commands
        public CommunityToolkit.Mvvm.Input.RelayCommand RefreshCommand { get; set; }

        #endregion

        #region Properties
        public string NotConnectedPageGreeting => AppResources.NotConnectedPageGreeting;

        private bool isRefreshing;
        /// <summary>
        /// Raises its change notification by name so the bound refresh indicator stops when
        /// RefreshItemsAsync resets it.
        /// </summary>
        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        #endregion

        #region Methods
        public NotConnectedViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            this.RefreshCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(async () => await this.RefreshItemsAsync());
        }

        async Task RefreshItemsAsync()
        {
            this.IsRefreshing = true;

            if (Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet)
            {
                if (App.Locator.AuthenticationService.IsAuthenticated)
                {
                    await navigationService.NavigateToAsync("HomePage");
                }
                else
                {
                    await navigationService.NavigateToAsync("LandingPage");
                }

            }
            else
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
            }

            // Reset after either branch, so the indicator stops whether navigation happened or the
            // alert was shown.
            this.IsRefreshing = false;
        }

        public async override Task OnAppearingAsync()
        {
            
            await base.OnAppearingAsync();
            // When isRedirected is set, the method returns before turning off the activity
            // indicator.
            if (isRedirected) return;
            IsActivityInProgress = false;
        }

        #endregion
    }
}
