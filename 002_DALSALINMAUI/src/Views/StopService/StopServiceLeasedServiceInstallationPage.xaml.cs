/*
 * Hosts the stop service step for the premise's leased-service installations. The page has no
 * logic of its own: it binds itself to the view model from App.Locator and passes each appearance
 * on to it.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views.StopService;

public partial class StopServiceLeasedServiceInstallationPage : BaseContentPage
{
    StopServiceLeasedServiceInstallationViewModel stopServiceLeasedServiceInstallationViewModel;

    public StopServiceLeasedServiceInstallationPage()
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyAccount;
        stopServiceLeasedServiceInstallationViewModel = App.Locator.StopServiceLeasedServiceInstallationViewModel;
        BindingContext = stopServiceLeasedServiceInstallationViewModel;
    }

    /// <summary>
    /// The view model lists the premise's installations from the stop service state each time.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await stopServiceLeasedServiceInstallationViewModel.OnAppearingAsync();
    }
}
