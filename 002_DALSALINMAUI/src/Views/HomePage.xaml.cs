/*
 * Code-behind for the home screen: binds the home view model, feeds its outage notifications into
 * the notification holder view, and forwards appearing and disappearing to the view model.
 */
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class HomePage : BaseContentPage
{
    readonly HomeViewModel homeViewModel;

    public HomePage()
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.Home;
        homeViewModel = App.Locator.HomeViewModel;
        BindingContext = homeViewModel;
        // The outage alerts come from the shared notifications view model, for the selected account.
        outageNotificationViewHolder.SetBinding(NotificationsHolderView.OutagesNotificationsProperty,
            new Binding("OutagesNotifications", source: homeViewModel.OutageNotificationsViewModel));
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await homeViewModel.OnAppearingAsync();
        // The holder is told only after the view model's appearing work has finished.
        outageNotificationViewHolder.ParentPageOnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        homeViewModel.OnDisappearingAsync();
    }
}
