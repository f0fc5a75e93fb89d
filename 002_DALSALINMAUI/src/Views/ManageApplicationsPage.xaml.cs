using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class ManageApplicationsPage : BaseContentPage
{
    ManageApplicationsViewModel manageApplicationsViewModel;

    /// <summary>
    /// True when a start service step has just saved the application for later, so the list opens
    /// with the saved-application alert.
    /// </summary>
    public ManageApplicationsPage(bool shouldShowSavedApplicationAlert)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyAccount;
        manageApplicationsViewModel = App.Locator.ManageApplicationsViewModel;
        manageApplicationsViewModel.ShouldShowSavedApplicationAlert = shouldShowSavedApplicationAlert;
        BindingContext = manageApplicationsViewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await manageApplicationsViewModel.OnAppearingAsync();
    }

    void OnApplicationTapped(object sender, TappedEventArgs e)
    {
        manageApplicationsViewModel.NavigateToApplicationDeatiles(((BindableObject)sender).BindingContext);
    }
}
