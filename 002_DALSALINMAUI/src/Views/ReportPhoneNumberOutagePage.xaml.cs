/*
 * A phone-number outage report page that takes its view model from App.Locator, resets it and
 * binds to it. One constructor starts a non-anonymous report for a selected usage point; the other
 * stores legacy verified-address data. On each appearance it refreshes the report UI, loads phone
 * numbers only when an auth token exists, marks the report anonymous when the address data carries
 * a session id, and hides the manual number entry. Checking a radio button copies that number into
 * the view model, or, for the "other" option, clears it and shows the entry.
 */
using DALSALIN.MAUI.Behaviors.EventToCommand;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views;
public partial class ReportPhoneNumberOutagePage : BaseContentPage
{

    ReportOutagePhoneNumberViewModel reportOutagePhoneNumberViewModel;
    ProfileInfo profileInfo;

    public ReportPhoneNumberOutagePage(AccountNumberUsagePointMapper ActivitySelectedItem)
    {
        InitializeComponent();
        CurrentNavIcon = NavigationBarIconType.Outage;

        reportOutagePhoneNumberViewModel = App.Locator.ReportOutagePhoneNumberViewModel;
        // ResetPage is called before SelectedUsagePoint is assigned, so anything it resets cannot
        // overwrite that value.
        reportOutagePhoneNumberViewModel.ResetPage();
        BindingContext = reportOutagePhoneNumberViewModel;
        reportOutagePhoneNumberViewModel.SelectedUsagePoint = ActivitySelectedItem;

        // OnAppearing can still set this flag to true if VerifyAddressData holds a session id.
        reportOutagePhoneNumberViewModel.ISAnonymousReport = false;
    }

    public ReportPhoneNumberOutagePage(LegacyVerifyAddressInfo VerifyActivitySelectedItem)
    {
        // This constructor does not set CurrentNavIcon, and any failure is only written to the
        // console.
        try
        {
            InitializeComponent();
            reportOutagePhoneNumberViewModel = App.Locator.ReportOutagePhoneNumberViewModel;
            reportOutagePhoneNumberViewModel.ResetPage();
            BindingContext = reportOutagePhoneNumberViewModel;

            reportOutagePhoneNumberViewModel.VerifyAddressData = VerifyActivitySelectedItem;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        reportOutagePhoneNumberViewModel.ReportOutageUI();

        if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
        {
            reportOutagePhoneNumberViewModel.PhoneNumberListMethod();
        }

        // The null-conditional chain covers pages built with a usage point, where address data may
        // be absent.
        if (!string.IsNullOrEmpty(reportOutagePhoneNumberViewModel?.VerifyAddressData?.SessionId))
        {
            reportOutagePhoneNumberViewModel.ISAnonymousReport = true;
        }
        // The manual entry is hidden on every appearance, even if "other" was checked before.
        contactNumber.IsVisible = false;
    }

    private void RadioButton_OnCheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        try
        {
            var radioBtn = sender as RadioButton;
            // The event also fires when a button is unchecked; only the newly checked button is
            // handled.
            if (radioBtn != null && radioBtn.IsChecked)
            {
                var listOfNumbers = radioBtn.BindingContext as ListOfPhoneNumbers;
                // The "other" option is matched against a localized resource string, ignoring
                // case.
                if (listOfNumbers != null && listOfNumbers.Number.Equals(AppResources.OtherPhoneNumberMessage, StringComparison.OrdinalIgnoreCase))
                {
                    reportOutagePhoneNumberViewModel.PhoneNumber.Value = string.Empty;
                    contactNumber.IsVisible = true;
                }
                else
                {
                    reportOutagePhoneNumberViewModel.PhoneNumber.Value = listOfNumbers.Number;
                    contactNumber.IsVisible = false;
                }
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(RadioButton_OnCheckedChanged));
        }
    }
}
