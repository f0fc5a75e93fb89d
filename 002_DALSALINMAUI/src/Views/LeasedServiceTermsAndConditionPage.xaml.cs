/*
 * Shows the leased-service terms page and links its popup and back-button behaviour to a view
 * model taken from App.Locator. The constructor fills that view model with StartServiceManager's
 * leased-services screen data, sets its starting flags, and binds the page's
 * CanHideOrDisableBackButton to the view model's CanHideBackButton. While the page is visible, the
 * popup's positive and negative buttons hide the popup and set whether the terms were accepted.
 * Once the bound flag turns true, the navigation back button is removed and hardware back presses
 * are swallowed.
 */
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;

/// <summary>
/// Leased Services Terms And Condition Page
/// </summary>
public partial class LeasedServiceTermsAndConditionPage : BaseContentPage
{
    /// <summary>
    /// Defaults to false, and each change runs OnBackButtonVisibilityUpdate.
    /// </summary>
    public static readonly BindableProperty CanHideOrDisableBackButtonProperty =
         BindableProperty.Create(nameof(CanHideOrDisableBackButton), typeof(bool), typeof(LeasedServiceTermsAndConditionPage), defaultValue: false, defaultBindingMode: BindingMode.Default, propertyChanged: OnBackButtonVisibilityUpdate);
    /// <summary>
    /// hide or disable the back button
    /// </summary>
    public bool CanHideOrDisableBackButton
    {
        get => (bool)GetValue(CanHideOrDisableBackButtonProperty);
        set => SetValue(CanHideOrDisableBackButtonProperty, value);
    }

    private LeasedServiceTermsAndConditionViewModel leasedServiceTermsAndConditionViewModel;
    public LeasedServiceTermsAndConditionPage()
    {
        InitializeComponent();

        CurrentNavIcon = NavigationBarIconType.MyAccount;
        leasedServiceTermsAndConditionViewModel = App.Locator.LeasedServiceTermsAndConditionViewModel;
        BindingContext = leasedServiceTermsAndConditionViewModel;

        leasedServiceTermsAndConditionViewModel.InitializeWithData(StartServiceManager.Instance.LeasedServicesScreenData);
        // Starting state: submit enabled, back button shown, popup hidden.
        leasedServiceTermsAndConditionViewModel.CanEnableSubmitButton = true;
        leasedServiceTermsAndConditionViewModel.CanHideBackButton = false;
        leasedServiceTermsAndConditionViewModel.CanVisibleTermsAndConditionsPopup = false;

        // The binding path resolves against the BindingContext set above, so this must come after
        // that assignment.
        SetBinding(CanHideOrDisableBackButtonProperty, new Binding(nameof(leasedServiceTermsAndConditionViewModel.CanHideBackButton)));
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Detaching first keeps exactly one subscription per handler if OnAppearing runs twice
        // without OnDisappearing in between.
        termsAndConditionsPopupOverlay.PostiveButtonEventHandler -= TermsAndConditionsPostiveButtonHandler;
        termsAndConditionsPopupOverlay.NegativeButtonEventHandler -= TermsAndConditionsNegativeButtonHandler;
        termsAndConditionsPopupOverlay.PostiveButtonEventHandler += TermsAndConditionsPostiveButtonHandler;
        termsAndConditionsPopupOverlay.NegativeButtonEventHandler += TermsAndConditionsNegativeButtonHandler;
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Detaching while hidden stops popup taps from changing the view model.
        termsAndConditionsPopupOverlay.PostiveButtonEventHandler -= TermsAndConditionsPostiveButtonHandler;
        termsAndConditionsPopupOverlay.NegativeButtonEventHandler -= TermsAndConditionsNegativeButtonHandler;
    }
    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the press as handled, so no back navigation happens.
        if (CanHideOrDisableBackButton)
        {
            return true;
        }
        return base.OnBackButtonPressed();
    }

    private void TermsAndConditionsPostiveButtonHandler(object sender, EventArgs args)
    {
        leasedServiceTermsAndConditionViewModel.CanVisibleTermsAndConditionsPopup = false;
        // Throws NullReferenceException if TypeOfLeaseAndCharge is null.
        leasedServiceTermsAndConditionViewModel.TypeOfLeaseAndCharge.IsTermsAndConditionsAccepted = true;

    }

    private void TermsAndConditionsNegativeButtonHandler(object sender, EventArgs args)
    {
        leasedServiceTermsAndConditionViewModel.CanVisibleTermsAndConditionsPopup = false;
        leasedServiceTermsAndConditionViewModel.TypeOfLeaseAndCharge.IsTermsAndConditionsAccepted = false;
    }
    private static void OnBackButtonVisibilityUpdate(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            // Only true acts here; a change to false leaves the navigation bar as it is.
            if ((bool)newValue)
            {
                if (bindable is LeasedServiceTermsAndConditionPage current)
                {
                    NavigationPage.SetHasBackButton(current, false);
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged rather than thrown out of the property-change callback.
            App.Telemetry.Error(ex, typeof(LeasedServiceTermsAndConditionPage), nameof(OnBackButtonVisibilityUpdate));
        }
    }
}
