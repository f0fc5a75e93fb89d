/*
 * Drives the page for adding details to a start-service account, using the view model from
 * App.Locator as its binding context. Each time the page appears, it rebinds the SMS and e-bill
 * switches two-way, re-subscribes the terms-and-conditions popup handlers, attaches input
 * behaviors and asks the view model to check meter access and resume state. OnDisappearing undoes
 * all of this. The popup handlers either record acceptance or turn off the switch that opened the
 * popup, and leaving the page while the popup is showing counts as declining.
 */
using System;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;
public partial class StartServiceAccountAdditionsPage : BaseContentPage
{
    /// <summary>
    /// The view model every handler below reads and writes, so all form state changes go through
    /// this one instance.
    /// </summary>
    private StartServiceAccountAdditionsViewModel ssAccAdditionVm;
    public StartServiceAccountAdditionsPage()
	{
        // A failure in any step is caught here, which leaves the later steps, including the
        // binding context, unset.
        try
        {
            InitializeComponent();
            CurrentNavIcon = Enums.NavigationBarIconType.MyAccount;
            ssAccAdditionVm = App.Locator.StartServiceAccountAdditionsViewModel;
            BindingContext = ssAccAdditionVm;
        }
        catch (Exception ex)
        {
            string error = ex.Message;
        }
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Removing before adding leaves exactly one binding per switch, even when the page appears
        // several times.
        RemoveBindings();
        AddBindings();

        // Unsubscribing first means each handler is attached once, so one button press runs it
        // once even if OnAppearing repeats without OnDisappearing.
        termsAndConditionsPopupOverlay.PostiveButtonEventHandler -= TermsAndConditionsPostiveButtonHandler;
        termsAndConditionsPopupOverlay.NegativeButtonEventHandler -= TermsAndConditionsNegativeButtonHandler;
        termsAndConditionsPopupOverlay.PostiveButtonEventHandler += TermsAndConditionsPostiveButtonHandler;
        termsAndConditionsPopupOverlay.NegativeButtonEventHandler += TermsAndConditionsNegativeButtonHandler;

        // The empty-collection checks stop behaviors from stacking up. OnDisappearing clears every
        // collection, so each normal appearance adds the full set again, including both behaviors
        // on the email and phone-number entries.
        if (FirstNameEntry.Behaviors.Count == 0)
        {
            FirstNameEntry.Behaviors.Add(FirstNameTextChangedBehavior);
        }
        if(LastNameEntry.Behaviors.Count == 0) 
        {
            LastNameEntry.Behaviors.Add(LastNameTextChangedBehavior);
        }
        if (EmailEntry.Behaviors.Count == 0)
        {
            EmailEntry.Behaviors.Add(EmailTextChangedBehavior);
            EmailEntry.Behaviors.Add(EmailUnfocusedBehavior);
        }
        if (ConfirmEmailEntry.Behaviors.Count == 0)
        {
            ConfirmEmailEntry.Behaviors.Add(ConfirmEmailTextChangedBehaviour);
        }
        if (phoneTypePicker.Behaviors.Count == 0)
        {
            phoneTypePicker.Behaviors.Add(phoneTypeUnfocusedBehaviour);
        }
        if (phoneNumberEntry.Behaviors.Count == 0)
        {
            phoneNumberEntry.Behaviors.Add(phoneNumberTextChangedBehaviour);
            phoneNumberEntry.Behaviors.Add(PhoneNumberFormatBehavior);
        }
        if (PhoneNumExtnEntry.Behaviors.Count == 0)
        {
            PhoneNumExtnEntry.Behaviors.Add(PhoneNumExtnTextChangedBehaviour);
        }

        ssAccAdditionVm.CheckIsElectricReconnectMeterAccess();
        // Not awaited; it jumps to finalStep without animation.
        scrollView.ScrollToAsync(finalStep, ScrollToPosition.Start, false);

        ssAccAdditionVm.IsApplicationResumed();
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // A popup still open when the page is left is rolled back the same way as the negative
        // button.
        if(ssAccAdditionVm.IsTermsAndConditionPopUpVisible)
        {
            ssAccAdditionVm.IsTermsAndConditionPopUpVisible = false;
            switch (ssAccAdditionVm.CurrentTermsAndConditionsType)
            {
                case Enums.TermsAndConditionsType.StartServiceTextSMS:
                    ssAccAdditionVm.AccountsServiceSMSTermsAcceptedDate = string.Empty;
                    ssAccAdditionVm.SMSAccountService = false;
                    break;
                case Enums.TermsAndConditionsType.StartServiceEbill:
                    ssAccAdditionVm.IsEbillingSelected = false;
                    break;
                default:
                    break;
            }
        }
        termsAndConditionsPopupOverlay.PostiveButtonEventHandler -= TermsAndConditionsPostiveButtonHandler;
        termsAndConditionsPopupOverlay.NegativeButtonEventHandler -= TermsAndConditionsNegativeButtonHandler;
        RemoveBindings();
        // Clearing these makes the empty-collection checks in OnAppearing pass on the next
        // appearance.
        FirstNameEntry.Behaviors.Clear();
        LastNameEntry.Behaviors.Clear();
        EmailEntry.Behaviors.Clear();
        ConfirmEmailEntry.Behaviors.Clear();
        phoneTypePicker.Behaviors.Clear();
        phoneNumberEntry.Behaviors.Clear();
        PhoneNumExtnEntry.Behaviors.Clear();

    }
    private void AddBindings()
    {
        // Two-way binding lets a toggle write to the view model, and the handlers that set these
        // properties to false flip the switches back off.
        SMSAccountServiceSwitch.SetBinding(Switch.IsToggledProperty, new Binding($"{nameof(ssAccAdditionVm.SMSAccountService)}", BindingMode.TwoWay));
        ebillSwitch.SetBinding(Switch.IsToggledProperty, new Binding($"{nameof(ssAccAdditionVm.IsEbillingSelected)}", BindingMode.TwoWay));
    }
    private void RemoveBindings()
    {
        // Errors here go to telemetry under this method's name instead of interrupting page
        // transitions.
        try
        {
            SMSAccountServiceSwitch.RemoveBinding(Switch.IsToggledProperty);
            ebillSwitch.RemoveBinding(Switch.IsToggledProperty);
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), "RemoveBindings");
        }
        
    }
    private void TermsAndConditionsPostiveButtonHandler(object sender, Utilities.TermsAndConditionsEventArgs args)
    {
        ssAccAdditionVm.IsTermsAndConditionPopUpVisible = false;
        switch (args.TCType)
        {
            case Enums.TermsAndConditionsType.StartServiceTextSMS:
                // Stores local time with its UTC offset: year-month-day, a literal T, time to the
                // second, then an offset such as +05:30.
                ssAccAdditionVm.AccountsServiceSMSTermsAcceptedDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
                break;
            case Enums.TermsAndConditionsType.StartServiceEbill:
                // The property name is passed as a string, built with nameof, so the view model
                // can tell which preference triggered the check.
                ssAccAdditionVm.CheckStatusOfBillingPreference($"{nameof(ssAccAdditionVm.IsEbillingSelected)}");
                break;
        }
    }
    /// <summary>
    /// Declining clears any SMS acceptance timestamp and switches the matching option off.
    /// </summary>
    private void TermsAndConditionsNegativeButtonHandler(object sender, Utilities.TermsAndConditionsEventArgs args)
    {
        ssAccAdditionVm.IsTermsAndConditionPopUpVisible = false;
        switch (args.TCType)
        {
            case Enums.TermsAndConditionsType.StartServiceTextSMS:
                ssAccAdditionVm.AccountsServiceSMSTermsAcceptedDate = string.Empty;
                ssAccAdditionVm.SMSAccountService = false;
                break;
            case Enums.TermsAndConditionsType.StartServiceEbill:
                ssAccAdditionVm.IsEbillingSelected = false;
                break;
        }
    }
    private void Relationship_picker_SelectedIndexChanged(object sender, EventArgs e)
    {
        Picker picker = (Picker)sender;
        // An index of -1 means nothing is selected, so the view model is told only about a real
        // choice.
        if (picker.SelectedIndex != -1)
        {
            ssAccAdditionVm.OnRelationshipSelected();
        }
    }
    
}
