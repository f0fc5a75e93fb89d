/*
 * Shows bill settings: the constructor binds the page to the shared view model from App.Locator
 * and logs any setup failure to telemetry instead of throwing, and each appearance triggers the
 * view model's async refresh.
 */
namespace DALSALIN.MAUI.Views;

using Microsoft.Maui.Controls.Xaml;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;

/// <summary>
/// The bill settings page.
/// </summary>
public partial class BillSettingsPage : BaseContentPage
{
    BillSettingsViewModel billSettingsViewModel;

    /// <summary>
    /// Initializes a new instance of the <see cref="BillSettingsPage"/> class.
    /// </summary>
    public BillSettingsPage()
    {
        try
        {
            this.InitializeComponent();
            this.CurrentNavIcon = NavigationBarIconType.MyAccount;
            this.billSettingsViewModel = App.Locator.BillSettingsViewModel;
            this.BindingContext = this.billSettingsViewModel;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), ".ctor");
        }
    }

    /// <summary>
    /// Declared async void because the overridden method returns void; the base call runs first,
    /// then the view model's work is awaited.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await billSettingsViewModel.OnAppearingAsync();
    }
}
