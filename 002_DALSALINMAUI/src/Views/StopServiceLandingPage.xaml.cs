using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.ViewModels;
using System;
using System.Net.Mail;
using DALSALIN.MAUI.Resx;
using SemanticProperties = Microsoft.Maui.Controls.SemanticProperties;
using DALSALIN.MAUI.Enums;
using Application = Microsoft.Maui.Controls.Application;

namespace DALSALIN.MAUI.Views;

public partial class StopServiceLandingPage : BaseContentPage
{
    /// <summary>
    /// Taken from App.Locator in the constructor and used both as BindingContext and as the target
    /// of the selection flags set by the tap handlers.
    /// </summary>
    private StopServiceLandingViewModel stopServiceLandingViewModel;
    /// <summary>
    /// Each tap handler sets all three flags, so at most one is true at a time. The guard at the
    /// top of each handler reads only its own flag, so tapping an already selected option does
    /// nothing.
    /// </summary>
    bool isOnStopService1Tapped = false;
    bool isOnStopService2Tapped = false;
    bool isOnStopService3Tapped = false;

    public StopServiceLandingPage()
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyAccount;
        stopServiceLandingViewModel = App.Locator.StopServiceLandingViewModel;
        BindingContext = stopServiceLandingViewModel;
        btnNext.IsVisible = false;
        btnNextGray.IsVisible = true;
        // Descriptions are set once here, while the per-option hints ("selected" or "double tap to
        // select") are set by the tap handlers.
        SetSemanticPropertiesToSeviceGrids();
    }
    /// <summary>
    /// Selects the first option: sets IsOnlineAccount on the view model and gives the
    /// online-account image and label their selected look.
    /// </summary>
    private void OnStopService1Tapped(object sender, EventArgs e)
    {
        if (!isOnStopService1Tapped)
        {
            isOnStopService1Tapped = true;
            isOnStopService2Tapped = false;
            isOnStopService3Tapped = false;
            // Only the two other grids are cleared here; the tapped grid gets its background
            // below, from a color that depends on the theme.
            stopService2.BackgroundColor = Colors.Transparent;
            stopService3.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(stopService1, "selected");
            SemanticProperties.SetHint(stopService2, "double tap to select");
            SemanticProperties.SetHint(stopService3, "double tap to select");
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            // After any tap exactly one of IsOnlineAccount, IsExistingAccount and IsNewAccount is
            // true.
            this.stopServiceLandingViewModel.IsOnlineAccount = true;
            this.stopServiceLandingViewModel.IsExistingAccount = false;
            this.stopServiceLandingViewModel.IsNewAccount = false;
            // Image styles are looked up in the application's resources, while the colors below
            // come from this page's own Resources; a missing key in either dictionary throws at
            // tap time.
            this.onlineAccountImg.Style = (Style)Microsoft.Maui.Controls.Application.Current.Resources["OnlineAccountSelectedStyle"];
            this.existingCustomerImg.Style = (Style)Microsoft.Maui.Controls.Application.Current.Resources["NewDALSALINServiceIconStyle"];
            this.newServiceImg.Style = (Style)Microsoft.Maui.Controls.Application.Current.Resources["NewServiceUnSelectedStyle"];
            // The theme is read only when an option is newly selected. Example: pick option 1 in
            // light theme, switch to dark, tap option 1 again; the guard skips the body, so the
            // light colors stay until another option is tapped.
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                stopService1.BackgroundColor = (Color)this.Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)this.Resources["HeadlineSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)this.Resources["HeadlineUnSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)this.Resources["HeadlineUnSelectedDarkTextColor"];
            }
            else
            {
                stopService1.BackgroundColor = (Color)this.Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)this.Resources["SubHeadlineTextColor"];
                existingCustomerLbl.TextColor = (Color)this.Resources["SubHeadlineUnselectedTextColor"];
                newServiceLbl.TextColor = (Color)this.Resources["SubHeadlineUnselectedTextColor"];
            }
        }
    }
    /// <summary>
    /// Same steps as the first handler, for the second option: sets IsExistingAccount and uses the
    /// selected style for existingCustomerImg.
    /// </summary>
    private void OnStopService2Tapped(object sender, EventArgs e)
    {
        if (!isOnStopService2Tapped)
        {
            isOnStopService1Tapped = false;
            isOnStopService2Tapped = true;
            isOnStopService3Tapped = false;
            stopService1.BackgroundColor = Colors.Transparent;
            stopService3.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(stopService2, "selected");
            SemanticProperties.SetHint(stopService1, "double tap to select");
            SemanticProperties.SetHint(stopService3, "double tap to select");
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            this.stopServiceLandingViewModel.IsOnlineAccount = false;
            this.stopServiceLandingViewModel.IsExistingAccount = true;
            this.stopServiceLandingViewModel.IsNewAccount = false;
            // The selected icon style for this option differs from the unselected one that the
            // other two handlers assign to existingCustomerImg.
            this.existingCustomerImg.Style = (Style)Microsoft.Maui.Controls.Application.Current.Resources["NewDALSALINServiceIconSelectedStyle"];
            this.onlineAccountImg.Style = (Style)Microsoft.Maui.Controls.Application.Current.Resources["OnlineAccountUnselectedStyle"];
            this.newServiceImg.Style = (Style)Microsoft.Maui.Controls.Application.Current.Resources["NewServiceUnSelectedStyle"];
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                stopService2.BackgroundColor = (Color)this.Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)this.Resources["HeadlineUnSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)this.Resources["HeadlineSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)this.Resources["HeadlineUnSelectedDarkTextColor"];
            }
            else
            {
                stopService2.BackgroundColor = (Color)this.Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)this.Resources["SubHeadlineUnselectedTextColor"];
                existingCustomerLbl.TextColor = (Color)this.Resources["SubHeadlineTextColor"];
                newServiceLbl.TextColor = (Color)this.Resources["SubHeadlineUnselectedTextColor"];
            }
        }
    }
    /// <summary>
    /// Same steps as the other handlers, for the third option: sets IsNewAccount and uses the
    /// selected style for newServiceImg.
    /// </summary>
    private void OnStopService3Tapped(object sender, EventArgs e)
    {
        if (!isOnStopService3Tapped)
        {
            isOnStopService1Tapped = false;
            isOnStopService2Tapped = false;
            isOnStopService3Tapped = true;
            stopService1.BackgroundColor = Colors.Transparent;
            stopService2.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(stopService3, "selected");
            SemanticProperties.SetHint(stopService1, "double tap to select");
            SemanticProperties.SetHint(stopService2, "double tap to select");

            // Shown here as in the other handlers, so Next becomes available whichever option is
            // tapped first.
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            this.stopServiceLandingViewModel.IsOnlineAccount = false;
            this.stopServiceLandingViewModel.IsExistingAccount = false;
            this.stopServiceLandingViewModel.IsNewAccount = true;
            this.newServiceImg.Style = (Style)Microsoft.Maui.Controls.Application.Current.Resources["NewServiceSelectedStyle"];
            this.onlineAccountImg.Style = (Style)Microsoft.Maui.Controls.Application.Current.Resources["OnlineAccountUnselectedStyle"];
            this.existingCustomerImg.Style = (Style)Microsoft.Maui.Controls.Application.Current.Resources["NewDALSALINServiceIconStyle"];
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                stopService3.BackgroundColor = (Color)this.Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)this.Resources["HeadlineUnSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)this.Resources["HeadlineUnSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)this.Resources["HeadlineSelectedDarkTextColor"];
            }
            else
            {
                stopService3.BackgroundColor = (Color)this.Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)this.Resources["SubHeadlineUnselectedTextColor"];
                existingCustomerLbl.TextColor = (Color)this.Resources["SubHeadlineUnselectedTextColor"];
                newServiceLbl.TextColor = (Color)this.Resources["SubHeadlineTextColor"];
            }
        }
    }
    /// <summary>
    /// Each grid's screen-reader description is its option title and its description text from
    /// AppResources, joined by one space.
    /// </summary>
    private void SetSemanticPropertiesToSeviceGrids()
    {
            SemanticProperties.SetDescription(stopService1, AppResources.StopServiceOptionOne + " " + AppResources.StopServiceDescpOne);
            SemanticProperties.SetDescription(stopService2, AppResources.StopServiceOptionTwo + " " + AppResources.StopServiceOptionTwoDescp);
            SemanticProperties.SetDescription(stopService3, AppResources.StopServiceOptionThree + " " + AppResources.StopServiceOptionTHreeDescp);
    }
    /// <summary>
    /// Nothing is reset on appearing, so if the same page instance is shown again, its last
    /// selection, colors and Next button state remain.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
    /// <summary>
    /// Clears the view model flag before the default back handling runs; its return value is passed
    /// through unchanged.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        this.stopServiceLandingViewModel.IsExistingAccountVisible = false;
        return base.OnBackButtonPressed();
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Clearing here too means the flag is reset however the page is left, not only through the
        // hardware back button.
        this.stopServiceLandingViewModel.IsExistingAccountVisible = false;
    }
}
