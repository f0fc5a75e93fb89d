/*
 * Drives the renewable-options start-date page by binding it to a view model from App.Locator and
 * linking that view model to a terms-and-conditions popup overlay. Each time the page appears, the
 * view model loads, its date form is reset, and the popup's accept and decline events are
 * subscribed. When the page disappears, those events are unsubscribed and the popup is hidden.
 * Accepting or declining sets one terms flag on the view model, chosen by the terms type carried
 * in the event arguments.
 */
namespace DALSALIN.MAUI.Views;

using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.ViewModels;
using System;

public partial class StartServiceStartDateRenewablePage : BaseContentPage
{
    /// <summary>
    /// Set once in the constructor. The page reads and writes this view model's popup and terms
    /// flags.
    /// </summary>
    private StartServiceStartDateRenewableViewModel startServiceStartDateRenewableViewModel;

    public StartServiceStartDateRenewablePage()
    {
        // A constructor failure is logged under ".ctor" rather than thrown, so the page object is
        // still created.
        try
        {
        CurrentNavIcon = NavigationBarIconType.MyAccount;

        startServiceStartDateRenewableViewModel = App.Locator.StartServiceStartDateRenewableViewModel;
        startServiceStartDateRenewableViewModel.CanVisisbleTermsAndConditionsPopup = false;

        // The binding context is set before InitializeComponent, so XAML bindings resolve against
        // the view model as the layout loads.
        BindingContext = startServiceStartDateRenewableViewModel;

        InitializeComponent();
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), ".ctor");
        }
    }

    /// <summary>
    /// Because this is async void, the try block is the only place that catches failures from the
    /// load or the reset.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            // Loading finishes first, so the reset below is applied to loaded data rather than
            // overwritten by a late load. (Waiting on it blocked the UI thread that its calls
            // return to.)
            await startServiceStartDateRenewableViewModel.OnLoadAsync();

            // The form is reset on every appearance: the verified date is cleared, the form is
            // marked invalid, and the default date is applied last.
            startServiceStartDateRenewableViewModel.VerifiedStartDate.Value = string.Empty;
            startServiceStartDateRenewableViewModel.IsFormValid = false;
            startServiceStartDateRenewableViewModel.SetDefaultDate();

            // Handlers are removed before they are added. If the page appears twice without
            // disappearing, each handler stays attached once instead of twice.
            termsAndConditionsPopupOverlay.PostiveButtonEventHandler -= TermsAndConditionsPostiveButtonHandler;
            termsAndConditionsPopupOverlay.NegativeButtonEventHandler -= TermsAndConditionsNegativeButtonHandler;

            termsAndConditionsPopupOverlay.PostiveButtonEventHandler += TermsAndConditionsPostiveButtonHandler;
            termsAndConditionsPopupOverlay.NegativeButtonEventHandler += TermsAndConditionsNegativeButtonHandler;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "OnAppearing");
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Hiding the popup and detaching its handlers keeps popup events from changing the view
        // model while the page is off screen.
        startServiceStartDateRenewableViewModel.CanVisisbleTermsAndConditionsPopup = false;
        termsAndConditionsPopupOverlay.PostiveButtonEventHandler -= TermsAndConditionsPostiveButtonHandler;
        termsAndConditionsPopupOverlay.NegativeButtonEventHandler -= TermsAndConditionsNegativeButtonHandler;

    }

    /// <summary>
    /// Acceptance sets a terms flag to true only when a purchase amount for that type is selected.
    /// With an empty or null amount, the flag keeps its value, and other types change nothing.
    /// </summary>
    private void TermsAndConditionsPostiveButtonHandler(object sender, Utilities.TermsAndConditionsEventArgs args)
    {
        startServiceStartDateRenewableViewModel.CanVisisbleTermsAndConditionsPopup = false;
        switch (args.TCType)
        {
            case TermsAndConditionsType.CarbonBalance:
                if (!string.IsNullOrEmpty(startServiceStartDateRenewableViewModel.SelectedPurchaseAmountForCarbonBalance))
                {
                    startServiceStartDateRenewableViewModel.IsCarbonBalanceTC = true;
                }
                break;
            case TermsAndConditionsType.GreenPower:
                if (!string.IsNullOrEmpty(startServiceStartDateRenewableViewModel.SelectedPurchaseAmountForGreenPower))
                {
                    startServiceStartDateRenewableViewModel.IsGreenPowerTC = true;
                }
                break;
            case TermsAndConditionsType.RenewableNaturalGas:
                if (!string.IsNullOrEmpty(startServiceStartDateRenewableViewModel.SelectedPurchaseAmountForNaturalGas))
                {
                    startServiceStartDateRenewableViewModel.IsNaturalGasTC = true;
                }
                break;
            case TermsAndConditionsType.SolarChoice:
                if (!string.IsNullOrEmpty(startServiceStartDateRenewableViewModel.SelectedPurchaseAmountForSolarPower))
                {
                    startServiceStartDateRenewableViewModel.IsSolarPowerTC = true;
                }
                break;
        }
    }

    /// <summary>
    /// Declining clears the matching terms flag without checking any purchase amount.
    /// </summary>
    private void TermsAndConditionsNegativeButtonHandler(object sender, Utilities.TermsAndConditionsEventArgs args)
    {
        startServiceStartDateRenewableViewModel.CanVisisbleTermsAndConditionsPopup = false;
        switch (args.TCType)
        {
            case TermsAndConditionsType.CarbonBalance:
                startServiceStartDateRenewableViewModel.IsCarbonBalanceTC = false;
                break;
            case TermsAndConditionsType.GreenPower:
                startServiceStartDateRenewableViewModel.IsGreenPowerTC = false;
                break;
            case TermsAndConditionsType.RenewableNaturalGas:
                startServiceStartDateRenewableViewModel.IsNaturalGasTC = false;
                break;
            case TermsAndConditionsType.SolarChoice:
                startServiceStartDateRenewableViewModel.IsSolarPowerTC = false;
                break;
        }
    }

}
