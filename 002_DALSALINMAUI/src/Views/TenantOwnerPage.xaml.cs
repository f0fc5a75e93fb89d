/*
 * Lets the user choose between tenant and owner and only then continue. The constructor binds the
 * page to the view model from App.Locator, sets IsOwner to false and shows the grey Next button in
 * place of the active one. Each tap handler restyles both choice panels from page resources for
 * the current light or dark theme, writes IsOwner and swaps in the active Next button. Two flags
 * make a repeat tap on the current choice do nothing.
 */
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;
using DALSALIN.MAUI.Enums;
using Microsoft.Maui.Controls;
using Application = Microsoft.Maui.Controls.Application;

namespace DALSALIN.MAUI.Views;

#region Class TenantOwnerPage
public partial class TenantOwnerPage : BaseContentPage
{
    TenantOwnerViewModel tenantOwnerViewModel;

    /// <summary>
    /// Only the flag of the current choice is true. Each handler clears the other flag, so
    /// switching back and forth restyles on every switch.
    /// </summary>
    bool isOwnerTappedAlready, isTenantTappedAleardy;

    #region Constructor

    public TenantOwnerPage()
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.MyAccount;
        tenantOwnerViewModel = App.Locator.TenantOwnerViewModel;
        BindingContext = tenantOwnerViewModel;
        // IsOwner is set explicitly here rather than left at whatever value the view model
        // returned by the locator holds.
        tenantOwnerViewModel.IsOwner = false;
        // The active Next button stays hidden until either option is tapped.
        btnNext.IsVisible = false;
        btnNextgrey.IsVisible = true;

        isTenantTappedAleardy = false;
        isOwnerTappedAlready = false;
    }
    #endregion

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    private void OnTenantTapped(object sender, EventArgs e)
    {
        if (!isTenantTappedAleardy)
        {
            isOwnerTappedAlready = false;

            grdOwner.BackgroundColor = Colors.Transparent;
            // The theme is read at tap time, so changing the theme later does not restyle an
            // option that is already selected.
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {

                grdTenant.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                tenantDec1Label.TextColor = (Color)Resources["HeadlineSelectedDarkTextColor"];
                ownerDec1Label.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];
            }

            else
            {
                grdTenant.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                tenantDec1Label.TextColor = (Color)Resources["SubHeadlineTextColor"];
                ownerDec1Label.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
            }

            // The owner side has two images (circle and icon) to reset, while the tenant side has
            // one.
            tenantImage.Style = (Style)Resources["TenantImgStyleSelected"];
            ownerCircleImage.Style = (Style)Resources["OwnerCircleImgStyle"];
            ownerImage.Style = (Style)Resources["OwnerImgStyle"];
            tenantOwnerViewModel.IsOwner = false;
            btnNext.IsVisible = true;
            btnNextgrey.IsVisible = false;
            isTenantTappedAleardy = true;
        }
    }


    private void OnOwnerTapped(object sender, EventArgs e)
    {
        if (!isOwnerTappedAlready)
        {
            isTenantTappedAleardy = false;
            grdTenant.BackgroundColor = Colors.Transparent;
            if (Application.Current.RequestedTheme == AppTheme.Dark)
            {
                grdOwner.BackgroundColor = (Color)Resources["AddressSelectedDarkBackgroundColor"];
                ownerDec1Label.TextColor =(Color)Resources["HeadlineSelectedDarkTextColor"];
                tenantDec1Label.TextColor = (Color)Resources["HeadlineUnSelectedDarkTextColor"];

            }

            else
            {
                grdOwner.BackgroundColor = (Color)Resources["AddressSelectedBackgroundColor"];
                ownerDec1Label.TextColor = (Color)Resources["SubHeadlineTextColor"];
                tenantDec1Label.TextColor = (Color)Resources["SubHeadlineUnselectedTextColor"];
            }

            ownerCircleImage.Style = (Style)Resources["OwnerCircleImgStyleSelected"];
            ownerImage.Style = (Style)Resources["OwnerImgStyleSelected"];
            tenantImage.Style = (Style)Resources["TenantImgStyle"];
            // The selection reaches the view model only through IsOwner.
            tenantOwnerViewModel.IsOwner = true;
            btnNext.IsVisible = true;
            btnNextgrey.IsVisible = false;
            isOwnerTappedAlready = true;

        }
    }

}
#endregion
