/*
 * Binds the page to a view model from App.Locator and loads it with the chosen premises' move-in
 * date, account number, allowed start-date range and premise ID. Each time the page appears, the
 * view model reloads, the verified date and form validity are reset, and a default date is picked.
 * Errors in the constructor and in picking the default date go to telemetry.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Helpers;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.ViewModels;
using Button = Microsoft.Maui.Controls.Button;
using Picker = Microsoft.Maui.Controls.Picker;

namespace DALSALIN.MAUI.Views;

public partial class StartDateChangePage : BaseContentPage
{
    private StartDateChangeViewModel startDateChangeViewModel;
    public StartDateChangePage(Models.ManagePremises managePremises)
	{
        try
        {
            InitializeComponent();
            CurrentNavIcon = NavigationBarIconType.MyAccount;
            startDateChangeViewModel = App.Locator.StartDateChangeViewModel;
            BindingContext = startDateChangeViewModel;
            startDateChangeViewModel.ExistingDate = managePremises.MoveInDate;
            startDateChangeViewModel.AccountNumber = managePremises.AccountNumber;
            startDateChangeViewModel.CurrentDate = "Current Start Service Date:" + managePremises.MoveInDate;
            startDateChangeViewModel.ChangeStartServiceDateTo = DateTime.MinValue;
            startDateChangeViewModel.ChangeStartServiceDateFrom = DateTime.MinValue;
            startDateChangeViewModel.ChangeStartServiceDateTo = managePremises.ChangeStartDateTo;
            startDateChangeViewModel.ChangeStartServiceDateFrom = managePremises.ChangeStartDateFrom;
            startDateChangeViewModel.PremiseID = managePremises.PremiseID;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType());
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        await startDateChangeViewModel.OnLoadInitializerAsync(true);
        // These resets come after the awaited load, so whatever the load sets, the user starts
        // with no verified date and an invalid form.
        startDateChangeViewModel.VerifiedDate.Value = string.Empty;
        startDateChangeViewModel.IsFormValid = false;
        try
        {
            // If this throws, the error is logged and the page stays shown.
            startDateChangeViewModel.SetDefaultDate();
        }
        catch(Exception ex)
        {
            App.Telemetry.Error(ex, GetType());
        }
    }
}
