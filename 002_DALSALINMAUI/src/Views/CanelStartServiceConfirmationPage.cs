/*
 * Confirmation page that binds to a view model from the app locator and, on each appearance,
 * removes the page registered under "CancelStartServicePage" from the navigation stack, so going
 * back skips it. Errors during construction or appearing are logged through telemetry instead of
 * being thrown.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System;
using System.Linq;

namespace DALSALIN.MAUI.Views
{
    public partial class CanelStartServiceConfirmationPage : BaseContentPage
    {
        CanelStartServiceConfirmationViewModel cancelStartServiceConfirmationViewModel;
        public CanelStartServiceConfirmationPage()
        {
            try
            {
                InitializeComponent();
                CurrentNavIcon = NavigationBarIconType.MyAccount;
                cancelStartServiceConfirmationViewModel = App.Locator.CanelStartServiceConfirmationViewModel;
                BindingContext = cancelStartServiceConfirmationViewModel;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), ".ctor");
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                var navService = (NavigationService)App.Locator.NavigationService;
                // First throws if no page of that type is on the stack; the catch below logs it
                // and the stack stays unchanged.
                Page homePage = (navService.NavigationPage.Navigation.NavigationStack).First(q => q.GetType() == navService.GetTypeFromKey("CancelStartServicePage"));
                base.Navigation.RemovePage(homePage);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "OnAppearing");
            }
        }
    }
}
