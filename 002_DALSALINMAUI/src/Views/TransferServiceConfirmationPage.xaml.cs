/*
 * Shows a confirmation screen built from a move-in response passed to the constructor. The
 * constructor binds the page to a view model from App.Locator and keeps the response's formatted
 * message. Each time the page appears, OnAppearing fills the view model with the account number
 * and the sum of the deposits, and shows an alert when that message is non-empty. Back navigation
 * is turned off.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.ViewModels;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Views;

public partial class TransferServiceConfirmationPage : BaseContentPage
{
    private TransferServiceConfirmationViewModel transferServiceConfirmationViewModel;
    private CleanMoveInResponse cleanMoveInResponse;

    /// <summary>
    /// A non-empty value raises an alert every time the page appears, not only the first time.
    /// </summary>
    private string preferenceUpdatesFailureMessage;

    public TransferServiceConfirmationPage(CleanMoveInResponse cleanMoveInResponse)
    {
        try
        {
            InitializeComponent();
            this.cleanMoveInResponse = cleanMoveInResponse;
            transferServiceConfirmationViewModel = App.Locator.TransferServiceConfirmationViewModel;
            CurrentNavIcon = NavigationBarIconType.MyAccount;
            if (cleanMoveInResponse != null)
            {
                preferenceUpdatesFailureMessage = cleanMoveInResponse?.formattedMsg;
            }
            BindingContext = transferServiceConfirmationViewModel;
            transferServiceConfirmationViewModel.LoadContent();
            transferServiceConfirmationViewModel.SitecoreContent = App.SitecoreContent?.StartSvcLandingPageItem;
            NavigationPage.SetHasBackButton(this, false);
        }
        catch (Exception ex)
        {
            var message = ex.Message;
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // Starts at zero on each appearance, so deposit text and visibility are worked out again
        // every time.
        double depositSum = 0;
        if (cleanMoveInResponse != null)
        {
            if (cleanMoveInResponse?.depositsByContractId != null)
            {
                try
                {
                    foreach (KeyValuePair<string, string> entry in cleanMoveInResponse?.depositsByContractId)
                    {
                        // A null value adds 0. For example, "100" and "50.25" give 150.25. A value
                        // that cannot be parsed throws, which ends the loop and keeps the sum
                        // reached so far.
                        depositSum = depositSum + Convert.ToDouble(entry.Value);
                    }
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, GetType(), nameof(OnAppearing));
                }
            }
            transferServiceConfirmationViewModel.AccountNumber = "Your account number is: " + cleanMoveInResponse?.contractAccountId;
        }
        if (depositSum > 0)
        {
            // Default formatting is used, so a sum of 150.5 shows as "$150.5" rather than
            // "$150.50".
            transferServiceConfirmationViewModel.SecurityDeposit = "You have a deposit due. Deposit amount: $" + depositSum.ToString();
            transferServiceConfirmationViewModel.IsSecurityDepositVisible = true;
        }
        else
        {
            transferServiceConfirmationViewModel.SecurityDeposit = string.Empty;
            transferServiceConfirmationViewModel.IsSecurityDepositVisible = false;
        }
        if (!string.IsNullOrEmpty(preferenceUpdatesFailureMessage))
        {
            await transferServiceConfirmationViewModel.ShowAlertDialog(preferenceUpdatesFailureMessage, "", "", null);
        }
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the hardware back press as handled, so it does nothing.
        return true;
    }
}
