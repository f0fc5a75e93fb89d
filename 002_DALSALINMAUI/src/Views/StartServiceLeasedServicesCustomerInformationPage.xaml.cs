using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class StartServiceLeasedServicesCustomerInformationPage : BaseContentPage
{
    StartServiceLeasedServicesCustomerInformationViewModel customerInformationViewModel;

    /// <summary>
    /// The same page serves the stop flow, which goes on to the mailing address step and has no
    /// save-for-later button.
    /// </summary>
    public StartServiceLeasedServicesCustomerInformationPage(bool isStopFlow = false)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyAccount;
        customerInformationViewModel = App.Locator.StartServiceLeasedServicesCustomerInformationViewModel;
        customerInformationViewModel.IsStopWorkflow = isStopFlow;
        customerInformationViewModel.IsSaveForLaterButtonVisible = !isStopFlow;
        BindingContext = customerInformationViewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await customerInformationViewModel.OnAppearingAsync();
    }
}
