/*
 * Backs the screen where an outage is reported by phone. Signed-in customers give a phone number;
 * anonymous reporters give a required contact number plus an optional text number and email. The
 * report is sent for either a chosen usage point or a verified address, and the reporter can then
 * subscribe to outage notifications. The caller sets SelectedUsagePoint or VerifyAddressData
 * first, and their setters fill CompleteAddress, AccountNumber and the session and transaction ids
 * that the send helpers read. ReportOutageUI picks the mode from whether an auth token exists.
 * OnPhoneNumberReportOutageClickedAsync, bound through TextChangeCommand, branches on that mode
 * and on the meter type, and both send helpers return false only when offline so the caller stops.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using DALSALIN.MAUI.Validations.Helpers;

namespace DALSALIN.MAUI.ViewModels;

/// <summary>
/// ReportOutagePhoneNumberViewModel
/// </summary>
public partial class ReportOutagePhoneNumberViewModel : ExtendedViewModelBase
{
    /// <summary>
    /// notificationOptIn
    /// </summary>
    private bool notificationOptIn;

    /// <summary>
    /// completeAddress
    /// </summary>
    private string completeAddress = string.Empty;

    /// <summary>
    /// addressID
    /// </summary>
    private string addressID = string.Empty;

    /// <summary>
    /// phonenumber
    /// </summary>
    private ValidatableObject<string> phoneNumber = new ValidatableObject<string>();

    /// <summary>
    /// contactnumber
    /// </summary>
    private ValidatableObject<string> contactNumber = new ValidatableObject<string>();

    /// <summary>
    /// phonenumberAnonymous
    /// </summary>
    private ValidatableObject<string> phoneNumberAnonymous = new ValidatableObject<string>();

    /// <summary>
    /// phoneNumberList
    /// </summary>
    private ObservableCollection<ListOfPhoneNumbers> phoneNumberList = new ObservableCollection<ListOfPhoneNumbers>();

    /// <summary>
    /// selectedUsagePoint
    /// </summary>
    private AccountNumberUsagePointMapper usageCompleteAddress;

    /// <summary>
    /// verifyaddressdata
    /// </summary>
    private LegacyVerifyAddressInfo verifyAddressData;

    private bool isTextNotificationAccepted;
    /// <summary>
    /// Service that files authenticated and unauthenticated outage reports and the notification
    /// subscriptions that follow them.
    /// </summary>
    private IOutageService outageService;
    private IAccountService accountService;
    /// <summary>
    /// Resolved from App.Locator in the constructor instead of being injected like the other
    /// services.
    /// </summary>
    private ICustomerService customerService;
    /// <summary>
    /// Supplies the formatted phone number validation rule shared by all three phone fields.
    /// </summary>
    private IHelper helper;
    /// <summary>
    /// Filled by the SelectedUsagePoint setter and sent with the authenticated report; set to empty
    /// when the usage point is cleared.
    /// </summary>
    private string accountNumber;

    /// <summary>
    /// isAnonymousReport
    /// </summary>
    private bool isAnonymousReport;

    /// <summary>
    /// sessionId
    /// </summary>
    private string sessionId;

    /// <summary>
    /// transactionId
    /// </summary>
    private string transactionId;

    /// <summary>
    /// Email
    /// </summary>
    private ValidatableObject<string> email = new ValidatableObject<string>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportOutagePhoneNumberViewModel" /> class.
    /// </summary>
    /// <param name="navigationService">
    ///     <see cref="IDalsalinNavigationService" />
    /// </param>
    /// <param name="dialogService">
    ///     <see cref="IDialogService" />
    /// </param>
    /// <param name="accountService">
    ///     <see cref="IAccountService" />
    /// </param>
    /// <param name="outageService">
    ///     <see cref="IOutageService" />
    /// </param>
    /// <param name="helper">
    ///     <see cref="IHelper" />
    /// </param>
    public ReportOutagePhoneNumberViewModel(
                                               IDalsalinNavigationService navigationService,
                                               IDialogService dialogService,
                                               IAccountService accountService,
                                               IOutageService outageService,
                                               IHelper helper)
    : base(navigationService, dialogService)
    {
        this.helper = helper;
        this.navigationService = navigationService;
        // CustomerService is read from the global locator, so App.Locator must already be set up
        // when this view model is built.
        this.customerService = App.Locator.CustomerService;
        this.accountService = accountService;
        this.outageService = outageService;
        // TextChangeCommand runs the whole report submission flow, not a per-keystroke handler.
        this.TextChangeCommand = new Command(async () => await this.OnPhoneNumberReportOutageClickedAsync());
        // Each field gets its rules here; ResetPage repeats this for the fresh objects it creates.
        this.AddValidationRulesToPhoneNumber(this.PhoneNumber);
        this.AddValidationRulesToContactNumber(this.ContactNumber);
        this.AddValidationRulesToPhoneNumberAnonymous(this.PhoneNumberAnonymous);
        this.AddValidationRulesToEmail();
        this.ValidatePhoneNumberCommand = new Command(this.OnPhoneNumberEditing);
        this.ValidateContactNumberCommand = new Command(this.OnContactNumberEditing);
        this.ValidatePhoneNumberAnonymousCommand = new Command(this.OnPhoneNumberAnonymousEditing);
        this.ValidateEmailEditingCommand = new Command(() => this.OnEmailEditing());
    }

    /// <summary>
    /// Gets or sets profileInfo
    /// </summary>
    public ProfileInfo CurrentProfile { get; set; }

    /// <summary>
    /// Gets or sets completeAddress
    /// </summary>
    public string CompleteAddress
    {
        get
        {
            return this.completeAddress;
        }

        set
        {
            this.SetProperty(ref this.completeAddress, value, "CompleteAddress");
        }
    }

    /// <summary>
    /// Gets or sets phoneNumberList
    /// </summary>
    public ObservableCollection<ListOfPhoneNumbers> PhoneNumberList
    {
        get
        {
            return this.phoneNumberList;
        }

        set
        {
            this.SetProperty(ref this.phoneNumberList, value, "PhoneNumberList");
        }
    }

    /// <summary>
    /// Gets or sets notificationOptIn
    /// </summary>
    public bool NotificationOptIn
    {
        get
        {
            return this.notificationOptIn;
        }

        set
        {
            this.SetProperty(ref this.notificationOptIn, value, "NotificationOptIn");

            // Turning text notifications on during an anonymous report pre-fills an empty text
            // number with the contact number, e.g. a blank text number and contact "(555)
            // 123-4567" leaves both as "(555) 123-4567". It reads the isAnonymousReport field, so
            // ISAnonymousReport must be set before this.
            if (value && isAnonymousReport
                && this.PhoneNumberAnonymous != null
                && string.IsNullOrEmpty(this.PhoneNumberAnonymous.Value)
                && !string.IsNullOrEmpty(this.contactNumber.Value))
            {
                this.PhoneNumberAnonymous.Value = this.contactNumber.Value;
            }
        }
    }

    /// <summary>
    /// Gets or sets ISAnonymousReport
    /// </summary>
    public bool ISAnonymousReport
    {
        get
        {
            return this.isAnonymousReport;
        }

        set
        {
            this.SetProperty(ref this.isAnonymousReport, value, "ISAnonymousReport");
        }
    }

    /// <summary>
    /// Gets or sets Email
    /// </summary>
    public ValidatableObject<string> Email
    {
        get
        {
            return this.email;
        }

        set
        {
            this.SetProperty(ref this.email, value, "Email");
        }
    }

    /// <summary>
    /// ReportOutageUI
    /// </summary>
    public void ReportOutageUI()
    {
        try
        {
            // A non-empty auth token selects the signed-in branch of the submit flow; no token
            // selects the anonymous branch with contact number and email.
            if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
            {
                this.ISAnonymousReport = false;
            }
            else
            {
                this.ISAnonymousReport = true;
            }

            // Opt-in starts off each time the screen is prepared; because the value is false, the
            // prefill in the setter does not run.
            this.NotificationOptIn = false;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(ReportOutageUI));
        }
    }

    /// <summary>
    /// Submits the outage. Signed-in, non-anonymous users need a valid PhoneNumber; everyone else
    /// needs a valid ContactNumber. In both branches an electric or combination meter is reported
    /// through SendOutageDetailsToServerAsync, a gas meter only shows the gas alert, and without a
    /// usage point the verified address is reported. The subscription check runs afterwards unless
    /// a send helper returned false.
    /// </summary>
    public async Task OnPhoneNumberReportOutageClickedAsync()
    {
        try
        {
            string deviceId;
            string parsedPhoneNumber;

            // Authenticated customers validation
            if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken) && !ISAnonymousReport)
            {
                // Validate Phone Number
                if (this.phoneNumber.IsValid == true)
                {
                    // Stays null on the gas path, which keeps the subscription call below from
                    // running.
                    deviceId = null;
                    parsedPhoneNumber = RegexPatternChecker.GetDigitsFromString(this.phoneNumber.Value);
                    // Shows the busy indicator; each send helper clears it on all of its paths,
                    // and the gas path clears it itself.
                    IsActivityInProgress = true;
                    if (SelectedUsagePoint != null)
                    {
                        // Electric and combination meters are reported against the usage point; a
                        // gas meter gets an alert instead and no report is sent.
                        if (SelectedUsagePoint.UsagePointValue.MeterType == (int)MeterType.Combination ||
                            SelectedUsagePoint.UsagePointValue.MeterType == (int)MeterType.Electric)
                        {
                            // False means there was no network: the offline alert has already been
                            // shown and nothing further runs.
                            if (!await this.SendOutageDetailsToServerAsync())
                            {
                                return;
                            }
                            // The usage point Id is the location the text subscription is tied to.
                            deviceId = SelectedUsagePoint.UsagePointValue.Id;
                        }
                        else if (SelectedUsagePoint.UsagePointValue.MeterType == (int)MeterType.Gas)
                        {
                            // Gas MeterType
                            await this.ShowAlertDialog(AppResources.GasNotification.Replace("\\n", "\n"), AppResources.GasTitle, AppResources.ExistingUserSignInParameter, async () => await NavigateToSigninAsync());
                            // No send helper ran on this path, so the busy indicator is reset
                            // here.
                            IsActivityInProgress = false;
                        }

                    }
                    else
                    {
                        // Without a usage point the location comes from VerifyAddressData, which
                        // must have been set; the signed-in user's phone digits are sent as the
                        // contact.
                        if (!await this.SendOutageVerifiedDetailsToServer(parsedPhoneNumber))
                        {
                            return;
                        }
                        // This is the same value the VerifyAddressData setter copied into
                        // AddressID.
                        deviceId = verifyAddressData.Id;
                    }

                    // Check if the user opted for text notifications
                    if (NotificationOptIn && !string.IsNullOrEmpty(deviceId))
                    {
                        // Subscribes with the signed-in user's email from App.UserEmail and the
                        // entered phone digits.
                        await outageService.SubscribeToNotificationsWithDeviceLocationIDAsync(deviceId, App.UserEmail, parsedPhoneNumber);
                    }
                }
                else
                {
                    // Runs the rules so the error message appears; nothing is sent.
                    this.phoneNumber.Validate();
                }

                // Returning here keeps the signed-in flow from falling through to the
                // contact-number checks below.
                return;
            }

            // Anonymous path, also taken when a token exists but ISAnonymousReport is true.
            // ContactNumber is required; the text number and email are optional.
            if (this.contactNumber.IsValid == true)
            {
                // In this branch parsedPhoneNumber ends up holding the location Id and deviceId
                // the text number digits, the reverse of the signed-in branch.
                parsedPhoneNumber = null;
                deviceId = string.Empty;
                string parsedContactNumber = RegexPatternChecker.GetDigitsFromString(this.contactNumber.Value);

                if (this.phoneNumberAnonymous != null)
                {
                    deviceId = RegexPatternChecker.GetDigitsFromString(this.phoneNumberAnonymous.Value);
                }

                // Shows the busy indicator; the helpers or the gas path below clear it.
                IsActivityInProgress = true;
                // Same meter split as the signed-in branch; SendOutageDetailsToServerAsync reads
                // its phone from the PhoneNumber field, not from ContactNumber.
                if (SelectedUsagePoint != null)
                {
                    if (SelectedUsagePoint.UsagePointValue.MeterType == (int)MeterType.Combination ||
                        SelectedUsagePoint.UsagePointValue.MeterType == (int)MeterType.Electric)
                    {
                        // False means offline; the alert was shown and the subscription step is
                        // skipped.
                        if (!await this.SendOutageDetailsToServerAsync())
                        {
                            return;
                        }
                        parsedPhoneNumber = SelectedUsagePoint.UsagePointValue.Id;
                    }
                    else if (SelectedUsagePoint.UsagePointValue.MeterType == (int)MeterType.Gas)
                    {
                        // Gas MeterType
                        await this.ShowAlertDialog(AppResources.GasNotification.Replace("\\n", "\n"), AppResources.GasTitle, AppResources.ExistingUserSignInParameter, async () => await NavigateToSigninAsync());
                        // No send helper ran on the gas path, so the busy indicator is reset here.
                        IsActivityInProgress = false;
                    }
                }
                else
                {
                    // The unauthenticated report carries the contact number digits with the
                    // session and transaction ids taken from VerifyAddressData.
                    if (!await this.SendOutageVerifiedDetailsToServer(parsedContactNumber))
                    {
                        return;
                    }
                    parsedPhoneNumber = verifyAddressData.Id;
                }

                // Subscribes when an email was typed, or when a text number exists, opt-in is on
                // and a location Id is known. For example, an email with opt-in off still
                // subscribes, passing an empty string for the text number.
                if (!string.IsNullOrEmpty(email.Value?.Trim()) || (!string.IsNullOrEmpty(deviceId?.Trim()) && NotificationOptIn && !string.IsNullOrEmpty(parsedPhoneNumber)))
                {
                    await outageService.SubscribeToNotificationsWithDeviceLocationIDAsync(parsedPhoneNumber, email.Value?.Trim(), NotificationOptIn ? deviceId : string.Empty);
                }
                return;
            }
            // Shows the contact number error; nothing is sent.
            this.contactNumber.Validate();
        }
        catch (Exception ex)
        {
            // Catches errors that the send helpers did not handle themselves, shows the generic
            // message and logs the error.
            await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
            App.Telemetry.Error(ex, GetType(), nameof(OnPhoneNumberReportOutageClickedAsync));
        }
    }

    /// <summary>
    /// OnEmailEditing
    /// </summary>
    public void OnEmailEditing()
    {
        // Null means the user has not typed anything yet, so no error is shown.
        if (Email.Value == null)
        {
            return;
        }

        // Trimmed before validating so leading or trailing spaces do not fail the pattern.
        Email.Value = Email.Value?.Trim();
        Email.Validate();
        // Email is optional. An empty value replaces the field with a fresh object, dropping the
        // error that the Validate call above may have set, and then re-adds the rules. The field
        // must be replaced first, because AddValidationRulesToEmail attaches rules to the current
        // Email.
        if (string.IsNullOrEmpty(Email.Value))
        {
            Email = new ValidatableObject<string>();
            this.AddValidationRulesToEmail();
        }
    }

    //Validate the regex pattern
    public void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string regexPatternToBeMatched)
    {
        // Appends to the existing rule list; callers clear the list first when rebuilding rules.
        fieldToBeValidated.Validations.Add(new RegexPatternMatchRule<string>
        {
            ValidationMessage = validationMessage,
            RegexPatternTobeMatched = regexPatternToBeMatched,
        });
    }

    /// <summary>
    /// SendOutageDetailsToServerAsync
    /// </summary>
    /// <returns>False when there was no network and nothing was sent.</returns>
    private async Task<bool> SendOutageDetailsToServerAsync()
    {
        try
        {
            // Being offline returns false so the submit flow stops. Every other outcome returns
            // true, including a failed report or a caught exception, since this method shows its
            // own alert.
            if (!NetworkHelper.hasNetworkAccess())
            {
                IsActivityInProgress = false;
                await this.ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return false;
            }

            // Reads the PhoneNumber field whichever branch of the submit flow called this method.
            string parsedPhoneNumber = RegexPatternChecker.GetDigitsFromString(this.phoneNumber.Value);
            // Needs a non-null SelectedUsagePoint, which the caller checks, and the AccountNumber
            // that its setter filled.
            bool result = await this.outageService.ReportAuthenticatedOutageAsync(this.accountNumber, this.SelectedUsagePoint.UsagePointValue, parsedPhoneNumber);
            IsActivityInProgress = false;
            if (result)
            {
                // The confirmation page receives the formatted two-line address.
                await this.navigationService.NavigateToAsync("ConfirmationOutagePage", this.CompleteAddress);
            }
            else
            {
                await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            IsActivityInProgress = false;
            App.Telemetry.Error(ex, GetType(), nameof(SendOutageDetailsToServerAsync));
            // Server code 204 shows the server's message, or the generic text, under the general
            // alert title, and its callback opens the confirmation page through
            // NavigateToSigninAsync. Any other HTTP error shows the phone number error.
            if (ex != null && ex.ErrorDetails?.Code == 204)
            {
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", Constants.AlertTitle, AppResources.OKParameter, async () => await NavigateToSigninAsync());
            }
            else
            {
                await this.ShowAlertDialog(AppResources.PhoneNumberError, Constants.AlertTitle, AppResources.OKParameter);
            }
        }
        catch (Exception ex)
        {
            // Non-HTTP failures clear the busy indicator, show the generic message and are logged.
            IsActivityInProgress = false;
            await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
            App.Telemetry.Error(ex, GetType(), nameof(SendOutageDetailsToServerAsync));
        }
        return true;
    }

    /// <summary>
    /// SendOutageVerifiedDetailsToServer
    /// </summary>
    /// <returns>False when there was no network and nothing was sent.</returns>
    private async Task<bool> SendOutageVerifiedDetailsToServer(string phonenumber)
    {
        try
        {
            // Being offline returns false; success, failure and every caught exception return
            // true.
            if (!NetworkHelper.hasNetworkAccess())
            {
                IsActivityInProgress = false;
                await this.ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return false;
            }

            // Uses the session Id and location Id from VerifyAddressData and the transactionId
            // field copied by its setter, so VerifyAddressData must be set before submitting.
            bool result = await this.outageService.ReportUnAuthenticatedOutageAsync(this.VerifyAddressData.SessionId, this.VerifyAddressData.Id, phonenumber, transactionId);
            IsActivityInProgress = false;
            if (result)
            {
                await this.navigationService.NavigateToAsync("ConfirmationOutagePage", this.CompleteAddress);
            }
            else
            {
                await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            IsActivityInProgress = false;
            App.Telemetry.Error(ex, GetType(), nameof(SendOutageVerifiedDetailsToServer));
            // Code 204 behaves as in SendOutageDetailsToServerAsync but uses the UserAlert title.
            // Other HTTP errors show the server's message, or the generic text when there is none.
            if (ex != null && ex.ErrorDetails?.Code == 204)
            {
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", Constants.UserAlert, AppResources.OKParameter, async () => await NavigateToSigninAsync());
            }
            else
            {
                await this.ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", "", "", null);
            }
        }
        catch (Exception ex)
        {
            IsActivityInProgress = false;
            // Non-HTTP failures show the phone number error here, the reverse of the choice the
            // authenticated helper makes.
            await this.ShowAlertDialog(AppResources.PhoneNumberError, "", "", null);
            App.Telemetry.Error(ex, GetType(), nameof(SendOutageVerifiedDetailsToServer));
        }
        return true;
    }

    /// <summary>
    /// Gets or sets transactionId
    /// </summary>
    public string TransactionID
    {
        get
        {
            return this.transactionId;
        }

        set
        {
            this.SetProperty(ref this.transactionId, value, "TransactionID");
        }
    }

    /// <summary>
    /// Gets or sets sessionId
    /// </summary>
    public string SessionID
    {
        get
        {
            return this.sessionId;
        }

        set
        {
            this.SetProperty(ref this.sessionId, value, "SessionID");
        }
    }

    /// <summary>
    /// Gets or sets addressId
    /// </summary>
    public string AddressID
    {
        get
        {
            return this.addressID;
        }

        set
        {
            this.SetProperty(ref this.addressID, value, "AddressID");
        }
    }

    /// <summary>
    /// Gets or sets SelectedUsagePoint
    /// </summary>
    public AccountNumberUsagePointMapper SelectedUsagePoint
    {
        get
        {
            return this.usageCompleteAddress;
        }

        set
        {
            // Whichever of SelectedUsagePoint and VerifyAddressData was set last decides
            // CompleteAddress.
            this.SetProperty(ref this.usageCompleteAddress, value, "SelectedUsagePoint");
            // Clearing the usage point also clears the address text and account number; ResetPage
            // relies on this.
            if (this.usageCompleteAddress == null)
            {
                this.CompleteAddress = string.Empty;
                this.AccountNumber = string.Empty;
            }
            else
            {
                // Splits at the first comma into two display lines, e.g. "12 Main St, Springfield
                // 12345" becomes "12 Main St" and "Springfield 12345". Any later commas stay in
                // line two.
                int commaLocation = value.UsagePointValue.CompleteAddress.IndexOf(',');
                if (commaLocation < 0)
                {
                    // With no comma the whole address becomes one trimmed line.
                    this.CompleteAddress = value.UsagePointValue.CompleteAddress.Trim();
                    this.AccountNumber = value.AccountNumber;
                    return;
                }

                string addressLineOne = value.UsagePointValue.CompleteAddress.Substring(0, commaLocation).Trim();
                string addressLineTwo = value.UsagePointValue.CompleteAddress.Substring(commaLocation + 1).Trim();
                this.CompleteAddress = addressLineOne + Environment.NewLine + addressLineTwo;
                this.AccountNumber = value.AccountNumber;
            }
        }
    }

    /// <summary>
    /// Gets or sets Verifyaddressdata
    /// </summary>
    public LegacyVerifyAddressInfo VerifyAddressData
    {
        get
        {
            return this.verifyAddressData;
        }

        set
        {
            this.SetProperty(ref this.verifyAddressData, value, "VerifyAddressData");
            // Null clears the address text but leaves AddressID, SessionID and TransactionID as
            // they were.
            if (this.verifyAddressData == null)
            {
                this.CompleteAddress = string.Empty;
            }
            else
            {
                // Builds "Line1 Line2," and then "City, Zip". A null part joins as empty, so Line1
                // "5 Oak Rd" with no Line2 gives "5 Oak Rd ,".
                string addressLineOne = value.Address.Line1?.Trim() + " " + value.Address.Line2?.Trim() + ",";
                string addressLineTwo = value.Address.City?.Trim() + ", " + value.Address.ZipOrPostalCode?.Trim();
                this.CompleteAddress = addressLineOne + Environment.NewLine + addressLineTwo;
                this.AddressID = value.Id;
                this.SessionID = value.SessionId;
                // TransactionID fills the transactionId field that
                // SendOutageVerifiedDetailsToServer passes to the report.
                this.TransactionID = value.TransactionId;
            }
        }
    }

    /// <summary>
    /// Gets or sets phone number
    /// </summary>
    public ValidatableObject<string> PhoneNumber
    {
        get
        {
            return this.phoneNumber;
        }

        set
        {
            this.SetProperty(ref this.phoneNumber, value, "PhoneNumber");
        }
    }

    /// <summary>
    /// Gets or sets contant number
    /// </summary>
    public ValidatableObject<string> ContactNumber
    {
        get
        {
            return this.contactNumber;
        }

        set
        {
            this.SetProperty(ref this.contactNumber, value, "ContactNumber");
        }
    }

    /// <summary>
    /// Gets or sets contant number for anonymous user
    /// </summary>
    public ValidatableObject<string> PhoneNumberAnonymous
    {
        get
        {
            return this.phoneNumberAnonymous;
        }

        set
        {
            this.SetProperty(ref this.phoneNumberAnonymous, value, "PhoneNumberAnonymous");
        }
    }

    public bool IsTextNotificationAccepted
    {
        get
        {
            return isTextNotificationAccepted;
        }

        set
        {
            this.SetProperty(ref this.isTextNotificationAccepted, value, "IsTextNotificationAccepted");
        }
    }

    public string AccountNumber
    {
        get
        {
            return accountNumber;
        }

        set
        {
            this.SetProperty(ref this.accountNumber, value, "AccountNumber");
        }
    }

    /// <summary>
    /// Gets or sets TextChangeCommand
    /// </summary>
    public ICommand TextChangeCommand { get; set; }

    /// <summary>
    /// Gets or sets EditPhoneNumbersCommand
    /// </summary>
    public ICommand EditPhoneNumbersCommand { get; set; }

    /// <summary>
    /// Gets or sets ValidateEmailEditingCommand
    /// </summary>
    public ICommand ValidateEmailEditingCommand { get; set; }

    /// <summary>
    /// Gets or sets ValidatePhoneNumberCommand
    /// </summary>
    public ICommand ValidatePhoneNumberCommand { get; set; }

    /// <summary>
    /// Gets or sets ValidateContactNumberCommand
    /// </summary>
    public ICommand ValidateContactNumberCommand { get; set; }

    /// <summary>
    /// Gets or sets <see cref="ICommand"/>
    /// </summary>
    public ICommand ValidatePhoneNumberAnonymousCommand { get; set; }

    /// <summary>
    /// OnPhoneNumberEditing
    /// </summary>
    public void OnPhoneNumberEditing()
    {
        // Null means the field is untouched, so no error is shown before the user types.
        if (this.phoneNumber.Value == null)
        {
            return;
        }

        this.phoneNumber.Validate();
    }

    /// <summary>
    /// OnContactNumberEditing
    /// </summary>
    public void OnContactNumberEditing()
    {
        // Null means the field is untouched, so no required-field error appears early.
        if (this.contactNumber.Value == null)
        {
            return;
        }

        this.contactNumber.Validate();
    }

    /// <summary>
    /// OnPhoneNumberAnonymousEditing
    /// </summary>
    public void OnPhoneNumberAnonymousEditing()
    {
        // Null means the optional text number was never entered, so it is not validated.
        if (this.PhoneNumberAnonymous.Value == null)
        {
            return;
        }

        this.PhoneNumberAnonymous.Validate();
    }

    public async Task NavigateToSigninAsync()
    {
        // Opens the confirmation page without an address parameter; it is the callback of the gas
        // alert and of the code 204 alerts.
        await this.navigationService.NavigateToAsync("ConfirmationOutagePage");
    }

    private void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
    {
        // Fails when the value is null or empty, showing the given message.
        fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string>
        {
            ValidationMessage = validationMessage,
        });
    }

    /// <summary>
    /// ResetPage
    /// </summary>
    public void ResetPage()
    {
        // Setting both selections to null clears CompleteAddress and AccountNumber through their
        // setters.
        this.SelectedUsagePoint = null;
        this.VerifyAddressData = null;
        this.PhoneNumber = new ValidatableObject<string>();
        this.ContactNumber = new ValidatableObject<string>();
        this.PhoneNumberAnonymous = new ValidatableObject<string>();
        this.Email = new ValidatableObject<string>();
        // Rules are added after the new objects are assigned, because these methods attach rules
        // to the current fields and new objects start without any.
        AddValidationRulesToEmail();
        AddValidationRulesToPhoneNumber(this.phoneNumber);
        AddValidationRulesToContactNumber(this.contactNumber);
        AddValidationRulesToPhoneNumberAnonymous(this.phoneNumberAnonymous);

    }

    /// <summary>
    /// AddValidationRulesToPhoneNumber
    /// </summary>
    /// <param name="phoneNumber">
    ///     <see cref="ValidatableObject(string)" />
    /// </param>
    public void AddValidationRulesToPhoneNumber(ValidatableObject<string> phoneNumber)
    {
        // Clearing first keeps repeated calls from the constructor and ResetPage from stacking
        // duplicate rules; the format rule comes first, then the required rule.
        phoneNumber.Validations.Clear();
        this.helper.AddFormattedPhoneNumberValidationRule(phoneNumber, Constants.PhoneNumberLength, Constants.PhoneNumberValidationErrorMessage);
        this.AddIsNullOrEmptyRule(phoneNumber, AppResources.PhoneNumberRequiredMessage);
    }

    /// <summary>
    /// AddValidationRulesToContactNumber
    /// </summary>
    /// <param name="contactNumber">
    ///     <see cref="ValidatableObject(string)" />
    /// </param>
    public void AddValidationRulesToContactNumber(ValidatableObject<string> contactNumber)
    {
        contactNumber.Validations.Clear();
        this.helper.AddFormattedPhoneNumberValidationRule(contactNumber, Constants.PhoneNumberLength, Constants.PhoneNumberValidationErrorMessage);

        // The required rule makes the contact number mandatory for anonymous reports.
        this.AddIsNullOrEmptyRule(contactNumber, AppResources.PhoneNumberRequiredMessage);
    }

    public void AddValidationRulesToPhoneNumberAnonymous(ValidatableObject<string> phoneNumberAnonymous)
    {
        // Only the format rule is added, since the text number is optional, unlike ContactNumber,
        // which also gets the required rule.
        phoneNumberAnonymous.Validations.Clear();
        this.helper.AddFormattedPhoneNumberValidationRule(phoneNumberAnonymous, Constants.PhoneNumberLength, Constants.PhoneNumberValidationErrorMessage);
    }

    /// <summary>
    /// AddValidationRulesToEmail
    /// </summary>
    public void AddValidationRulesToEmail()
    {
        this.Email.Validations.Clear();
        this.AddRegexPatternMatchRule(this.email, Constants.EmailValidationErrorMessage, @"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$");
    }

    public async Task PhoneNumberListMethod()
    {
        try
        {
            // When offline the current list is left untouched.
            if (!NetworkHelper.hasNetworkAccess())
            {
                await this.ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return;
            }

            // The list is cleared before the rebuild, so an exception while building leaves it
            // empty.
            PhoneNumberList.Clear();
            List<ListOfPhoneNumbers> phoneList = new List<ListOfPhoneNumbers>();
            foreach (var listPhoneNumber in App.LoggedInPhoneNumberInfo)
            {
                // All-zero numbers come back empty and are skipped.
                string phoneNumbers = FormatPhoneNumber(listPhoneNumber.Number);
                if (!string.IsNullOrEmpty(phoneNumbers))
                {
                    // CELL entries, in any letter case, start out selected.
                    ListOfPhoneNumbers lofp = new ListOfPhoneNumbers()
                    {
                        Extension = listPhoneNumber.Extension,
                        Number = phoneNumbers,
                        LocationCode = listPhoneNumber.LocationCode,
                        Type = listPhoneNumber.Type,
                        PreviousNumber = listPhoneNumber.PreviousNumber,
                        IsSelected = listPhoneNumber.Type.Equals("CELL", StringComparison.InvariantCultureIgnoreCase),
                    };
                    phoneList.Add(lofp);
                }
            }

            // The "other number" entry is always appended last and unselected.
            ListOfPhoneNumbers lofpOther = new ListOfPhoneNumbers()
            {
                Number = AppResources.OtherPhoneNumberMessage,
                IsSelected = false
            };
            phoneList.Add(lofpOther);
            // A new collection is assigned so the setter raises a change for PhoneNumberList.
            PhoneNumberList = new ObservableCollection<ListOfPhoneNumbers>(phoneList);
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(PhoneNumberListMethod));
        }
    }

    public string FormatPhoneNumber(string number)
    {
        // A number made only of zeros, e.g. "0000000000", counts as no number.
        if (Regex.IsMatch(number, @"^0+$"))
        {
            return string.Empty;
        }

        // Formats the first run of ten digits, e.g. "5551234567" becomes "(555) 123-4567"; input
        // with no run of ten digits is returned unchanged.
        return Regex.Replace(number, @"(\d{3})(\d{3})(\d{4})", "($1) $2-$3");
    }
}
