/*
 * Shows why a payment arrangement can't be offered: the constructor joins the given reason onto a
 * fixed prefix, puts it on the view model from App.Locator and binds the page and its account
 * picker to it, while appearing and disappearing are passed on to that view model.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;
public partial class PaymentArrangementIneligiblePage : BaseContentPage
{
    #region Properties
    PAIneligibleViewModel PAIneligibleViewModel;

    #endregion
    public PaymentArrangementIneligiblePage(string ineligibleReasonMessage)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyBill;
        PAIneligibleViewModel = App.Locator.PAIneligibleViewModel;
        // The shown text is the prefix, one space, then the caller's message.
        PAIneligibleViewModel.IneligibleReason = string.Concat(AppConstants.IneligibleReasonPrefix, " ", ineligibleReasonMessage);
        // The account picker binds to the view model's nested account-info model, not the page's
        // view model.
        accountPickerControl.BindingContext = PAIneligibleViewModel.AccountInfoControlViewModel;
        BindingContext = PAIneligibleViewModel;
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();

        await PAIneligibleViewModel.OnAppearingAsync();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        PAIneligibleViewModel.OnDisappearingAsync();
    }
}
