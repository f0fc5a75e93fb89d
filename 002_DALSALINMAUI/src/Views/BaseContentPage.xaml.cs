/*
 * Serves as the shared base for the app's pages. Derived pages put their UI into a placeholder
 * that sits inside a bottom tab bar. Taps on the bar send the user through the navigation service
 * to a page chosen from the auth token and the biometric settings. Before going to Outages or Bill
 * from a start, stop or transfer service page, the tab handlers first clear that flow's stack.
 * Every instance also listens for ConnectionLost messages and sends the user to NotConnectedPage.
 * Two helpers set the initial region of a map.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Maps;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Views.StopService;

namespace DALSALIN.MAUI.Views;

public partial class BaseContentPage : ContentPage
{
    #region Private Members
    /// <summary>
    /// Backing field for CurrentNavIcon. Assign through the property so the tab images are
    /// refreshed.
    /// </summary>
    NavigationBarIconType currentNavIcon;
    #endregion

    #region Protected Properties
    protected IAppSettings Settings => App.Locator.Settings;
    protected Interfaces.IHelper Helper => App.Locator.Helper;

    protected NavigationBarIconType CurrentNavIcon
    {
        get => currentNavIcon;
        // Every assignment reruns SetNavigationBarIcon, even when the value does not change.
        set
        {
            currentNavIcon = value;
            SetNavigationBarIcon();
        }
    }

    #endregion

    #region Public Properties
    /// <summary>
    /// Passes through to the placeholder's Content, so derived pages swap their UI without
    /// replacing the surrounding tab bar.
    /// </summary>
    public View BaseContent
    {
        get => ContentPlaceHolder.Content;
        set => ContentPlaceHolder.Content = value;
    }

    #endregion
    public BaseContentPage()
    {
        InitializeComponent();
        // Each page instance registers itself, so any instance alive when ConnectionLost is sent
        // will try to navigate. Because the messenger holds recipients weakly, this registration
        // does not by itself keep the page in memory.
        WeakReferenceMessenger.Default.Register<ConnectionLost>(this, async (r, m) =>
        {
            await App.Locator.NavigationService.NavigateToAsync("NotConnectedPage");
        });

        // A single space as the back button title hides the previous page's title next to the back
        // arrow.
        NavigationPage.SetBackButtonTitle(this, " ");
    }

    #region Private Methods

    void SetNavigationBarIcon()
    {
        // Only the chosen tab's selected and unselected images are toggled, and the other tabs
        // keep their current visibility. CreateAccount reuses the account images, and any value
        // not listed falls to Home.
        switch (CurrentNavIcon)
        {
            case NavigationBarIconType.MyBill:
                imgBillUnSelected.IsVisible = false;
                imgBillSelected.IsVisible = true;
                break;
            case NavigationBarIconType.Outage:
                imgOutageUnSelected.IsVisible = false;
                imgOutageSelected.IsVisible = true;
                break;
            case NavigationBarIconType.MyAccount:
                imgAccountUnSelected.IsVisible = false;
                imgAccountSelected.IsVisible = true;
                break;
            case NavigationBarIconType.CreateAccount:
                imgAccountUnSelected.IsVisible = false;
                imgAccountSelected.IsVisible = true;
                break;
            default:
                imgHomeUnSelected.IsVisible = false;
                imgHomeSelected.IsVisible = true;
                break;
        }
    }
    /// <summary>
    /// A token alone is not enough to reach HomePage. If biometrics are enabled but not yet
    /// completed, the user goes to LandingPage, the same as a signed-out user.
    /// </summary>
    public async void imgHomeUnSelected_Tapped(object sender, EventArgs e)
    {
        if (!String.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
        {
            if (Settings.IsBiometricAuthEnabled && !Settings.BiometricAuthComplete)
            {
                await App.Locator.NavigationService.NavigateToAsync("LandingPage");
            }
            else
            {
                await App.Locator.NavigationService.NavigateToAsync("HomePage");
            }
        }
        else
        {
            await App.Locator.NavigationService.NavigateToAsync("LandingPage");
        }
    }
    public async void imgOutagesUnSelected_Tapped(object sender, EventArgs e)
    {
        //Check if it is already on Outages Page tab. Then we need not do anything.
        if ((sender as Image).Source.ToString().Contains("outage_unselected") && CurrentNavIcon == NavigationBarIconType.Outage)
            return;
        // The navigation sits in finally, so OutagesPage opens even when clearing the flow stack
        // throws. The exception is only logged to telemetry.
        try
        {
            // ClearSSTFlowStack exists only on the concrete NavigationService, hence the cast. A
            // failed cast is caught below like any other error.
            if (IsCustomerInSSTFlow())
                await ((NavigationService)App.Locator.NavigationService)
                    .ClearSSTFlowStack("ManageMyPremisesPage");
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(imgOutagesUnSelected_Tapped));
        }
        finally
        {
            await App.Locator.NavigationService.NavigateToAsync("OutagesPage");
        }
    }

    /// <summary>
    /// <br/> If user is in SST flow; Clear the SST stack and reset the SSTSession
    /// <br /> Navigates to Bill Page if sign else to MakePaymentSignInPage
    /// </summary>
    public async void imgBillUnSelected_Tapped(object sender, EventArgs e)
    {
        //Check if it is already on Bill Page tab. Then we need not do anything.
        if ((sender as Image).Source.ToString().Contains("bill_unselected") && CurrentNavIcon == NavigationBarIconType.MyBill)
            return;

        try
        {
            if (IsCustomerInSSTFlow())
                await ((NavigationService)App.Locator.NavigationService)
                    .ClearSSTFlowStack("ManageMyPremisesPage");
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(imgBillUnSelected_Tapped));
        }
        finally
        {
            // Uses the same token and biometric rule as the Home tab. Only a signed-in user with
            // biometrics off or completed reaches DetailedBillPage, and everyone else gets
            // MakePaymentUnauthenticatedPage.
            if (!String.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
            {
                if (Settings.IsBiometricAuthEnabled && !Settings.BiometricAuthComplete)
                {
                    await App.Locator.NavigationService.NavigateToAsync("MakePaymentUnauthenticatedPage");
                }
                else
                {
                    await App.Locator.NavigationService.NavigateToAsync("DetailedBillPage");
                }
            }
            else
            {
                await App.Locator.NavigationService.NavigateToAsync("MakePaymentUnauthenticatedPage");
            }
        }
    }

    /// <summary>
    /// signed in & not biometric - ask for login details
    /// signed in & biometric - take to account screen
    /// not signed in - ask for login details
    /// </summary>
    public async void imgAccountUnSelected_Tapped(object sender, EventArgs e)
    {
        if(CurrentNavIcon == NavigationBarIconType.MyAccount)
        {
            // While already on the account tab, the confirmation dialog appears only on a page
            // deeper than MyAccountPage and only when signed in. Otherwise the tap does nothing.
            // The callback decides whether to leave.
            if (App.Locator.NavigationService.CurrentPageKey != nameof(MyAccountPage) && !String.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
            {
                //if Customer try to change the current tab then need popupmodal display before setting the previous tab
                //POP up display and  popup call back method to set the current tab if user confirm to change
                await App.Locator.DialogService.ShowMessage("By navigating away from this page, any changes you have made may be lost. Would you like to continue?", "Return to Account Settings", "Let's go!", "No thanks", async x => await CancelCurrentMyAccountFlowPopupCallBackAsync(x));
            }
        }
        else
        {
            if (!String.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
            {
                //sign in, but no biometrics, go to sign on screen
                if (Settings.IsBiometricAuthEnabled && !Settings.BiometricAuthComplete)
                {
                    // The MyAccount tab is passed along so the sign-in page can show the right
                    // selected tab.
                    await NavigateForSignin(NavigationBarIconType.MyAccount, nameof(SignInPage));
                }
                else //Sign in with biometric, go ahead and navigate
                {
                    await App.Locator.NavigationService.NavigateToAsync(nameof(MyAccountPage));
                }
            }
            else
            {
                // The flag stays true only while the awaited sign-in navigation runs and is
                // cleared once it returns.
                App.unAuthNavigation = true;
                await NavigateForSignin(NavigationBarIconType.MyAccount, nameof(SignInPage));
                App.unAuthNavigation = false;
            }
        }
    }

    /// <summary>
    /// Wraps the selected tab in a NavigationInfo and passes it as the navigation parameter to the
    /// page named by the caller.
    /// </summary>
    private async Task NavigateForSignin(NavigationBarIconType navigationType, string page)
    {
        NavigationInfo navigationInfo = new NavigationInfo();
        navigationInfo.SelectedBarIcon = navigationType;

        await App.Locator.NavigationService.NavigateToAsync(page, navigationInfo);
    }

    /// <summary>
    /// Returns true only when the current page key equals one of these twelve start-service class
    /// names. Because nameof is used, the navigation keys must match class names exactly.
    /// </summary>
    private bool IsCustomerInStartFlow()
    {
        bool isCustomerInStartFlow = false;
        switch (App.Locator.NavigationService.CurrentPageKey)
        {
            case nameof(TenantOwnerPage):
            case nameof(StartServiceServiceAddressPage):
            case nameof(LeasedServicesInstallationPage):
            case nameof(StartServiceMailingAddressPage):
            case nameof(LeasedServiceTermsAndConditionPage):
            case nameof(StartServiceStartDateRenewablePage):
            case nameof(StartServiceLeasedServicesCustomerInformationPage):
            case nameof(StartServiceCreatePersonalIdentifierPage):
            case nameof(StartServiceMailingServiceNavigationPage):
            case nameof(StartServiceAccountAdditionsPage):
            case nameof(StartServiceSummaryPage):
            case nameof(StartServiceConfirmationPage):
                isCustomerInStartFlow = true;
                break;
        }
        return isCustomerInStartFlow;
    }

    /// <summary>
    /// Same pattern as the start check, over the seven stop-service page names.
    /// </summary>
    private bool IsCustomerInStopFlow()
    {
        bool isCustomerInStopFlow = false;
        switch (App.Locator.NavigationService.CurrentPageKey)
        {
            case nameof(StopServiceConfirmSummaryPage):
            case nameof(StopServiceDateSelectionPage):
            case nameof(StopServiceIntolightPage):
            case nameof(StopServiceLandingPage):
            case nameof(StopServiceSummaryPage):
            case nameof(StopServiceLeasedEquipmentPage):
            case nameof(StopServiceLeasedServiceInstallationPage):
                isCustomerInStopFlow = true;
                break;
        }
        return isCustomerInStopFlow;
    }

    /// <summary>
    /// A page counts as part of the service flow if it is a start or stop page, or the transfer
    /// confirmation page.
    /// </summary>
    bool IsCustomerInSSTFlow()
    {
        return IsCustomerInStartFlow() || IsCustomerInStopFlow()
            || App.Locator.NavigationService.CurrentPageKey == nameof(TransferServiceConfirmationPage);
    }

    /// <summary>
    /// Declining the dialog leaves the user where they are. On the redirect web view the code
    /// navigates forward to MyAccountPage, and everywhere else it pops back to the MyAccountPage
    /// already on the stack.
    /// </summary>
    private async Task CancelCurrentMyAccountFlowPopupCallBackAsync(bool isAgreed)
    {
        if (isAgreed)
        {
            if (ClassId == "PaymentusRedirectWebView")
            {
                await App.Locator.NavigationService.NavigateToAsync(nameof(MyAccountPage));
            }
            else
            {
                await ((NavigationService)App.Locator.NavigationService).PopToPage(nameof(MyAccountPage));
            }
        }
    }
    #endregion
    public Task<String> GetAppSupportRedirectPage()
    {
        return null;
    }

    #region Public Methods 

    /// <summary>
    /// Centres the map on fixed coordinates with a 110-mile radius, whatever the device location
    /// is.
    /// </summary>
    public void ZoomMapForPSPSFilter(CustomMap map)
    {
        map.MoveToRegion(MapSpan.FromCenterAndRadius(new Microsoft.Maui.Devices.Sensors.Location(47.603229, -122.33028), Distance.FromMiles(110)));
    }

    public void SetMapToDefaultLocation(CustomMap map, string contractAccountId = null)
    {
        // Resetting the flag first means a value left over from an earlier call cannot carry into
        // the checks below.
        map.IsShowingUser = false;

        // A device position of exactly (0, 0) is treated as unknown. The user dot is shown only
        // when the position is known and the saved locations list exists but is empty. A null list
        // makes `?.Count == 0` false, so the dot stays hidden.
        if (App.DeviceLatitude == 0 && App.DeviceLongitude == 0)
        {
            map.IsShowingUser = false;
        }
        else if (AppSession.UserDeviceLocations?.Count == 0)
        {
            map.IsShowingUser = true;
        }

        // Picks the region in priority order. A saved location whose Name matches the account id
        // gives a 0.5-mile view, then the device position gives 2 miles, then the fixed default
        // gives 15 miles. For example, with position (0, 0), a null list and no id, neither
        // earlier branch applies, so the 15-mile default is used.
        if (AppSession.UserDeviceLocations?.Count > 0 && contractAccountId != null && AppSession.UserDeviceLocations.Any(x => x.Name == contractAccountId ))
        {
            // The Any check above guarantees that Find returns the first matching entry rather
            // than null.
            OutageMapEvent selectedAccountLocation = AppSession.UserDeviceLocations.Find(x => x.Name == contractAccountId);
            double latitude = selectedAccountLocation.Latitude;
            double longitude = selectedAccountLocation.Longitude;

            map.MoveToRegion(MapSpan.FromCenterAndRadius(new Microsoft.Maui.Devices.Sensors.Location(latitude, longitude), Distance.FromMiles(0.5)));
        }
        else if (map.IsShowingUser)
        {
            map.MoveToRegion(MapSpan.FromCenterAndRadius(new Microsoft.Maui.Devices.Sensors.Location(App.DeviceLatitude, App.DeviceLongitude), Distance.FromMiles(2)));
        }
        else
        {
            map.MoveToRegion(MapSpan.FromCenterAndRadius(new Microsoft.Maui.Devices.Sensors.Location(47.614033, -122.19503), Distance.FromMiles(15)));
        }
    }
    #endregion


    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Logs the concrete page type's name as a user event on every appearance. Overrides must
        // call base to keep this logging.
        App.Telemetry.UserEvent(this.GetType().Name);        
    }
}
