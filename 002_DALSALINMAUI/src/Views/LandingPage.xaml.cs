/*
 * Code-behind for the home landing page. It binds the shared landing view model from App.Locator
 * and fills the outage map with events that view model picks through the outages view model. It
 * also shows or hides a storm alert accordion from the outage-map content item. That alert is
 * refreshed on each appearance and whenever a SitecoreContentServiceHomePage message arrives. It
 * also runs a gas leak popup that hides the map from screen readers while open. Most steps log
 * exceptions to App.Telemetry instead of throwing.
 */
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using Microsoft.Maui.Devices;
using CommunityToolkit.Mvvm.Messaging;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.ViewModels;
using DALSALIN.MAUI.Helpers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Graphics.Converters;

namespace DALSALIN.MAUI.Views;

public partial class LandingPage : BaseContentPage
{
    /// <summary>
    /// Not readonly because AlertBGColor reassigns it from the locator each time it runs.
    /// </summary>
    private LandingViewModel _landingViewModel;
    private readonly OutagesViewModel _outagesViewModel;
    protected IDalsalinNavigationService navigationService;
    protected IDialogService dialogService;
    public LandingPage()
    {
        try
        {
            InitializeComponent();
            CurrentNavIcon = NavigationBarIconType.Home;
            _landingViewModel = App.Locator.LandingViewModel;
            BindingContext = _landingViewModel;
            if (_landingViewModel != null)
            {
                _landingViewModel.SitecoreContent = App.SitecoreContent?.HomePageItem;
            }

            _outagesViewModel = App.Locator.OutagesViewModel;
            // The weak messenger holds this page as recipient without keeping it alive, so the
            // alert is re-evaluated whenever new home page content is announced.
            WeakReferenceMessenger.Default.Register<SitecoreContentServiceHomePage>(this, async (r, m) =>
            {
                StormLandingAlert();
            });
            outageMap.ZoomControlsEnabled = false;
            outageMap.CurrentLocationControlEnabled = false;
        }
        catch (Exception ex)
        {
            // Any failure above is only logged, so the page can be left partly set up, for example
            // with no messenger registration.
            App.Telemetry.Error(ex, GetType(), ".ctor");
        }
    }
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
    }
    public void StormLandingAlert()
    {
        try
        {
            // The alert shows only when ShowLandingAlert is exactly "1"; a missing item, an empty
            // value or something like "0" or "true" hides it.
            if (!string.IsNullOrEmpty(App.SitecoreOutageMapItem?.ShowLandingAlert) && App.SitecoreOutageMapItem.ShowLandingAlert.Equals("1"))
            {
                StormLandingAccordion.IsVisible = true;
                StormLandingAccordion.Title = App.SitecoreOutageMapItem.AlertLandingTitle;
                htmlData.Html = App.SitecoreOutageMapItem.AlertLandingText;
                // The header color string is parsed by MAUI's converter, e.g. "#FF0000". An
                // unparseable value throws into the catch after visibility, title and HTML are
                // already set.
                StormLandingAccordion.HeaderBackgroundColor = (Color)new ColorTypeConverter().ConvertFromInvariantString(App.SitecoreOutageMapItem.AlertLandingHeaderColor);
            }
            else
                StormLandingAccordion.IsVisible = false;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(StormLandingAlert));
        }
    }

    protected override async void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            await _landingViewModel.OnAppearingAsync();

            await Task.Delay(1000); // Await action that is being taken by ViewModel, giving the Task time to complete before populating points
            await outageMap.SetOutages(_landingViewModel.GetCurrentOutageTypeMapEvents(_outagesViewModel), null, false);

            // The map is re-centred on the default location on every appearance, after the outage
            // points are placed.
            SetMapToDefaultLocation(outageMap, null);
            outageMap.ZoomControlsEnabled = false;
            outageMap.CurrentLocationControlEnabled = false;
            outageMap.IsShowingUser = true;

            StormLandingAlert();
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(OnAppearing));
        }
    }
    public void htmllabel_Navigating(object sender, WebNavigatingEventArgs args)
    {
        if (args.Url.StartsWith("file://"))
        {
            return;
        }
        Launcher.OpenAsync(args.Url);
        args.Cancel = true;
    }
    protected void btnGasLeak_Click(object sender, EventArgs e)
    {
        // Showing the popup moves screen reader focus to it and hides the map content from the
        // accessibility tree; btnOk_Click reverses both.
        frGasLeakPopup.IsVisible = true;
        frGasLeakPopup.SetSemanticFocus();
        AutomationProperties.SetExcludedWithChildren(mapcontentview, true);
    }
    protected void btnOk_Click(object sender, EventArgs e)
    {
        frGasLeakPopup.IsVisible = false;
        mapcontentview.SetSemanticFocus();
        AutomationProperties.SetExcludedWithChildren(mapcontentview, false);
        AutomationProperties.SetIsInAccessibleTree(mapcontentview, true);
    }
    private void StormOutageAccordion_AccordionClickEvent(object sender, EventArgs e)
    {       
        if (StormLandingAccordion.IsOpen)
        {
            // The height comes from a content string; a null value converts to 0.
            htmllabel.HeightRequest = Convert.ToDouble(App.SitecoreOutageMapItem.LandingAlertHeight);
            AlertBGColor();
        } 
        else
            StormLandingAccordion.BackgroundColor = Colors.Transparent;
    }
    public void AlertBGColor()
    {
        // Re-reads the view model from the locator before using its color converter on the header
        // color.
        _landingViewModel = App.Locator.LandingViewModel;
        Color UITextColor = _landingViewModel.UIColorConverters(App.SitecoreOutageMapItem.AlertLandingHeaderColor);
        StormLandingFrameLayer.BackgroundColor = UITextColor;
    }
    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the page's default back navigation
        // does not run.
        App.Locator.CloseApplication?.closeApplication();
        return true; // true prevents the app from closing
    }

    public async void outageMap_MapClicked(object sender, Microsoft.Maui.Controls.Maps.MapClickedEventArgs e)
    {
        mapcontentview.SetSemanticFocus();
        await App.Locator.NavigationService.NavigateToAsync("OutagesPage");
    }
    /// <summary>
    /// Unlike the parameterless constructor, this one has no try/catch, registers no message
    /// handler and leaves the map control settings untouched.
    /// </summary>
    public LandingPage(IDalsalinNavigationService navigationService, string destinationPage = null)
    {
        InitializeComponent();
        this.navigationService = App.Locator.NavigationService;
        CurrentNavIcon = NavigationBarIconType.Home;
        _landingViewModel = App.Locator.LandingViewModel;
        _landingViewModel.SitecoreContent = App.SitecoreContent?.HomePageItem;
        BindingContext = _landingViewModel;
        _landingViewModel.DestinationPage = destinationPage;
    }

    /// <summary>
    /// Reached by navigation with the page to open after sign-in.
    /// </summary>
    public LandingPage(string destinationPage) : this()
    {
        // Runs after the parameterless constructor, so the view model is already set unless the
        // locator returned null.
        _landingViewModel.DestinationPage = destinationPage;
    }

    public LandingPage(Models.NavigationInfo navigationInfo) : this(navigationInfo.DestinagePage)
    {
        // Replaces the Home icon set by the chained constructor with the caller's selected bar
        // icon.
        CurrentNavIcon = navigationInfo.SelectedBarIcon;
    }
}
