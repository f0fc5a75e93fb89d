using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace DALSALIN.MAUI.Views;

public partial class BillingAndPaymentPage : BaseContentPage
{
    private readonly BillingAndPaymentViewModel billingAndPaymentViewModel;

    public BillingAndPaymentPage() : this(App.Locator.BillingAndPaymentViewModel)
    {
    }

    /// <summary>
    /// The view model comes from the caller and becomes the page's binding context.
    /// </summary>
    public BillingAndPaymentPage(BillingAndPaymentViewModel viewModel)
    {
        // InitializeComponent loads the page's XAML, so controls exist only after this call
        // returns.
        InitializeComponent();
        CurrentNavIcon = Enums.NavigationBarIconType.MyBill;
        billingAndPaymentViewModel = viewModel;
        // A row's details, once shown, take the screen reader's focus.
        viewModel.DetailsPageCallBackForAccessibility = () => detailActivityLbl.SetSemanticFocus();
        BindingContext = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await billingAndPaymentViewModel.OnAppearingAsync();
    }

    private sealed partial class DataHolder
    {
        public DataHolder()
        {
        }
    }
}
