using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class ManageApplicationInfoPage : BaseContentPage
{
    ManageApplicationInfoViewModel manageApplicationInfoViewModel;

    public ManageApplicationInfoPage(ApplicationDraft application)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyAccount;
        manageApplicationInfoViewModel = App.Locator.ManageApplicationInfoViewModel;
        // The view model reads the draft when it loads, so it is handed over before the page appears.
        manageApplicationInfoViewModel.Application = application;
        BindingContext = manageApplicationInfoViewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await manageApplicationInfoViewModel.OnAppearingAsync();
    }
}
