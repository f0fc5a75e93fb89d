/*
 * Page shown when there is no connection; it binds to the shared locator's view model, forwards
 * appearing to it, and turns the back button into an app close.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class NotConnectedPage : BaseContentPage
{
    private NotConnectedViewModel notConnectedViewModel;

    public NotConnectedPage()
    {
        InitializeComponent();
        notConnectedViewModel = App.Locator.NotConnectedViewModel;
        BindingContext = notConnectedViewModel;
        // Starts the view model's appearing work during construction, besides the platform's own
        // call.
        OnAppearing();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        App.Telemetry.Debug(nameof(NotConnectedPage), GetType(), nameof(OnAppearing));

        await notConnectedViewModel.OnAppearingAsync();
    }

    protected override bool OnBackButtonPressed()
    {
        App.Locator.CloseApplication?.closeApplication();

        // Returning true stops default back navigation, even when no close handler is set.
        return true;
    }
}
