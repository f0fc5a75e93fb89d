using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Views;

public partial class MoveServiceLanding : BaseContentPage
{
    #region - Privates -

    DALSALIN.MAUI.ViewModels.MoveServiceLandingViewModel moveServiceLandingViewModel { get; set; }
    /// <summary>
    /// Exactly one of these three flags is true once any option has been tapped. All three stay
    /// false until the first tap.
    /// </summary>
    private bool isOnMoveService1Tapped { get; set; }
    private bool isOnMoveService2Tapped { get; set; }
    private bool isOnMoveService3Tapped { get; set; }

    #endregion

    #region - Constructor -

    public MoveServiceLanding()
    {
        // A failure here is logged and swallowed, so the page can still open with no binding
        // context and the view model field left null.
        try
        {
            InitializeComponent();
            CurrentNavIcon = NavigationBarIconType.MyAccount;
            moveServiceLandingViewModel = App.Locator.MoveServiceLandingViewModel;
            BindingContext = moveServiceLandingViewModel;
            // The gray Next button stands in until an option is chosen. No path hides the real
            // Next button again once it is shown.
            btnNext.IsVisible = false;
            btnNextGray.IsVisible = true;
            // Screen-reader descriptions are set once here. After that, the tap handlers change
            // only the hints.
            SetSemanticPropertiesToSeviceGrids();
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), ".ctor");
        }
    }
    #endregion

    #region - Events / Event-Handlers -

    /// <summary>
    /// Selects the online account option. The other two handlers mirror this one with their own
    /// indexes.
    /// </summary>
    void OnMoveService1Tapped(object sender, EventArgs e)
    {
        // Tapping the option that is already selected does nothing, so styles and hints are not
        // reapplied.
        if (!isOnMoveService1Tapped)
        {
            isOnMoveService1Tapped = true;
            isOnMoveService2Tapped = false;
            isOnMoveService3Tapped = false;
            // The tapped grid's own background is set below, in the theme branch. Only the other
            // two grids are cleared here.
            moveService2.BackgroundColor = Colors.Transparent;
            moveService3.BackgroundColor = Colors.Transparent;
            // Hints move with the selection, so exactly one grid announces "selected".
            SemanticProperties.SetHint(moveService1, "selected");
            SemanticProperties.SetHint(moveService2, "double tap to select");
            SemanticProperties.SetHint(moveService3, "double tap to select");
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            // The view model flags mirror the page flags, so exactly one is true after a tap.
            moveServiceLandingViewModel.IsOnlineAccount = true;
            moveServiceLandingViewModel.IsExistingAccount = false;
            moveServiceLandingViewModel.IsNewAccount = false;
            // Icon styles come from application-level resources, while the colors below come from
            // this page's resources. A key missing from either dictionary throws here.
            onlineAccountImg.Style = (Style)Application.Current.Resources["OnlineAccountSelectedStyle"];
            existingCustomerImg.Style = (Style)Application.Current.Resources["NewDALSALINServiceIconStyle"];
            newServiceImg.Style = (Style)Application.Current.Resources["DoNotDALSALINServiceIconStyle"];
            // The theme is read only at tap time. Switching theme later does not restyle the
            // current selection until a different option is tapped.
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                // Dark mode uses the Headline colour keys and light mode the SubHeadline keys.
                // Each branch sets the selected colour on the tapped option and the unselected
                // colour on the other two.
                moveService1.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
            }
            else
            {
                moveService1.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["SubHeadlineTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                newServiceLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
            }


        }
    }


    /// <summary>
    /// Selects the existing customer option. It follows the same order of steps as the first
    /// handler.
    /// </summary>
    void OnMoveService2Tapped(object sender, EventArgs e)
    {
        if (!isOnMoveService2Tapped)
        {
            isOnMoveService1Tapped = false;
            isOnMoveService2Tapped = true;
            isOnMoveService3Tapped = false;
            moveService1.BackgroundColor = Colors.Transparent;
            moveService3.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(moveService2, "selected");
            SemanticProperties.SetHint(moveService1, "double tap to select");
            SemanticProperties.SetHint(moveService3, "double tap to select");
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            moveServiceLandingViewModel.IsOnlineAccount = false;
            moveServiceLandingViewModel.IsExistingAccount = true;
            moveServiceLandingViewModel.IsNewAccount = false;
            existingCustomerImg.Style = (Style)Application.Current.Resources["NewDALSALINServiceIconSelectedStyle"];
            onlineAccountImg.Style = (Style)Application.Current.Resources["OnlineAccountUnselectedStyle"];
            newServiceImg.Style = (Style)Application.Current.Resources["DoNotDALSALINServiceIconStyle"];
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                moveService2.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
            }
            else
            {
                moveService2.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["SubHeadlineTextColor"];
                newServiceLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
            }


        }

    }


    /// <summary>
    /// Selects the new service option. It follows the same order of steps as the first handler.
    /// </summary>
    void OnMoveService3Tapped(object sender, EventArgs e)
    {
        if (!isOnMoveService3Tapped)
        {
            isOnMoveService1Tapped = false;
            isOnMoveService2Tapped = false;
            isOnMoveService3Tapped = true;
            moveService1.BackgroundColor = Colors.Transparent;
            moveService2.BackgroundColor = Colors.Transparent;
            SemanticProperties.SetHint(moveService3, "selected");
            SemanticProperties.SetHint(moveService1, "double tap to select");
            SemanticProperties.SetHint(moveService2, "double tap to select");
            btnNext.IsVisible = true;
            btnNextGray.IsVisible = false;
            moveServiceLandingViewModel.IsOnlineAccount = false;
            moveServiceLandingViewModel.IsExistingAccount = false;
            moveServiceLandingViewModel.IsNewAccount = true;
            newServiceImg.Style = (Style)Application.Current.Resources["DoNotDALSALINServiceIconSelectedStyle"];
            onlineAccountImg.Style = (Style)Application.Current.Resources["OnlineAccountUnselectedStyle"];
            existingCustomerImg.Style = (Style)Application.Current.Resources["NewDALSALINServiceIconStyle"];
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                moveService3.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
                newServiceLbl.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
            }
            else
            {
                moveService3.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                onlineAccountLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                existingCustomerLbl.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
                newServiceLbl.TextColor = (Color)Resources["SubHeadlineTextColor"];
            }


        }

    }

    #endregion
    #region - Methods/Helpers -

    /// <summary>
    /// Each description joins the option's title and its description text with one space.
    /// </summary>
    void SetSemanticPropertiesToSeviceGrids() {
        SemanticProperties.SetDescription(moveService1, $"{DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionOne} {DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionOneDescp}");
        SemanticProperties.SetDescription(moveService2, $"{DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionOne} {DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionOneDescp}");
        SemanticProperties.SetDescription(moveService3, $"{DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionThree} {DALSALIN.MAUI.Resx.AppResources.MoveServiceOptionThreeDescp}");

    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    protected override bool OnBackButtonPressed()
    {
        // The flag is cleared before the base handler runs, so it is already false whether or not
        // the back press is consumed.
        moveServiceLandingViewModel.IsExistingAccountVisible = false;
        return base.OnBackButtonPressed();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // The flag is cleared on every disappearance, including navigating forward, so the next
        // page sees it as false.
        moveServiceLandingViewModel.IsExistingAccountVisible = false;
    }

    #endregion
}
