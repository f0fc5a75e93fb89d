/*
 * Routes the start, stop, move and manage-premises choices to their own pages. Each command wraps
 * an async handler that calls navigationService.NavigateToAsync with a fixed route name, and it
 * holds no state of its own.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels;
public class StartMoveStopLandingPageViewModel : ExtendedViewModelBase
{
    public StartMoveStopLandingPageViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService)
    : base(navigationService, dialogService)
    {
        // The commands run their handlers without awaiting them from the caller, so any navigation
        // error surfaces only inside the async lambda.
        this.StartServiceCommand = new Command(async () => await OnStartServiceClickedAsync());
        this.StopServiceCommand = new Command(async () => await OnStopServiceClickedAsync());
        this.MoveServiceCommand = new Command(async () => await OnMoveServiceClickedAsync());
        this.ManagePremisesCommand = new Command(async () => await OnManagePremisesServiceClickedAsync());
    }

    public async Task OnStartServiceClickedAsync()
    {
        await this.navigationService.NavigateToAsync("StartServiceLandingPage");
    }

    public async Task OnStopServiceClickedAsync()
    {
        await this.navigationService.NavigateToAsync("StopServiceLandingPage");
    }

    public async Task OnMoveServiceClickedAsync()
    {
        await this.navigationService.NavigateToAsync("MoveServiceLanding");
    }

    public async Task OnManagePremisesServiceClickedAsync()
    {
        await this.navigationService.NavigateToAsync("ManageMyPremisesPage");
    }

    public Command StartServiceCommand { get; set; }
    public Command StopServiceCommand { get; set; }
    public Command MoveServiceCommand { get; set; }

    public Command ManagePremisesCommand { get; set; }
}
