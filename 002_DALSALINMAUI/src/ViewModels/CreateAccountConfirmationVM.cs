/*
 * Backs the account-creation confirmation screen with a bindable confirmation message and an
 * optional destination page. Its NavigateToHome command always goes to LandingPage, passing
 * DestinationPage as the navigation parameter only when one has been set.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    public class CreateAccountConfirmationVM : ExtendedViewModelBase
    {
        /// <summary>
        /// Stays null until assigned, which makes the home command navigate to LandingPage without
        /// a parameter.
        /// </summary>
        private string destinationPage;
        /// <summary>
        /// Starts empty rather than null, so bound text shows nothing before a message is assigned.
        /// </summary>
        private string confirmationMessageWithFirstName = string.Empty;
        public CreateAccountConfirmationVM(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            NavigateToHome = new RelayCommand(async () => await OnNavigateToHomeAsync());
        }

        public async Task OnNavigateToHomeAsync()
        {
            // Only null selects the parameterless overload. An empty string counts as set and is
            // passed along.
            if (DestinationPage != null)
            {
                await navigationService.NavigateToAsync("LandingPage", (object)DestinationPage);
            }
            else
            {
                await navigationService.NavigateToAsync("LandingPage");
            }
        }

        public string DestinationPage
        {
            get => destinationPage;
            set
            {
                SetProperty(ref destinationPage, value);
            }
        }

        public ICommand NavigateToHome { get; set; }
        public string ConfirmationMessageWithFirstName
        {
            get => confirmationMessageWithFirstName;
            set { SetProperty(ref confirmationMessageWithFirstName, value); }
        }
    }
}
