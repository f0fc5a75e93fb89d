/*
 * Code-behind for a payment-arrangement cancellation confirmation page. It takes its view model
 * from App.Locator, hands it the arrangement, builds a balance sub-view-model from that
 * arrangement's statement, and binds child controls to their own view models. Page appearing and
 * disappearing events are passed on to the view model.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class PACancellationConfirmationPage : BaseContentPage
{
    private PACancellationConfirmationViewModel PACancellationConfirmationViewModel;

    /// <summary>
    /// Setup errors are caught and logged rather than thrown to the caller.
    /// </summary>
    public PACancellationConfirmationPage(Models.ArrangementModel ArrangementModel)
    {
        try
        {
            InitializeComponent();
            CurrentNavIcon = NavigationBarIconType.MyBill;
            PACancellationConfirmationViewModel = App.Locator.PACancellationConfirmationViewModel;
            PACancellationConfirmationViewModel.ArrangementModel = ArrangementModel;
            PACancellationConfirmationViewModel.AccountInfoControlViewModel.IsMakePaymentBalanceControlContentVisible = false;


            // A new balance view model is built on every construction, with the due amount and
            // date taken from the arrangement's statement details.
            PACancellationConfirmationViewModel.PAAccountBalanceViewModel = new PAAccountBalanceViewModel(App.Locator.NavigationService)
            {
                CanMakePaymentButtonVisible = true,
                DueAmount = ArrangementModel.StatementDetails.statementAmount,
                DueDate = Convert.ToString(ArrangementModel.StatementDetails.statementDueDate),
                MissedBillAlert = Resx.AppResources.DueAmountPaymentMissingWarning,
            };

            // Setting these contexts explicitly stops the two controls from inheriting the page
            // context assigned below.
            pickerControl.BindingContext = PACancellationConfirmationViewModel.AccountInfoControlViewModel;
            PAAccountBalanceView.BindingContext = PACancellationConfirmationViewModel.PAAccountBalanceViewModel;

            BindingContext = PACancellationConfirmationViewModel;
        }
        catch (Exception ex)
        {
            // The exception is logged with the page type and is not rethrown.
            App.Telemetry.Error(ex, this.GetType());
        }
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        // The view model's appearing work runs after the base handler, and the page awaits it.
        await PACancellationConfirmationViewModel.OnAppearingAsync();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // This call is not awaited, so the page does not wait for the view model's disappearing
        // work to finish.
        PACancellationConfirmationViewModel.OnDisappearingAsync();
    }
}
