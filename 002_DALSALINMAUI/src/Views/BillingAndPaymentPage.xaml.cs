using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace DALSALIN.MAUI.Views;

public partial class BillingAndPaymentPage : BaseContentPage
{
    /// <summary>
    /// The view model comes from the caller and goes to the base page, which presumably holds it.
    /// </summary>
    public BillingAndPaymentPage(BillingAndPaymentViewModel viewModel) : base(viewModel)
    {
        // InitializeComponent loads the page's XAML, so controls exist only after this call
        // returns.
        InitializeComponent();
    }

    private sealed partial class DataHolder
    {
        public DataHolder()
        {
        }
    }
}
