/*
 * Backs the confirmation shown after a start date change, with a bindable text that holds the
 * message carrying the new date and a submit command that navigates to ManageMyPremisesPage.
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

public class ChangeStartDateConfirmationViewModel : ExtendedViewModelBase
{
    public ChangeStartDateConfirmationViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
    {
        this.navigationService = navigationService;
        // The async lambda is invoked fire-and-forget by Command, so navigation errors are not
        // returned to the view.
        SubmitCommand = new Command(async () =>
        {
            await NavigateBackToManagePremisesPageAsync();
        });
    }

    /// <summary>
    /// Nothing here sets it, so it stays null until a caller fills it in before the page is shown.
    /// </summary>
    private string contentWithNewDate;

    public string ContentWithNewDate
    {
        get => contentWithNewDate;
        set => SetProperty(ref contentWithNewDate, value);
    }

    public ICommand SubmitCommand { get; set; }

    /// <summary>
    /// Navigates back to manage premises view
    /// </summary>
    public async Task NavigateBackToManagePremisesPageAsync()
    {
        await navigationService.NavigateToAsync("ManageMyPremisesPage");
    }
}
