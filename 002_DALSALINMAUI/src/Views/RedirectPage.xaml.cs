/*
 * Binds this page to the locator's shared redirect view model, shows the navigation bar only on
 * iOS, runs the view model's appearing work, and replaces back navigation with the locator's close
 * hook.
 */
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views
{
    public partial class RedirectPage : BaseContentPage
    {
        public RedirectPage()
        {
            InitializeComponent();
            BindingContext = App.Locator.RedirectAppViewModel;
        }

        protected override async void OnAppearing()
        {
            IDeviceInfo device = DeviceInfo.Current;
            if (device.Platform == DevicePlatform.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            NavigationPage.SetHasBackButton(this, false);
            base.OnAppearing();
            // Runs after base.OnAppearing, so the page's own appearing handling finishes before
            // the view model's asynchronous work starts.
            await App.Locator.RedirectAppViewModel.OnAppearingAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            App.Locator.CloseApplication?.closeApplication();
            // Returning true consumes the back press so the page is not popped; the close call is
            // skipped when CloseApplication is null.
            return true;
        }
    }
}
