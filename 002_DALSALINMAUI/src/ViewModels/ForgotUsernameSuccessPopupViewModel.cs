/*
 * Backs the forgot-username success popup with one command that returns the user to the
 * "LandingPage" route.
 */
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Interfaces;
using Command = Microsoft.Maui.Controls.Command;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// ViewModel for forgot username success  screen
    /// </summary>
    public class ForgotUsernameSuccessPopupViewModel : ExtendedViewModelBase
    {
        public ForgotUsernameSuccessPopupViewModel(IDalsalinNavigationService navigationService,IDialogService dialogService):base(navigationService,dialogService)
        {
            // Keeps the navigation service given to the base constructor.
            this.navigationService = navigationService;

            // Each time the command executes, for example on a Submit tap, it awaits
            // NavigateLandingPageAsync.
            SubmitCommand = new Command(async () => await NavigateLandingPageAsync());
        }

        public System.Windows.Input.ICommand SubmitCommand { get; set; }
        public async Task NavigateLandingPageAsync()
        {
            // "LandingPage" is the same route key the forgot-password screens use.
            await navigationService.NavigateToAsync("LandingPage");
        }

    }
}
