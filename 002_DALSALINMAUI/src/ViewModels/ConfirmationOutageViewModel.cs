/*
 * Backs the outage confirmation page, which holds a bindable address and a return command. The
 * command chooses the home route by login state: with a non-empty auth token it goes to HomePage,
 * and otherwise to LandingPage.
 */
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    public class ConfirmationOutageViewModel : ExtendedViewModelBase
    {
        public ConfirmationOutageViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            this.navigationService = navigationService;
            ReturnToHomeCommand = new RelayCommand(async () =>
            {
                await NavigateToHomeAsync();
            });
        }

        public async Task NavigateToHomeAsync()
        {
            // A null or empty token counts as logged out, so the user is sent to LandingPage.
            if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
            {
                await navigationService.NavigateToAsync("HomePage");
            }
            else
            {
                await navigationService.NavigateToAsync("LandingPage");
            }
        }

        private string completeAddress = string.Empty;

        /// <summary>
        /// Clears the address through the property setter so that bound views are notified of the
        /// change.
        /// </summary>
        public void ResetPage()
        {
            CompleteAddress = string.Empty;
        }

        public string CompleteAddress
        {
            get => completeAddress;
            set => SetProperty(ref completeAddress, value);
        }

        public ICommand ReturnToHomeCommand { get; set; }
    }
}
