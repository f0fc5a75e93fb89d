/*
 * Backs the screen that cancels a pending move-in (start service) request for one contract. The
 * confirm command passes a contract id to NavigateCancelConfirmationScreenAsync, which sets the
 * busy flag and hands off to CancelStartService. That method checks connectivity, calls the
 * customer service with the stored auth token, and on success navigates to the cancel confirmation
 * page. Each handled path clears IsActivityInProgress, and failures end in an alert dialog.
 * Address and AccountNumber are bindable values that the commands here do not use.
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

public class CancelStartServiceViewModal : ExtendedViewModelBase
{
    private ICustomerService customerService;
    private string address;
    private string accountNumber;

    public CancelStartServiceViewModal(IDalsalinNavigationService navigationService, IDialogService dialogService,
        ICustomerService customerService) : base(navigationService, dialogService)
    {
        // Stores the navigation service in the inherited field that CancelStartService uses for
        // the success navigation.
        this.navigationService = navigationService;
        this.customerService = customerService;
        // The command parameter, bound from the view, becomes the contract id, and a null
        // parameter leads to the generic error alert.
        ConfirmCommand = new Command<string>(this.NavigateCancelConfirmationScreenAsync);
    }

    public ICommand ConfirmCommand { get; set; }

    public string Address
    {
        get => address;
        set => SetProperty(ref address, value);
    }

    public string AccountNumber
    {
        get => accountNumber;
        set => SetProperty(ref accountNumber, value);
    }

    /// <summary>
    /// Cancels the start service request and navigates to the cancel confirmation page
    /// </summary>
    public async void NavigateCancelConfirmationScreenAsync(string contractId)
    {
        // Set before the null check so the busy indicator covers the whole cancellation, and
        // CancelStartService clears it on each of its exits.
        IsActivityInProgress = true;
        if (contractId != null)
        {
            await CancelStartService(contractId);
        }
        else
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            // Cleared only after the awaited alert returns.
            IsActivityInProgress = false;
        }
    }

    private async Task CancelStartService(string contractId)
    {
        try
        {
            // When offline, the busy flag is cleared and the connectivity alert is shown without
            // calling the service.
            if (!NetworkHelper.hasNetworkAccess())
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return;
            }
            try
            {
                // Cancel move in request
                CancelMoveInResponse moveInStatusResult = await customerService.CancelMoveInAsync(
                    App.Locator.CredentialsService.AuthToken, contractId);

                // Cleared before branching, so the indicator is off before either the navigation
                // or the alert.
                IsActivityInProgress = false;

                // A null response and success == false both lead to the alert, which shows the
                // server's statusMessage when there is one and the generic text otherwise.
                if (moveInStatusResult != null && moveInStatusResult.success)
                {
                    // Move in request is cancelled successfully, navigate
                    await navigationService.NavigateToAsync("CanelStartServiceConfirmationPage");
                }
                else
                {
                    await ShowAlertDialog(moveInStatusResult?.statusMessage ?? "We're sorry, something went wrong. Please try again.");
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                // This inner handler logs telemetry and shows ErrorDetails.Message when it is
                // present.
                IsActivityInProgress = false;
                App.Telemetry.Error(ex, this.GetType(), nameof(CancelStartService));
                var errorMessage = ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";
                await ShowAlertDialog(errorMessage);
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            // This outer handler catches HttpRequestExceptionEx raised outside the inner try, such
            // as from the network check, and logs no telemetry.
            IsActivityInProgress = false;
            var errorMessage = ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";
            await ShowAlertDialog(errorMessage);
        }
        catch (Exception e)
        {
            IsActivityInProgress = false;
            // Any other exception gets the generic alert, and telemetry is written only after the
            // dialog has been awaited.
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(e, this.GetType(), nameof(CancelStartService));
        }
    }

}
