/*
 * Backs the forgot-password success popup, whose SubmitCommand sends the user to the "LandingPage"
 * route.
 */
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.ViewModels;
using System.Threading.Tasks;
using Command = Microsoft.Maui.Controls.Command;


namespace DALSALIN.MAUI.ViewModels
{
    public class ForgotPasswordSuccessPopupViewModel : ExtendedViewModelBase
    {
        public ForgotPasswordSuccessPopupViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            // The field set here is the same instance the base constructor receives.
            this.navigationService = navigationService;

            // The async lambda runs NavigateLandingPageAsync each time the command executes, for
            // example when the user taps Submit.
            SubmitCommand = new Command(async () => await NavigateLandingPageAsync());
        }

        public System.Windows.Input.ICommand SubmitCommand { get; set; }

        public async Task NavigateLandingPageAsync()
        {
            await navigationService.NavigateToAsync("LandingPage");
        }
    }
}
