/*
 * Lets the user choose one of three start-service options and records the choice on a view model
 * taken from App.Locator. The constructor binds the page to that view model, loads its content
 * item and sets the option grids' screen-reader descriptions. Until an option is tapped, only the
 * gray Next button is visible. Each tap handler marks its own option selected, clears the other
 * two, sets the matching view-model flag, and restyles images, labels and backgrounds for the
 * current light or dark theme. Pressing back or leaving the page sets IsExistingAccountVisible on
 * the view model back to false.
 */
using DALSALIN.MAUI.Enums;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

public partial class StartServiceLandingPage : BaseContentPage
{
    /// <summary>
    /// The same instance is the BindingContext, and its IsOnlineAccount, IsExistingAccount and
    /// IsNewAccount flags carry the user's choice out of this page.
    /// </summary>
    StartServiceLandingPageViewModel startServiceLandingPageViewModel;

    /// <summary>
    /// These three fields track which grid is selected. All are false until the first tap, and
    /// after any tap exactly one is true.
    /// </summary>
    bool isStartService1Tapped;

    bool isStartService2Tapped;

    bool isStartService3Tapped;

    public StartServiceLandingPage()
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyAccount;

        startServiceLandingPageViewModel = App.Locator.StartServiceLandingPageViewModel;
        startServiceLandingPageViewModel.SitecoreContent = App.SitecoreContent?.StartSvcLandingPageItem;
        BindingContext = startServiceLandingPageViewModel;
        // The real Next button stays hidden until an option is tapped; the tap handlers swap it
        // in, and nothing here hides it again.
        btnNext.IsVisible = false;
        btnNextGray.IsVisible = true;
        // Reads SitecoreContent set just above, so it must run after that assignment; a null
        // StartSvcLandingPageItem leaves the descriptions blank.
        SetSemanticPropertiesToSeviceGrids();
    }

    /// <summary>
    /// Selects the first option. The other two handlers follow the same pattern, with the selected
    /// and unselected roles swapped.
    /// </summary>
    void OnStartService1Tapped(object sender, System.EventArgs e)
    {
        // Tapping the option that is already selected does nothing, so the styles are not applied
        // a second time.
        if (!isStartService1Tapped)
        {
            isStartService1Tapped = true;
            isStartService2Tapped = false;
            isStartService3Tapped = false;
            // Only the other two grids are cleared here; this grid's own background is set below
            // from the theme-specific colour.
            startService2.BackgroundColor = Colors.Transparent;
            startService3.BackgroundColor = Colors.Transparent;
            // The hints tell screen-reader users which grid is chosen and that the other two can
            // still be selected.
            SemanticProperties.SetHint(startService1, "selected");
            SemanticProperties.SetHint(startService2, "double tap to select");
            SemanticProperties.SetHint(startService3, "double tap to select");
            // Exactly one of the three view-model flags is true after this block, matching the
            // tapped grid.
            startServiceLandingPageViewModel.IsOnlineAccount = true;
            startServiceLandingPageViewModel.IsExistingAccount = false;
            startServiceLandingPageViewModel.IsNewAccount = false;
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            // Image styles are looked up in the application resources, while the colours below
            // come from this page's Resources, so each key has to resolve from its own dictionary.
            onlineAccountImg.Style = (Style)Application.Current.Resources["OnlineAccountSelectedStyle"];
            existingCustomerImg1.Style = (Style)Application.Current.Resources["OwnerCircleImgStyle"];
            existingCustomerImg2.Style = (Style)Application.Current.Resources["ExistingServiceIconStyle"];
            newServiceImg.Style = (Style)Application.Current.Resources["NewServiceUnSelectedStyle"];
            // The theme is read only when an option is tapped; the colours already applied are not
            // changed again until another option is tapped.
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                startService1.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
            }
            else
            {
                startService1.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["SubHeadlineTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                newServiceLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
            }
        }
    }

    /// <summary>
    /// Selects the second option, mirroring the first handler.
    /// </summary>
    void OnStartService2Tapped(object sender, System.EventArgs e)
    {
        if (!isStartService2Tapped)
        {
            isStartService1Tapped = false;
            isStartService2Tapped = true;
            isStartService3Tapped = false;
            startService1.BackgroundColor = Colors.Transparent;
            startService3.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(startService2, "selected");
            SemanticProperties.SetHint(startService1, "double tap to select");
            SemanticProperties.SetHint(startService3, "double tap to select");
            startServiceLandingPageViewModel.IsOnlineAccount = false;
            startServiceLandingPageViewModel.IsExistingAccount = true;
            startServiceLandingPageViewModel.IsNewAccount = false;
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            // This option uses two images, and both switch to their selected styles together.
            existingCustomerImg1.Style = (Style)Application.Current.Resources["OwnerCircleImgSelectedStyle"];
            existingCustomerImg2.Style = (Style)Application.Current.Resources["ExistingAccountSelectedStyle"];
            onlineAccountImg.Style = (Style)Application.Current.Resources["OnlineAccountUnselectedStyle"];
            newServiceImg.Style = (Style)Application.Current.Resources["NewServiceUnSelectedStyle"];
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                startService2.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
            }
            else
            {
                startService2.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["SubHeadlineTextColor"];
                newServiceLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
            }
        }
    }

    /// <summary>
    /// Selects the third option, mirroring the first handler.
    /// </summary>
    void OnStartService3Tapped(object sender, System.EventArgs e)
    {
        if (!isStartService3Tapped)
        {
            isStartService1Tapped = false;
            isStartService2Tapped = false;
            isStartService3Tapped = true;
            startService1.BackgroundColor = Colors.Transparent;
            startService2.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(startService3, "selected");
            SemanticProperties.SetHint(startService1, "double tap to select");
            SemanticProperties.SetHint(startService2, "double tap to select");
            startServiceLandingPageViewModel.IsOnlineAccount = false;
            startServiceLandingPageViewModel.IsExistingAccount = false;
            startServiceLandingPageViewModel.IsNewAccount = true;
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            newServiceImg.Style = (Style)Application.Current.Resources["NewServiceSelectedStyle"];
            onlineAccountImg.Style = (Style)Application.Current.Resources["OnlineAccountUnselectedStyle"];
            existingCustomerImg1.Style = (Style)Application.Current.Resources["OwnerCircleImgStyle"];
            existingCustomerImg2.Style = (Style)Application.Current.Resources["ExistingServiceIconStyle"];
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                startService3.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
            }
            else
            {
                startService3.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                newServiceLbl.TextColor = (Color)Resources["SubHeadlineTextColor"];
            }
        }
    }

    /// <summary>
    /// Each description is the option title and its text joined by a space, so title "A" and text
    /// "B" give "A B". With no content item, each description becomes a single space.
    /// </summary>
    void SetSemanticPropertiesToSeviceGrids()
    {
        SemanticProperties.SetDescription(startService1, $"{startServiceLandingPageViewModel.SitecoreContent?.StartSvcOption1Title} {startServiceLandingPageViewModel.SitecoreContent?.StartSvcOption1Desc}");
        SemanticProperties.SetDescription(startService2, $"{startServiceLandingPageViewModel.SitecoreContent?.StartSvcOption2Title} {startServiceLandingPageViewModel.SitecoreContent?.StartSvcOption2Desc}");
        SemanticProperties.SetDescription(startService3, $"{startServiceLandingPageViewModel.SitecoreContent?.StartSvcOption3Title} {startServiceLandingPageViewModel.SitecoreContent?.StartSvcOption3Desc}");
    }

    /// <summary>
    /// Adds nothing beyond the base behaviour.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    /// <summary>
    /// Clears IsExistingAccountVisible before the default back handling decides whether to leave
    /// the page.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        startServiceLandingPageViewModel.IsExistingAccountVisible = false;
        return base.OnBackButtonPressed();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // This runs on every way of leaving the page, not only the back button, so the flag is
        // cleared even when the back-button path is skipped.
        startServiceLandingPageViewModel.IsExistingAccountVisible = false;
    }

}
