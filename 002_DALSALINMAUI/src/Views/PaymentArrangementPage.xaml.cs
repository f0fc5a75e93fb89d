/*
 * Shows an account's payment arrangement through the view model taken from App.Locator. The
 * constructor gives that view model the arrangement model, turns off the account info control's
 * make-payment balance content, and binds both the page and its account picker. The view model is
 * then told when the page appears and when it disappears.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class PaymentArrangementPage : BaseContentPage
{
    readonly PaymentArrangementViewModel paymentArrangementViewModel;

    /// <summary>
    /// The model holds the account's existing arrangement, its statement and its balance.
    /// </summary>
    public PaymentArrangementPage(ArrangementModel arrangementModel)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyBill;
        paymentArrangementViewModel = App.Locator.PaymentArrangementViewModel;
        paymentArrangementViewModel.ArrangementModel = arrangementModel;
        paymentArrangementViewModel.AccountInfoControlViewModel.IsMakePaymentBalanceControlContentVisible = false;
        // Set on its own so the picker binds to the account info view model rather than inheriting
        // the page's arrangement view model.
        accountPickerControl.BindingContext = paymentArrangementViewModel.AccountInfoControlViewModel;
        BindingContext = paymentArrangementViewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await paymentArrangementViewModel.OnAppearingAsync();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        paymentArrangementViewModel.OnDisappearingAsync();
    }
}
