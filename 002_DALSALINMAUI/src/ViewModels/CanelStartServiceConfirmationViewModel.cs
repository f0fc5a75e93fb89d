/*
 * Backs the confirmation shown after a start-service request is cancelled, and its only action is
 * the submit command, which returns the user to the ManageMyPremisesPage route.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using Microsoft.IdentityModel.Tokens;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Views;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels;


//<summary>
// CanelStartServiceConfirmationViewModel ViewModel Class
//</summary>
//

public class CanelStartServiceConfirmationViewModel : ExtendedViewModelBase
{
    public CanelStartServiceConfirmationViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
    {
        this.navigationService = navigationService;
        // The lambda awaits the navigation, but Command runs it as fire-and-forget, so the caller
        // does not observe errors from it.
        SubmitCommand = new Command(async () =>
        {
            await NavigateBackToManagePremisesPageAsync();
        });
    }

    public ICommand SubmitCommand { get; set; }

    /// <summary>
    /// Navigates back to manage premises view
    /// </summary>
    public async Task NavigateBackToManagePremisesPageAsync()
    {
        // Routes to the ManageMyPremisesPage name rather than popping the stack.
        await navigationService.NavigateToAsync("ManageMyPremisesPage");
        
    }
}
