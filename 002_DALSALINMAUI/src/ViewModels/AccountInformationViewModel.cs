/*
 * Loads and edits the signed-in customer's account information screen. It covers the list of
 * contract accounts with the selected one's service and mailing address, the profile's name,
 * email, phone numbers and primary mailing address, and the biometric sign-in switch.
 * OnAppearingAsync probes biometrics, then OnLoadInitializerAsync runs the account, profile and
 * country/state loaders concurrently. Picking an account, by picker or by a SelectedAccountChanged
 * message, goes through the SelectedAccount setter into ContractAccountSelectionChanged. Each edit
 * area follows one cycle: an edit command opens a view and builds validation rules, per-keystroke
 * commands validate and flip an enable flag, and the update command calls a service, refreshes
 * local state and shows a dialog. CurrentProfile is the shared baseline that email and phone
 * changes are compared with, and Settings keeps the username, pending email and biometric flags
 * across sessions.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.FeatureToggle;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.Authentication;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.CreateAccount;
using DALSALIN.MAUI.Validations.Common;
using DALSALIN.MAUI.Validations.Helpers;
using Constants = DALSALIN.MAUI.Utilities.Constants;
using DALSALIN.MAUI.Providers;
using Microsoft.Maui.Graphics;
using System.Security.Cryptography;
using Plugin.Fingerprint;

namespace DALSALIN.MAUI.ViewModels;
/// <summary>
/// One instance holds the state of every edit area at once, so the username, password, email, phone
/// and mailing address flags are independent, and the email and phone forms can be open together.
/// </summary>
public class AccountInformationViewModel : ExtendedViewModelBase, IAccountInformationVIewModel
{
    private readonly ICache _cache = App.Locator.Cache;
    private readonly IHelper helper;
    private readonly IAccountService accountService;
    private readonly ICustomerService customerService;
    private readonly IAuthenticationService authenticateService;
    private readonly IAppManager appManager;
    private readonly ICredentialsService credentialsService;
    private readonly IInteractionRecord interactionRecord;
    private readonly IBiometricAuthenticationService biometricAuthentication;
    private IAddressService addressService;
    /// <summary>
    /// Re-entrancy guard for ContractAccountSelectionChanged. While it is true, a nested selection
    /// change returns right after hiding the current bill link. The finally block of that method
    /// sets it back to false.
    /// </summary>
    public bool IsContractAccountChangedInProgress { get; set; }
    /// <summary>
    /// Profile fetched by GetProfileAsync. It is the baseline for deciding whether the email or
    /// phone numbers changed. UpdatePhoneNumbersAsync replaces its phone list after a successful
    /// save, so later comparisons use the saved numbers.
    /// </summary>
    public ProfileInfo CurrentProfile { get; set; }
    /// <summary>
    /// Read from the feature flag on each access rather than cached.
    /// </summary>
    public bool IsEmailVerificationEnabled => Features.EmailVerification.Enabled;
    private string username = string.Empty;
    private bool isEnableConfirmEmail;
    public bool IsMakePaymentBalanceControlContentVisible { get; set; }
    /// <summary>
    /// Starts true, and OnDisappearingAsync sets it back to true.
    /// </summary>
    private bool canEnableSubmitButton = true;
    private bool showPendingVerificationMessage;
    /// <summary>
    /// Together with the next field, records which biometric action ran last.
    /// DoBiometricAuthenticationAsync sets on true and off false before prompting, and
    /// DisableBiometricAuthenticationAsync sets the opposite pair.
    /// </summary>
    public bool biometricSwitchOffExecuted = false;
    public bool biometricSwitchOnExecuted = false;
    /// <summary>
    /// Device biometric name from GetBiometricDeviceNameAsync. OnAppearingAsync fills it when
    /// biometrics are available, and it starts the biometric dialog texts; until then it is empty.
    /// </summary>
    private string biometricAuthenticationType = string.Empty;

    /// <summary>
    /// Stores the injected services, builds every command and subscribes to SelectedAccountChanged
    /// messages. Any failure is logged to telemetry and swallowed, so the page can still be shown
    /// with whatever was assigned before the exception.
    /// </summary>
    public AccountInformationViewModel(
        IDalsalinNavigationService navigationService,
        IDialogService dialogService,
        IAccountService accountService,
        IAuthenticationService authenticateService,
        IHelper helper,
        IAppManager appManager,
        ICredentialsService credentialsService,
        ICustomerService customerService,
        IAddressService addressService,
        IInteractionRecord interactionRecord,
        IBiometricAuthenticationService biometricAuth) : base(navigationService, dialogService)
    {
        // The busy indicator is raised from construction; the finally block of OnAppearingAsync
        // lowers it after the first load.
        IsActivityInProgress = true;
        try
        {
            this.helper = helper;
            this.accountService = accountService;
            this.customerService = customerService;
            this.authenticateService = authenticateService;
            this.addressService = addressService;
            this.appManager = appManager;
            this.credentialsService = credentialsService;
            this.interactionRecord = interactionRecord;
            this.biometricAuthentication = biometricAuth;

            // Commands must exist before the page binds to them. This call also adds the mailing
            // address rules and loads DeliveryRegions, which GetDeliveryType needs to map a picked
            // region.
            InitializeCommands();
            // The weak registration keeps the messenger from holding this view model alive.
            // Assigning the message value runs the SelectedAccount setter, which calls
            // ContractAccountSelectionChanged only when the account differs from the current one.
            WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) =>
            {
                SelectedAccount = account.Value;
            });
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), ".ctor");
        }
    }

    /// <summary>
    /// Wires each bindable command to its handler. Async handlers are wrapped in lambdas that await
    /// them, so their exceptions land in those handlers' own try blocks. Mailing commands use
    /// MAUI's Command and the rest use RelayCommand; none gets a CanExecute here, so enabling is
    /// done through the CanEnable* properties.
    /// </summary>
    private void InitializeCommands()
    {
        // Leaves the default view for the username form. It resets the fields to the stored
        // username and a blank password, then adds the length, required and pattern rules that the
        // update button depends on.
        UserNameEditCommand = new RelayCommand(() =>
        {
            CanOpenDefaultView = false;
            CanOpenUserNameEditView = true;
            ClearUsernameFields();
            AddCurrentUserNameRangeValidationRule();
        });
        // Both flags are toggled rather than set, so running the command twice returns to the
        // default view. EditingCredentialsSetup clears the three password fields and rebuilds
        // their rules on each run.
        PasswordEditCommand = new RelayCommand(() =>
        {
            CanOpenDefaultView = !CanOpenDefaultView;
            CanOpenEditableCredentialsView = !CanOpenEditableCredentialsView;
            EditingCredentialsSetup();
        });
        // Toggles the email form and hides the confirm field until the address differs from the
        // profile's. It rebuilds the email rules so earlier rules are not stacked.
        EditEmailCommand = new RelayCommand(() =>
        {
            CanOpenEditableEmailView = !CanOpenEditableEmailView;
            IsEnableConfirmEmail = false;
            AddValidationRulesToEmail();
        });
        // Toggles the phone form and rebuilds the formatted-number rule on each of the three phone
        // fields.
        EditPhoneNumbersCommand = new RelayCommand(() =>
        {
            CanOpenEditablePhoneNumbersView = !CanOpenEditablePhoneNumbersView;
            EditingPhoneNumbersSetup();
        });
        UpdateEmailButtonCommand = new RelayCommand(async () => await OnUpdateEmailClickedAsync());
        EmailUpdateCancelButtonCommand = new RelayCommand(OnEmailUpdateCancelButtonClicked);
        ValidateEmailEditingCommand = new RelayCommand(OnEmailEditing);
        ValidateVerifyEmailCommand = new RelayCommand(OnVerifyEmailEditing);
        UpdatePhoneNumbersButtonCommand = new RelayCommand(async () => await OnUpdatePhoneNumbersClickedAsync());
        PhoneNumbersUpdateCancelButtonCommand = new RelayCommand(OnPhoneNumbersUpdateCancelButtonClicked);
        ValidateLandLineNumberCommand = new RelayCommand(OnLandLinePhoneNumberEditing);
        ValidateCellPhoneNumberCommand = new RelayCommand(OnCellPhoneNumberEditing);
        ValidateWorkPhoneNumberCommand = new RelayCommand(OnWorkPhoneNumberEditing);
        // The command parameter is the Picker to open; see ExecuteTapAccountsDropDownIcon.
        TapAccountsDropDownIcon = new RelayCommand<object>(obj => ExecuteTapAccountsDropDownIcon(obj));
        UserNameCancelButtonCommand = new RelayCommand(OnUserNameCancelUpdateClicked);
        UpdateUserNameButtonCommand = new RelayCommand(async () => await OnUserNameUpdateClickedAsync());
        PasswordUpdateCancelButtonCommand = new RelayCommand(OnPasswordUpdateCancelClicked);
        UpdatePasswordButtonCommand = new RelayCommand(async () => await OnUpdateCredentialsClickedAsync());
        ValidateCurrentUserNameEditingCommand = new RelayCommand(OnCurrentUserNameEditing);
        ValidateCurrentPasswordEditingCommand = new RelayCommand(OnCurrentPasswordEditing);
        ValidateCurrentPasswordUserNameEditingCommand = new RelayCommand(ValidateCurrentPassword);
        ValidateNewPasswordEditingCommand = new RelayCommand(OnNewPasswordEditing);
        ValidateNewPasswordEditingCompletedCommand = new RelayCommand(OnNewPasswordEditCompleted);
        ValidateConfirmPasswordCommand = new RelayCommand(OnConfirmPasswordEditing);
        ValidateNewUserNameEditingCompletedCommand = new RelayCommand(OnNewUserNameEditingCompleted);
        UpdateMailingCommand = new Command(async () => await OnUpdateMailingAddressClickedAsync());
        UpdatePrimayMailingCommand = new Command(async () => await UpdatePrimayMailingClickedAsync());
        PrimaryMailingEditAddressCommand = new Command(PrimaryMailingEditAddressClick);
        SpecialMailingEditAddressCommand = new Command(SpecialMailingEditAddressClick);
        OnMailingUpdateCancelCommand = new Command(OnMailingUpdateCancelClicked);
        ValidateStreetEditingCommand = new Command(OnAddress1Editing);
        ValidateAptEditingCommand = new Command(OnAddress2Editing);
        ValidateCityEditingCommand = new Command(CityEditing);
        ValidateZipCodeEditingCommand = new Command(ZipCodeEditing);
        ValidateStateSelectedItem = new Command(OnSelectingStateEditing);
        ValidateCountrySelectedItem = new Command(OnSelectingCountryEditing);
        ValidateCommand = new Command(async () => await OnValidateClickedAsync());
        // The address fields get their required rules here and the zip code its numeric rules.
        // This gives OnValidateClickedAsync and the per-keystroke handlers rules to check before
        // any delivery region is picked.
        AddValidationRulesToStreet();
        AddValidationRulesToApt();
        AddValidationRulesToCity();
        AddValidationRulesToZipCode();
        // The order of this list matters: GetDeliveryType maps a selection by its index in it.
        DeliveryRegions = DeliveryRegionLoad.LoadDeliveryRegionTypes();
    }

    /// <summary>
    /// Source of the accounts picker. GetAccountsAndPayAmountForFirstAccountAsync clears and
    /// refills it in place, so the bound collection instance stays the same.
    /// </summary>
    private ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();

    public ObservableCollection<AccountInfo> Accounts
    {
        get { return accounts; }
        set { SetProperty(ref accounts, value); }
    }

    private string accountName;
    public string AccountName
    {
        get { return accountName; }
        set
        {
            SetProperty(ref accountName, value);
        }
    }

    private string accountNumber;
    public string AccountNumber
    {
        get { return accountNumber; }
        set
        {
            SetProperty(ref accountNumber, value);
        }
    }

    private string address;
    public string Address
    {
        get { return address; }
        set
        {
            SetProperty(ref address, value);
        }
    }

    private string addressLine2;
    public string AddressLine2
    {
        get { return addressLine2; }
        set
        {
            SetProperty(ref addressLine2, value);
        }
    }

    private string unitNumber;
    public string UnitNumber
    {
        get { return unitNumber; }
        set
        {
            SetProperty(ref unitNumber, value);
        }
    }

    private AccountInfo selectedAccount;
    public AccountInfo SelectedAccount
    {
        get { return selectedAccount; }
        set
        {
            // SetProperty returns true only when the value changed, so re-assigning the same
            // account does not reload it. OnDisappearingAsync sets null here, which makes the
            // selection on the next appearance count as a change.
            if (SetProperty(ref selectedAccount, value))
            {
                ContractAccountSelectionChanged(value);
            }
        }
    }

    private bool isViewCurrentBillVisible;
    public bool IsViewCurrentBillVisible
    {
        get { return isViewCurrentBillVisible; }
        set
        {
            SetProperty(ref isViewCurrentBillVisible, value);
        }
    }

    /// <summary>
    /// Null means no balance is shown; both ResetPage branches set it back to null.
    /// </summary>
    private double? paymentBalance;
    public double? PaymentBalance
    {
        get { return paymentBalance; }
        set
        {
            SetProperty(ref paymentBalance, value);
        }
    }

    private bool isAccountsPickerIconVisible;
    public bool IsAccountsPickerIconVisible
    {
        get { return isAccountsPickerIconVisible; }
        set
        {
            SetProperty(ref isAccountsPickerIconVisible, value);
        }
    }

    /// <summary>
    /// Suppression flag. ClearPasswordFields raises it while blanking the password values, so the
    /// editing handlers those changes trigger skip Validate and no errors appear on an empty form.
    /// OnConfirmPasswordEditing and the password handlers lower it again.
    /// </summary>
    public bool CanStopValidatingPasswordfields { get; set; }
    /// <summary>
    /// Same pattern for the username form. ClearUsernameFields raises it around its resets, and
    /// OnCurrentUserNameEditing skips Validate while it is set.
    /// </summary>
    public bool CanStopValidatingUsernamefields { get; set; }

    public bool CanEnableSubmitButton
    {
        get => canEnableSubmitButton;
        set
        {
            SetProperty(ref canEnableSubmitButton, value);
        }
    }

    bool canOpenUserNameEditView;
    public bool CanOpenUserNameEditView
    {
        get => canOpenUserNameEditView;
        set => SetProperty(ref canOpenUserNameEditView, value);
    }

    /// <summary>
    /// The default view and the edit views are shown through these flags. Commands and cancel
    /// handlers set them in pairs, so a new edit view must also turn CanOpenDefaultView off, and
    /// its cancel must turn it back on.
    /// </summary>
    bool canOpenDefaultView;
    public bool CanOpenDefaultView
    {
        get => canOpenDefaultView;
        set => SetProperty(ref canOpenDefaultView, value);
    }

    bool canOpenEditableCredentialsView;
    public bool CanOpenEditableCredentialsView
    {
        get => canOpenEditableCredentialsView;
        set => SetProperty(ref canOpenEditableCredentialsView, value);
    }

    /// <summary>
    /// The update-button flags below are driven by the UpdateStatusOf* methods, which compare each
    /// flag with a freshly computed validity and flip it when they disagree.
    /// </summary>
    bool canEnableUpdateEmailButton;
    public bool CanEnableUpdateEmailButton
    {
        get => canEnableUpdateEmailButton;
        set => SetProperty(ref canEnableUpdateEmailButton, value);
    }

    bool canEnableUpdatePhoneButton;
    public bool CanEnableUpdatePhoneButton
    {
        get => canEnableUpdatePhoneButton;
        set => SetProperty(ref canEnableUpdatePhoneButton, value);
    }

    bool canEnableUpdatePasswordButton;
    public bool CanEnableUpdatePasswordButton
    {
        get => canEnableUpdatePasswordButton;
        set => SetProperty(ref canEnableUpdatePasswordButton, value);
    }

    bool canEnableUpdateUsernameButton;
    public bool CanEnableUpdateUsernameButton
    {
        get => canEnableUpdateUsernameButton;
        set => SetProperty(ref canEnableUpdateUsernameButton, value);
    }

    public ICommand UserNameEditCommand { get; set; }
    public ICommand UserNameCancelButtonCommand { get; set; }
    public ICommand UpdateUserNameButtonCommand { get; set; }
    public ICommand PasswordEditCommand { get; set; }
    public ICommand PasswordUpdateCancelButtonCommand { get; set; }
    public ICommand UpdatePasswordButtonCommand { get; set; }
    public ICommand ValidateCurrentPasswordEditingCommand { get; set; }
    public ICommand ValidateCurrentPasswordUserNameEditingCommand { get; set; }
    public ICommand ValidateCurrentUserNameEditingCommand { get; set; }
    public ICommand ValidateNewUserNameEditingCompletedCommand { get; set; }
    public ICommand ValidateNewPasswordEditingCommand { get; set; }
    public ICommand ValidateNewPasswordEditingCompletedCommand { get; set; }
    public ICommand ValidateConfirmPasswordCommand { get; set; }

    /// <summary>
    /// Switch label: "Use " followed by the device's biometric name, set in OnAppearingAsync.
    /// </summary>
    string _biometricDeviceName;
    public string BiometricDeviceName
    {
        get => _biometricDeviceName;
        set => SetProperty(ref _biometricDeviceName, value);
    }

    /// <summary>
    /// Whether the device reports usable biometrics. When the value changes to false, the stored
    /// opt-in is also turned off, so a saved setting cannot outlive the hardware. The initial
    /// false-to-false assignment changes nothing because SetProperty reports no change.
    /// </summary>
    bool _IsBiometricAuthAvailable = false;
    public bool IsBiometricAuthAvailable
    {
        get
        {
            return _IsBiometricAuthAvailable;
        }
        set
        {
            if (SetProperty(ref _IsBiometricAuthAvailable, value))
            {
                if (!_IsBiometricAuthAvailable)
                {
                    Settings.IsBiometricAuthEnabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Bound switch state only; it is not persisted by itself. Callers therefore assign it together
    /// with Settings.IsBiometricAuthEnabled through chained assignment.
    /// </summary>
    bool _useBiometricAuth = false;
    public bool UseBiometricAuth
    {
        get
        {
            return _useBiometricAuth;
        }
        set => SetProperty(ref _useBiometricAuth, value);
    }

    /// <summary>
    /// Turns biometric sign-in on after a successful prompt and does nothing if the stored flag is
    /// already on. IsAvailableAsync(true) lets the fingerprint plugin count alternative
    /// authentication as available, whereas OnAppearingAsync passes false. Success stores biometric
    /// and remember-me as on, and a failed prompt stores both off. Any exception turns biometric
    /// off, logs it and shows an error dialog.
    /// </summary>
    public async Task DoBiometricAuthenticationAsync(CancellationToken cancellationToken)
    {
        try
        {
            if (!Settings.IsBiometricAuthEnabled)
            {
                IsBiometricAuthAvailable = await CrossFingerprint.Current.IsAvailableAsync(true);

                if (IsBiometricAuthAvailable)
                {
                    // Marks the switch-on path before the prompt, so the pair reflects the attempt
                    // even if the prompt throws.
                    biometricSwitchOffExecuted = false;
                    biometricSwitchOnExecuted = true;
                    var result = await biometricAuthentication?.AuthenticateAsync(CancellationToken.None);
                  
                    // A Denied status shows a dialog; other failed statuses turn the options off
                    // without one.
                    if (!result.Authenticated)
                    {
                        // The chained assignment stores false in the setting and in the switch.
                        // Remember-me is cleared with it, so the two options stay together.
                        UseBiometricAuth = Settings.IsBiometricAuthEnabled = false;
                        Settings.IsOptedForRememberMe = false;

                        if (result.Status == BiometricAuthenticationResultStatus.Denied)
                             await ShowAlertDialog(biometricAuthenticationType + " permission has been denied.", "We're sorry.");                       
                    }
                    else
                    {
                        UseBiometricAuth = Settings.IsBiometricAuthEnabled = true;
                        Settings.IsOptedForRememberMe = true;
                        // BiometricAuthSettingsDisplayed limits the success dialog to the first
                        // time biometrics are enabled; later enables are silent.
                        if (!Settings.BiometricAuthSettingsDisplayed)
                        {
                            Settings.BiometricAuthSettingsDisplayed = true;
                            await ShowAlertDialog(biometricAuthenticationType + " has been enabled.", "Success!");
                        }
                    }
                }
                else
                {
                    // No usable biometrics: both flags go off without a dialog. The
                    // IsBiometricAuthAvailable setter may already have cleared the setting.
                    UseBiometricAuth = Settings.IsBiometricAuthEnabled = false;
                }
            }
        }
        catch (Exception ex)
        {
            // ConfigureAwait(false) on the final dialog lets the method finish off the UI context;
            // nothing after it touches the UI.
            UseBiometricAuth = Settings.IsBiometricAuthEnabled = false;
            App.Telemetry.Error(ex.Message, ex, this.GetType(), "DoBiometricAuthenticationAsync");
            await ShowAlertDialog("Cannot enable biometric authentication", "Error").ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Runs synchronously despite its name. It clears the stored biometric and remember-me opt-ins
    /// and flips the switch-executed pair; UseBiometricAuth is not changed here.
    /// </summary>
    public void DisableBiometricAuthenticationAsync()
    {
        try
        {
            Settings.IsBiometricAuthEnabled = false;
            Settings.IsOptedForRememberMe = false;
            biometricSwitchOffExecuted = true;
            biometricSwitchOnExecuted = false;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "DisableBiometricAuthenticationAsync");
        }
    }

    /// <summary>
    /// Resets the page to its default view, starts the accounts, profile and country/state loads
    /// together, then awaits each so they overlap. After all three finish, an
    /// AccountInformationVM_Message carrying this instance is sent, so receivers see loaded data.
    /// On success the busy flag is left for the caller to lower; on an exception it is lowered here
    /// and the error is logged.
    /// </summary>
    public async Task OnLoadInitializerAsync(bool useCache = true)
    {
        try
        {
            IsActivityInProgress = true;
            IsViewCurrentBillVisible = false;
            CanOpenDefaultView = true; // Reset to default view instead of to credentials update view
            CanOpenUserNameEditView = false;
            
            // Fresh phone and email objects replace last visit's values and errors. This runs
            // before the profile load starts, so GetProfileAsync binds into the new objects.
            ResetPhoneAndEmailOnLoad();
            var getAccountsTask = GetAccountsAndPayAmountForFirstAccountAsync(useCache);
            var getProfileTak = GetProfileAsync(useCache);
            var getCountryAndState = PopulateCountryandState(useCache);
            await getAccountsTask;
            await getProfileTak;
            await getCountryAndState;
            WeakReferenceMessenger.Default.Send(new AccountInformationVM_Message(this));
        }
        catch (Exception ex)
        {
            IsActivityInProgress = false;
            App.Telemetry.Error(ex, this.GetType(), "OnLoadInitializerAsync");
        }
    }

    /// <summary>
    /// Confirmation email field. OnVerifyEmailEditing builds its rules lazily, and
    /// UpdateStatusOfUpdateEmailButton wipes them whenever the main address changes.
    /// </summary>
    private ValidatableObject<string> verifyEmail = new ValidatableObject<string>();
    public ValidatableObject<string> VerifyEmail
    {
        get => verifyEmail;
        set
        {
            SetProperty(ref verifyEmail, value);
        }
    }

    /// <summary>
    /// The match rule receives Email.Value as it is at this call. UpdateStatusOfUpdateEmailButton
    /// clears these rules when the address changes, so OnVerifyEmailEditing rebuilds them against
    /// the current address the next time the confirm field is edited.
    /// </summary>
    private void AddValidationRulesToVerifyEmail()
    {
        this.VerifyEmail.Validations.Clear();
        this.helper.AddIsNullOrEmptyRule(this.VerifyEmail, Constants.EmailRequiredMessage);
        this.helper.AddTextMatchRule(this.VerifyEmail, Constants.EmailValidationMatchingErrorMessage, this.Email.Value);
    }

    /// <summary>
    /// Stored address still awaiting verification, kept in Settings. Reading it turns the pending
    /// message on when a non-blank value is stored, but a read never turns it off. The setter turns
    /// the message on or off to match the value.
    /// </summary>
    public string PendingEmailVerification
    {
        get
        {
            if (!string.IsNullOrWhiteSpace(Settings.PendingEmailVerification))
            {
                ShowPendingVerificationMessage = true;
            }
            return Settings.PendingEmailVerification;
        }
        set
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                ShowPendingVerificationMessage = true;
            }
            else
            {
                ShowPendingVerificationMessage = false;
            }

            Settings.PendingEmailVerification = value;
        }
    }

    private ValidatableObject<string> email = new ValidatableObject<string>();
    public ValidatableObject<string> Email
    {
        get => this.email;
        set
        {
            SetProperty(ref email, value);
        }
    }

    public bool ShowPendingVerificationMessage
    {
        get { return showPendingVerificationMessage; }
        set
        {
            SetProperty(ref showPendingVerificationMessage, value);
        }
    }

    bool canOpenEditableEmailView = false;
    public bool CanOpenEditableEmailView
    {
        get => canOpenEditableEmailView;
        set => SetProperty(ref canOpenEditableEmailView, value);
    }

    /// <summary>
    /// Shows the confirm field when the typed address differs from the profile's address.
    /// </summary>
    public bool IsEnableConfirmEmail
    {
        get => isEnableConfirmEmail;
        set
        {
            SetProperty(ref isEnableConfirmEmail, value);
        }
    }

    public ICommand EditEmailCommand { get; set; }
    public ICommand UpdateEmailButtonCommand { get; set; }
    public ICommand EmailUpdateCancelButtonCommand { get; set; }
    public ICommand ValidateEmailEditingCommand { get; set; }
    public ICommand ValidateVerifyEmailCommand { get; set; }

    /// <summary>
    /// Phone numbers properties
    /// </summary>
    /// <summary>
    /// LandLine phone number - Each phone number has its own property.                        
    /// </summary>
    private ValidatableObject<string> landLinePhoneNumber = new ValidatableObject<string>();

    /// <summary>
    /// The phone fields hold text as typed or as bound from the profile. That text goes through
    /// RegexPatternChecker.GetDigitsFromString before it is compared with stored numbers or sent.
    /// </summary>
    public ValidatableObject<string> LandLinePhoneNumber
    {
        get => landLinePhoneNumber;
        set
        {
            SetProperty(ref landLinePhoneNumber, value);
        }
    }

    /// <summary>
    /// Cell phone number - Each phone number has its own property.                        
    /// </summary>
    private ValidatableObject<string> cellPhoneNumber = new ValidatableObject<string>();

    public ValidatableObject<string> CellPhoneNumber
    {
        get => cellPhoneNumber;
        set
        {
            SetProperty(ref cellPhoneNumber, value);
        }
    }

    /// <summary>
    /// Work phone number - Each phone number has its own property.                        
    /// </summary>
    private ValidatableObject<string> workPhoneNumber = new ValidatableObject<string>();

    public ValidatableObject<string> WorkPhoneNumber
    {
        get => workPhoneNumber;
        set
        {
            SetProperty(ref workPhoneNumber, value);
        }
    }

    bool canOpenEditablePhoneNumbersView = false;
    public bool CanOpenEditablePhoneNumbersView
    {
        get => canOpenEditablePhoneNumbersView;
        set
        {
            SetProperty(ref canOpenEditablePhoneNumbersView, value);
        }
    }

    /// <summary>
    /// Public field backing the property; OnUpdatePhoneNumbersClickedAsync sets it true after the
    /// empty-submit tip.
    /// </summary>
    public bool isUpdateButtonVisibleForFirstTime = false;
    public bool IsUpdateButtonVisibleForFirstTime
    {
        get => isUpdateButtonVisibleForFirstTime;
        set
        {
            SetProperty(ref isUpdateButtonVisibleForFirstTime, value);
        }
    }

    public ICommand ValidateLandLineNumberCommand { get; set; }
    public ICommand ValidateCellPhoneNumberCommand { get; set; }
    public ICommand ValidateWorkPhoneNumberCommand { get; set; }

    public ICommand EditPhoneNumbersCommand { get; set; }
    public ICommand UpdatePhoneNumbersButtonCommand { get; set; }
    public ICommand PhoneNumbersUpdateCancelButtonCommand { get; set; }
    public RelayCommand<object> TapAccountsDropDownIcon { get; set; }

    /// <summary>
    /// Focuses the passed Picker so tapping the icon opens its list. A parameter that is not a
    /// Picker makes the as-cast yield null and Focus throw, which is caught and logged.
    /// </summary>
    public void ExecuteTapAccountsDropDownIcon(object obj)
    {
        try
        {
            (obj as Picker).Focus();
        }
        catch (Exception e)
        {
            App.Telemetry.Error(e, this.GetType(), "ExecuteTapAccountsDropDownIcon");
        }
    }

    /// <summary>
    /// Loads the profile and binds the name, primary mailing address, username, email and phone
    /// numbers. Without network access it shows an alert and leaves bound values alone. The email
    /// shows a pending unverified address ahead of the profile's address. Errors are logged without
    /// a dialog.
    /// </summary>
    public async Task GetProfileAsync(bool useCache = true)
    {
        try
        {
            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
            }
            else
            {
                // The request honours useCache, so OnRefreshed and the post-save reload get fresh
                // data.
                CurrentProfile = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache: useCache);

                // A stored full name wins over the formatted profile customer name.
                if (string.IsNullOrEmpty(Settings.UserFullName))
                    AccountName = helper.GetFormattedFullName(CurrentProfile?.CustomerName);
                else
                    AccountName = Settings.UserFullName;

                // The primary address is shown in two lines. For Line1 "12 Main St" and Line2 "Apt
                // 4", the first line is "12 Main St, Apt 4", or "Attn Office, 12 Main St, Apt 4"
                // when care-of is "Attn Office".
                if (CurrentProfile?.MailingAddress != null)
                {
                    string careOf = string.IsNullOrEmpty(CurrentProfile?.MailingAddress.CareOf) ? "" : CurrentProfile?.MailingAddress.CareOf;
                    if (string.IsNullOrEmpty(careOf))
                    {
                        PrimaryStandardAddressLine1 = CurrentProfile?.MailingAddress?.Line1?.Trim() + ", " + CurrentProfile?.MailingAddress?.Line2?.Trim();
                    }
                    else
                    {
                        PrimaryStandardAddressLine1 = careOf + ", " + CurrentProfile?.MailingAddress?.Line1?.Trim() + ", " + CurrentProfile?.MailingAddress?.Line2?.Trim();
                    }
                    // The second line is blanked only when city, state, zip and country all trim
                    // to empty; otherwise they are joined with commas, e.g. "Seattle, WA, 98101,
                    // US". A null part makes its comparison false, so the joined form is used with
                    // that part empty.
                    if (CurrentProfile?.MailingAddress?.City?.Trim() == string.Empty && CurrentProfile?.MailingAddress?.StateOrProvinceCode?.Trim() == string.Empty && CurrentProfile?.MailingAddress?.ZipOrPostalCode?.Trim() == string.Empty && CurrentProfile?.MailingAddress?.CountryCd?.Trim() == string.Empty)
                    {
                        PrimaryStandardAddressLine2 = string.Empty;
                    }
                    else
                    {
                        PrimaryStandardAddressLine2 = CurrentProfile?.MailingAddress?.City?.Trim() + ", " + CurrentProfile?.MailingAddress?.StateOrProvinceCode?.Trim() + ", " + CurrentProfile?.MailingAddress?.ZipOrPostalCode?.Trim() + ", " + CurrentProfile?.MailingAddress?.CountryCd?.Trim();
                    }
                }
                // Bind Username
                CurrentUserName.Value = Settings.UserName;

                // Bind Email
                Email.Value = !string.IsNullOrWhiteSpace(PendingEmailVerification)
                    ? PendingEmailVerification : CurrentProfile?.EmailAddress;

                // Bind Phone numbers
                BindPhoneNumbers();
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "GetProfileAsync");
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "GetProfileAsync");
        }
    }

    /// <summary>
    /// Fetches the accounts and selects one. More than one account shows the picker icon and
    /// enables the special (per-account) mailing address section; a single account hides both. A
    /// null or empty list leaves the current accounts and selection unchanged. Failures are logged
    /// and shown with the server's message when one is supplied.
    /// </summary>
    public async Task GetAccountsAndPayAmountForFirstAccountAsync(bool useCache = true)
    {
        try
        {
            // useCache is passed through, so a refresh bypasses any cached account list.
            var accountsResponse = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache: useCache);
            bool LastAccountExists = false;
            if (accountsResponse?.Accounts?.Count > 0)
            {
                //Checking User's multiple accounts
                if (accountsResponse.Accounts.Count > 1)
                {
                    // Multi-account users start with the special address section on but both
                    // address edit forms closed.
                    IsAccountsPickerIconVisible = true;
                    IsSpecialMailingAddressEnabled = true;
                    IsSpecialMailingAddressEditEnabled = false;
                    IsPrimaryMailingAddressEnabled = false;
                }
                else
                {
                    IsAccountsPickerIconVisible = false;
                    IsPrimaryMailingAddressEnabled = false;
                    IsSpecialMailingAddressEnabled = false;
                    IsSpecialMailingAddressEditEnabled = false;
                }

                Accounts.Clear();
                //Binding Picker Source
                foreach (var item in accountsResponse.Accounts)
                {
                    Accounts.Add(item);
                }

                // SelectedAccount later receives the object from local storage itself, not the
                // matching element of Accounts.
                var lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();
                LastAccountExists = false;
                if (lastViewedAccount != null)
                {
                    // The saved account number is trimmed and compared with each trimmed one. If
                    // the saved one is no longer on the list, the first account is used and saved
                    // instead.
                    if (accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
                    {
                        LastAccountExists = true;
                    }
                }
                // Reached when nothing was stored or the stored number has gone. The Count check
                // above guarantees FirstOrDefault finds an account here.
                if (lastViewedAccount == null || !LastAccountExists)
                {
                    lastViewedAccount = Accounts.FirstOrDefault(); //Selecting First Account from Accounts List
                    appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                }
                //Selecting Picker Item
                SelectedAccount = lastViewedAccount;
                // Set on the shared app manager here and again in ContractAccountSelectionChanged.
                appManager.IsUserNavigatingThroughSpecificContractAccount = true;
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "GetAccountsAndPayAmountForFirstAccountAsync");
            // The server's error message is preferred when the exception carries one.
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error);
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "GetAccountsAndPayAmountForFirstAccountAsync");
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error);
        }
    }

    /// <summary>
    /// Rebinds the account section for a newly selected account. It chooses which mailing address
    /// panel to show, clears account-level fields, saves the selection locally and rebuilds the
    /// service and mailing address lines. The guard flag makes nested calls return early, and a
    /// null value only hides the bill link and toggles the guard. Being synchronous, it starts its
    /// error dialogs without awaiting them.
    /// </summary>
    public void ContractAccountSelectionChanged(AccountInfo value)
    {
        IsViewCurrentBillVisible = false;
        if (IsContractAccountChangedInProgress)
            return;
        try
        {
            IsContractAccountChangedInProgress = true;

            if (value != null)
            {
                // An account with a fixed special address in a multi-account profile shows its own
                // address panel; one without shows the standard panel. For single-account profiles
                // neither branch runs, and the panel flags keep their values.
                if (value.IsFixAddress == true && IsSpecialMailingAddressEnabled == true)
                {
                    IsOtherMailingAddressEnabled = true;
                    IsStandardMailingAddressEnabled = false;
                    IsPrimaryMailingAddressEnabled = false;
                    IsSpecialMailingAddressEditEnabled = false;
                }
                else if (value.IsFixAddress == false && IsAccountsPickerIconVisible == true)
                {
                    IsOtherMailingAddressEnabled = false;
                    IsSpecialMailingAddressEditEnabled = false;
                    IsPrimaryMailingAddressEnabled = false;
                    IsStandardMailingAddressEnabled = true;
                }

                // Cleared before the += below, so the city is not appended to the previous
                // account's line.
                AddressLine2 = string.Empty;                
                IsActivityInProgress = true;
                // The "AccountsSelectionChange" branch clears only account-level fields and keeps
                // the profile data.
                ResetPage("AccountsSelectionChange");
                appManager.SaveLastViewedAccountToLocalDB(value);
                appManager.IsUserNavigatingThroughSpecificContractAccount = true;

                //Bind Account Details
                AccountNumber = value?.AccountNumber?.Trim();
                Address = value?.unFormattedAddress?.line_1?.Trim();
                // A missing address object leaves the second line empty, as with line_1 above.
                if (!String.IsNullOrEmpty(value?.unFormattedAddress?.city))
                {
                    AddressLine2 += value.unFormattedAddress.city.Trim();
                }
                // State and zip are appended only together. City "Seattle", state "WA" and postal
                // code "98101" give "Seattle, WA 98101". A state without a zip adds nothing, and
                // with no city the line starts with ", ".
                if (!String.IsNullOrEmpty(value?.unFormattedAddress?.state))
                {
                    if (!String.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                    {
                        AddressLine2 = AddressLine2 + ", " + value.unFormattedAddress.state + " " + value.unFormattedAddress.postal_code;
                    }
                }

                UnitNumber = value.UnitNumberDescription;

                // The per-account mailing address is formatted like the profile address in
                // GetProfileAsync. Care-of comes first when present, then line_1 and line_2, and a
                // second line of city, state, zip and country that is blanked only when all four
                // trim to empty.
                string Care_of = (!(String.IsNullOrEmpty(value?.MailingAddress?.care_of))) ? value?.MailingAddress?.care_of : "";                
                if (string.IsNullOrEmpty(Care_of))
                {
                     StandardAddressLine1 = value?.MailingAddress?.line_1?.Trim() + ", " + value?.MailingAddress?.line_2?.Trim();
                }
                else
                {
                     StandardAddressLine1 = Care_of + ", " + value?.MailingAddress?.line_1?.Trim() + ", " + value?.MailingAddress?.line_2?.Trim();
                }
                if (value?.MailingAddress?.city?.Trim() == string.Empty && value?.MailingAddress?.state?.Trim() == string.Empty && value?.MailingAddress?.postal_code?.Trim() == string.Empty && value?.MailingAddress?.country?.Trim() == string.Empty)
                {
                    StandardAddressLine2 = string.Empty;
                }
                else
                {
                    StandardAddressLine2 = value?.MailingAddress?.city?.Trim() + ", " + value?.MailingAddress?.state?.Trim() + ", " + value?.MailingAddress?.postal_code?.Trim() + ", " + value?.MailingAddress?.country?.Trim();
                }
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            IsActivityInProgress = false;
            // The busy indicator is lowered before the dialog, whose task this synchronous method
            // does not await.
            ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error);
        }
        catch (Exception ex)
        {
            IsActivityInProgress = false;
            ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error);
        }
        finally
        {
            // The guard is released even on failure. The busy flag is lowered only for a non-null
            // account, so a null selection, as sent by OnDisappearingAsync, leaves it as it was.
            IsContractAccountChangedInProgress = false;
            if (value != null)
            {
                IsActivityInProgress = false;
            }
        }
    }
    /// <summary>
    /// Clears displayed data; the type is trimmed and compared case-sensitively.
    /// "AccountsSelectionChange" clears only the account number, addresses, unit and balance. Any
    /// other value also empties the account list, name, email and phone values, then recomputes
    /// both update buttons. A null type throws inside the try and is only logged.
    /// </summary>
    public void ResetPage(string type)
    {
        try
        {
            if (string.Equals(type.Trim(), "AccountsSelectionChange"))
            {
                AccountNumber = string.Empty;
                Address = string.Empty;
                AddressLine2 = string.Empty;
                UnitNumber = string.Empty;
                PaymentBalance = null;
            }
            else
            {
                AccountNumber = string.Empty;
                Address = string.Empty;
                AddressLine2 = string.Empty;
                UnitNumber = string.Empty;
                Accounts.Clear();
                PaymentBalance = null;
                IsAccountsPickerIconVisible = false;
                AccountName = string.Empty;
                this.Email.Value = null;
                this.LandLinePhoneNumber.Value = null;
                this.CellPhoneNumber.Value = null;
                this.WorkPhoneNumber.Value = null;
                UpdateStatusOfUpdatePhoneButton();
                UpdateStatusOfUpdateEmailButton();
            }
        }
        catch (Exception e)
        {
            App.Telemetry.Error(e, this.GetType(), "ResetPage");
        }
    }

    /// <summary>
    /// Replaces the phone and email objects, so bindings switch to instances with no value and no
    /// errors, then reattaches their rules and recomputes the update buttons. Replacing rather than
    /// clearing drops any error state left from the previous visit.
    /// </summary>
    public void ResetPhoneAndEmailOnLoad()
    {
        try
        {
            LandLinePhoneNumber = new ValidatableObject<string>();
            CellPhoneNumber = new ValidatableObject<string>();
            WorkPhoneNumber = new ValidatableObject<string>();
            EditingPhoneNumbersSetup();
            Email = new ValidatableObject<string>();
            AddValidationRulesToEmail();
            UpdateStatusOfUpdatePhoneButton();
            UpdateStatusOfUpdateEmailButton();
        }
        catch (Exception e)
        {
            App.Telemetry.Error(e, this.GetType(), "ResetPhoneAndEmailOnLoad");
        }
    }

    #region credentials update2.0

    /// <summary>
    /// Returns the username form to a clean state: hidden errors off, validity null (not yet
    /// validated) and errors empty. When either field has text, the username is restored to the
    /// stored one and the password blanked. The suppression flag is raised meanwhile, so the change
    /// handlers do not validate the reset values.
    /// </summary>
    public void ClearUsernameFields()
    {
        CurrentUserName.CanShowHiddenErrorMessage = false;
        CurrentPassword.CanShowHiddenErrorMessage = false;
        CurrentPassword.Validations.Clear();
        CurrentPassword.IsValid = null;
        CurrentPassword.Errors = new List<string>();
        CurrentUserName.IsValid = null;
        CurrentUserName.Errors = new List<string>();
        if (!string.IsNullOrEmpty(CurrentUserName.Value) || !string.IsNullOrEmpty(CurrentPassword.Value))
        {
            CanStopValidatingUsernamefields = true;
            CurrentPassword.Value = string.Empty;
            CurrentUserName.Value = Settings.UserName;
            CanStopValidatingUsernamefields = false;
        }
    }

    /// <summary>
    /// Same reset for the password form. Validity becomes null, which IsPasswordFieldsValid treats
    /// as invalid, so the update button stays off until all three fields validate again.
    /// </summary>
    public void ClearPasswordFields()
    {
        CurrentPassword.IsValid = NewPassword.IsValid = ConfirmPassword.IsValid = null;
        CurrentPassword.CanShowHiddenErrorMessage = NewPassword.CanShowHiddenErrorMessage = false;
        CurrentPassword.Errors = NewPassword.Errors = ConfirmPassword.Errors = new List<string>();
        if (!string.IsNullOrEmpty(ConfirmPassword.Value) || !string.IsNullOrEmpty(NewPassword.Value) || !string.IsNullOrEmpty(CurrentPassword.Value))
        {
            CanStopValidatingPasswordfields = true;
            ConfirmPassword.Value = NewPassword.Value = CurrentPassword.Value = string.Empty;
            CanStopValidatingPasswordfields = false;
        }
    }

    /// <summary>
    /// Back arrow action, User Name Edit View
    /// </summary>
    public void OnUserNameCancelUpdateClicked()
    {
        //back to default view
        CanOpenDefaultView = true;
        CanOpenUserNameEditView = false;
        CanOpenEditableCredentialsView = false;
        ClearUsernameFields();
    }

    public void OnPasswordUpdateCancelClicked()
    {
        //back to default view
        CanOpenDefaultView = true;
        CanOpenEditableCredentialsView = false;
        ClearPasswordFields();
    }

    /// <summary>
    /// Sends the new username with the current password as confirmation; invalid fields make it
    /// return without a dialog. On success the stored username and IsUserNameUpdated are updated
    /// and the default view returns. An Unauthorized response is shown as a wrong-password message.
    /// The busy indicator is lowered once the try/catch completes.
    /// </summary>
    public async Task OnUserNameUpdateClickedAsync()
    {
        try
        {
            if (IsCurrentUsernameFieldsValid())
            {
                IsActivityInProgress = true;

                var isCurrentUserNameUpdated = await authenticateService.UpdateUsername_Micro(CurrentUserName.Value, CurrentPassword.Value);
                // Anything but true is treated as a failed update.
                if (isCurrentUserNameUpdated.success == true)
                {
                    // The stored username is replaced, so later form resets and GetProfileAsync
                    // show the new one.
                    Settings.UserName = CurrentUserName.Value;
                    CanOpenEditableCredentialsView = false;
                    //Turn on default view
                    CanOpenDefaultView = true;
                    CanOpenUserNameEditView = false;
                    IsActivityInProgress = false;
                    Settings.IsUserNameUpdated = true;
                    await ShowAlertDialog("Your username has been updated", "Success!");
                }
                else
                {
                    Settings.IsUserNameUpdated = false;
                    IsActivityInProgress = false;
                    await ShowAlertDialog("Your username update failed. Please try again.", "We're sorry.");
                }
            }
        }
        catch (ServiceAuthenticationException ex)
        {
            await ShowAlertDialog(ex?.ErrorResponse?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (HttpRequestExceptionEx ex)
        {
            // Unauthorized here means the confirming password was rejected.
            if (ex.HttpCode == HttpStatusCode.Unauthorized)
            {
                await ShowAlertDialog("Sorry, the password you entered does not match our records. Please try again.");
            }
            else
            {
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "OnUserNameUpdateClickedAsync");
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
        }

        IsActivityInProgress = false;
    }

    /// <summary>
    /// Changes the password using the current one, the new one and the auth token. Invalid fields
    /// are validated again to show their errors instead of calling the service. On success
    /// biometric sign-in is turned off, and the dialog's action signs the user out through
    /// GetNewAuthtokenAfterPasswordUpdateAsync. A false result shows a failure dialog.
    /// </summary>
    public async Task OnUpdateCredentialsClickedAsync()
    {
        try
        {
            if (IsPasswordFieldsValid())
            {
                IsActivityInProgress = true;

                // A false result means the change was not accepted, without an exception.
                if (await authenticateService.ResetPassword(CurrentPassword.Value, NewPassword.Value, App.Locator.CredentialsService.AuthToken))
                {
                    IsActivityInProgress = false;
                    Settings.IsBiometricAuthEnabled = false;
                    await ShowAlertDialog("You've been logged out. Biometric and remember me have been turned off.\n\nPlease sign in to continue. Enable biometric and remember me feature for faster access.", "Password changed", "", async () => await GetNewAuthtokenAfterPasswordUpdateAsync());
                }
                else
                {
                    IsActivityInProgress = false;
                    await ShowAlertDialog("Your password update failed. Please try again.", "We're sorry.");
                }
            }
            else
            {
                // Validating all three shows each field's errors on the form.
                currentPassword.Validate();
                newPassword.Validate();
                confirmPassword.Validate();
            }
        }
        catch (ServiceAuthenticationException ex)
        {
            await ShowAlertDialog(ex?.ErrorResponse?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (HttpRequestExceptionEx ex)
        {
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (Exception ex)
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), "OnUpdateCredentialsClickedAsync");
        }

        IsActivityInProgress = false;
    }

    /// <summary>
    /// No token is requested here: it signs out through the helper and names this page as the
    /// source. If sign-out throws, it falls back to a direct LogOut. Afterwards the page returns to
    /// the default view.
    /// </summary>
    public async Task GetNewAuthtokenAfterPasswordUpdateAsync()
    {
        try
        {
            await App.Locator.Helper.PerformSignoutAsync("AccountInformationPage");
        }
        catch (Exception ex)
        {
            OnGetNewAuthTokenFailedAsync();
            App.Telemetry.Error(ex, this.GetType(), "GetNewAuthtokenAfterPasswordUpdateAsync");
        }
        finally
        {
            IsActivityInProgress = false;
        }

        CanOpenEditableCredentialsView = false;
        CanOpenDefaultView = true; // Reset to default view instead of to credentials update view
        CanOpenUserNameEditView = false;
    }

    /// <summary>
    /// Fallback sign-out used when PerformSignoutAsync throws. It runs synchronously, and the
    /// caller's finally block lowers the busy indicator afterwards.
    /// </summary>
    private void OnGetNewAuthTokenFailedAsync()
    {
        IsActivityInProgress = true;        
        App.Locator.AuthenticationService.LogOut();
        IsActivityInProgress = true;
    }
    /// <summary>
    /// Username field of the username form, created with one hint line stating the minimum length.
    /// ClearUsernameFields refills its value from Settings.UserName.
    /// </summary>
    private ValidatableObjectForHintFields<string> currentuserName = new ValidatableObjectForHintFields<string>(new List<String> { "At least 6 characters are required" });
    public ValidatableObjectForHintFields<string> CurrentUserName
    {
        get => currentuserName;
        set
        {
            SetProperty(ref currentuserName, value);
        }
    }

    /// <summary>
    /// Current password, shared by the username form (as confirmation) and the password form, so
    /// resetting either form blanks it for both.
    /// </summary>
    private ValidatableObjectForHintFields<string> currentPassword = new ValidatableObjectForHintFields<string>(new List<string> { "Password must be at least 8 characters long." });
    public ValidatableObjectForHintFields<string> CurrentPassword
    {
        get => currentPassword;
        set
        {
            SetProperty(ref currentPassword, value);
        }
    }


    private ValidatableObjectForHintFields<string> newPassword = new ValidatableObjectForHintFields<string>(new List<string> { "Password must be at least 8 characters long." });
    public ValidatableObjectForHintFields<string> NewPassword
    {
        get => newPassword;
        set
        {
            SetProperty(ref newPassword, value);
        }
    }

    /// <summary>
    /// Confirmation field. Its ConfirmFieldValidationRule holds a copy of the new password, which
    /// OnNewPasswordEditCompleted refreshes.
    /// </summary>
    private ValidatableObject<string> confirmPassword = new ValidatableObject<string>();
    public ValidatableObject<string> ConfirmPassword
    {
        get => confirmPassword;
        set
        {
            SetProperty(ref confirmPassword, value);
        }
    }

    /// <summary>
    /// Per-keystroke username handler; a null value is ignored. Once the text reaches the minimum
    /// length the full rule set is ensured. The field is then validated unless suppression is up,
    /// and the username update button is recomputed.
    /// </summary>
    public void OnCurrentUserNameEditing()
    {
        if (currentuserName.Value == null)
            return;

        if (this.currentuserName.Value.Length >= Constants.UserNameMinimumLength)
        {
            if (!IsUserNameLengthValidationRuleAdded())
            {
                AddCurrentUserNameRangeValidationRule();
            }
        }

        if (!CanStopValidatingUsernamefields)
            this.currentuserName.Validate();

        UpdateStatusOfUpdateCurrentUserButton();
    }

    /// <summary>
    /// On completion the rules are ensured and validation runs even when suppression is raised, so
    /// leaving the field shows its result.
    /// </summary>
    public void OnNewUserNameEditingCompleted()
    {
        if (!IsUserNameLengthValidationRuleAdded())
        {
            AddCurrentUserNameRangeValidationRule();
        }
        this.currentuserName.Validate();
    }
    /// <summary>
    /// Current-password handler for the username form. The range rule is added when the length
    /// equals the minimum exactly; with a minimum of 8, the eighth typed character triggers it.
    /// Validation respects the password suppression flag, and the username button is recomputed.
    /// </summary>
    public void ValidateCurrentPassword()
    {
        if (currentPassword.Value == null)
            return;

        if (this.currentPassword.Value.Length == Constants.PasswordMinimumLength)
        {
            if (!IsCurrentPasswordRangeValidationRuleAdded())
            {
                AddCurrentPasswordRangeValidationRule();
            }
        }

        if (!CanStopValidatingPasswordfields)
        {
            this.currentPassword.Validate();

            // An empty username lowers the username suppression flag, so the next username edit is
            // validated.
            if (string.IsNullOrEmpty(this.CurrentUserName.Value))
                this.CanStopValidatingUsernamefields = false;
        }
        UpdateStatusOfUpdateCurrentUserButton();
    }

    /// <summary>
    /// Same steps as ValidateCurrentPassword, but for the password form, so it recomputes the
    /// password update button instead. An empty new password lowers the suppression flag.
    /// </summary>
    public void OnCurrentPasswordEditing()
    {
        if (currentPassword.Value == null)
            return;

        if (this.currentPassword.Value.Length == Constants.PasswordMinimumLength)
        {
            if (!IsCurrentPasswordRangeValidationRuleAdded())
            {
                AddCurrentPasswordRangeValidationRule();
            }
        }

        if (!CanStopValidatingPasswordfields)
        {
            this.currentPassword.Validate();

            if (string.IsNullOrEmpty(this.NewPassword.Value))
                this.CanStopValidatingPasswordfields = false;
        }
        UpdateStatusOfUpdatePasswordButton();
    }

    /// <summary>
    /// Rule presence is checked by exact type, so a rule derived from RangeValidationRule would not
    /// count.
    /// </summary>
    public bool IsNewPasswordRangeValidationRuleAdded()
    {
        return this.newPassword.Validations.ToList().Find(q => q.GetType() == typeof(RangeValidationRule<string>)) != null;
    }

    /// <summary>
    /// True only when all three rules from AddCurrentUserNameRangeValidationRule are present:
    /// range, required and pattern.
    /// </summary>
    public bool IsUserNameLengthValidationRuleAdded()
    {
        return this.currentuserName.Validations.ToList().Find(q => q.GetType() == typeof(RangeValidationRule<string>)) != null && this.currentuserName.Validations.ToList().Find(q => q.GetType() == typeof(IsNotNullOrEmptyRule<string>)) != null && this.currentuserName.Validations.ToList().Find(q => q.GetType() == typeof(RegexPatternMatchRule<string>)) != null;
    }
    /// <summary>
    /// Per-keystroke new-password handler. It uses the same exact-length trigger as the current
    /// password, validates unless suppressed and recomputes the password button.
    /// </summary>
    public void OnNewPasswordEditing()
    {
        if (newPassword.Value == null)
            return;

        if (this.newPassword.Value.Length == Constants.PasswordMinimumLength)
        {
            if (!IsNewPasswordRangeValidationRuleAdded())
            {
                AddNewPasswordRangeValidationRule();
            }
        }

        if (!CanStopValidatingPasswordfields)
        {
            this.newPassword.Validate();

            if (string.IsNullOrEmpty(this.ConfirmPassword.Value))
                this.CanStopValidatingPasswordfields = false;
        }

        UpdateStatusOfUpdatePasswordButton();
    }

    /// <summary>
    /// When editing ends, the new password is validated and, if valid, copied into the confirm
    /// rule's reference, so the confirmation is checked against it. This needs the
    /// ConfirmFieldValidationRule added by AddValidationRuleToConfirmPassword; without it the
    /// lookup returns null and the assignment throws.
    /// </summary>
    public void OnNewPasswordEditCompleted()
    {
        if (newPassword.Value == null)
            return;

        if (!IsNewPasswordRangeValidationRuleAdded())
        {
            AddNewPasswordRangeValidationRule();
        }

        this.newPassword.Validate();

        if (this.newPassword.IsValid.GetValueOrDefault())
        {
            ((ConfirmFieldValidationRule<string>)this.confirmPassword.Validations.FirstOrDefault(q => q.GetType() == typeof(ConfirmFieldValidationRule<string>))).ReferenceFieldValue = this.NewPassword.Value;
            this.confirmPassword.Validate();
        }

        UpdateStatusOfUpdatePasswordButton();
    }

    /// <summary>
    /// Appends a length range rule built from the password minimum and maximum constants.
    /// </summary>
    public void AddNewPasswordRangeValidationRule()
    {
        this.helper.AddRangeValidationRule<string>(this.NewPassword, Constants.PasswordMinimumLength, Constants.PasswordMaxLength, Constants.PasswordRangeValidationErrorMessage);
    }
    /// <summary>
    /// Confirmation handler. It lowers the suppression flag after one pass, so later edits
    /// validate.
    /// </summary>
    public void OnConfirmPasswordEditing()
    {
        if (confirmPassword.Value == null)
            return;

        if (!CanStopValidatingPasswordfields)
            this.confirmPassword.Validate();

        CanStopValidatingPasswordfields = false;
        UpdateStatusOfUpdatePasswordButton();
    }

    /// <summary>
    /// Unvalidated fields have IsValid null, which GetValueOrDefault turns into false, so an
    /// untouched form keeps the button off.
    /// </summary>
    public bool IsCurrentUsernameFieldsValid()
    {
        return currentuserName.IsValid.GetValueOrDefault() && currentPassword.IsValid.GetValueOrDefault();
    }

    /// <summary>
    /// True only when all three password fields have validated as valid.
    /// </summary>
    public bool IsPasswordFieldsValid()
    {
        return currentPassword.IsValid.GetValueOrDefault() && newPassword.IsValid.GetValueOrDefault() && confirmPassword.IsValid.GetValueOrDefault();
    }



    /// <summary>
    /// Same exact-type check as IsNewPasswordRangeValidationRuleAdded, applied to the current
    /// password.
    /// </summary>
    public bool IsCurrentPasswordRangeValidationRuleAdded()
    {
        return this.currentPassword.Validations.ToList().Find(q => q.GetType() == typeof(RangeValidationRule<string>)) != null;
    }

    public void AddCurrentPasswordRangeValidationRule()
    {
        this.helper.AddRangeValidationRule<string>(this.CurrentPassword, Constants.PasswordMinimumLength, Constants.PasswordMaxLength, Constants.PasswordRangeValidationErrorMessage);
    }

    /// <summary>
    /// Flips the flag only when it disagrees with current validity; e.g. false with valid fields
    /// becomes true. An agreeing value raises no change notification.
    /// </summary>
    public void UpdateStatusOfUpdateCurrentUserButton()
    {
        if (this.canEnableUpdateUsernameButton != IsCurrentUsernameFieldsValid())
        {
            CanEnableUpdateUsernameButton = !this.canEnableUpdateUsernameButton;
        }
    }

    public void UpdateStatusOfUpdatePasswordButton()
    {
        if (this.canEnableUpdatePasswordButton != IsPasswordFieldsValid())
        {
            CanEnableUpdatePasswordButton = !this.canEnableUpdatePasswordButton;
        }
    }

    /// <summary>
    /// Order matters: fields are cleared under suppression first, then rules are rebuilt. The
    /// confirm rule is therefore created with the now-empty new password as its reference until
    /// OnNewPasswordEditCompleted updates it.
    /// </summary>
    public void EditingCredentialsSetup()
    {
        ClearPasswordFields();
        AddValidationRulesToCurrentPassword();
        AddValidationRulesToNewPassword();
        AddValidationRuleToConfirmPassword();
    }

    private void AddValidationRulesToCurrentPassword()
    {
        currentPassword.Validations.Clear();
        helper.AddIsNullOrEmptyRule(this.CurrentPassword, Constants.PasswordRequiredMessage);
    }
    /// <summary>
    /// Unlike the current password, the new password gets its length range rule up front.
    /// </summary>
    private void AddValidationRulesToNewPassword()
    {
        newPassword.Validations.Clear();
        helper.AddIsNullOrEmptyRule(this.NewPassword, Constants.PasswordRequiredMessage);
        this.helper.AddRangeValidationRule<string>(this.NewPassword, Constants.PasswordMinimumLength, Constants.PasswordMaxLength, Constants.PasswordRangeValidationErrorMessage);
    }

    private void AddValidationRuleToConfirmPassword()
    {
        confirmPassword.Validations.Clear();
        helper.AddIsNullOrEmptyRule(this.ConfirmPassword, Constants.ConfirmPasswordRequiredMessage);
        this.confirmPassword.Validations.Add(new ConfirmFieldValidationRule<string> { ValidationMessage = Constants.ConfirmPasswordValidationErrorMessage, ReferenceFieldValue = this.newPassword.Value });
    }

    /// <summary>
    /// Appends the required rule and a pattern rule without clearing. The lookahead requires 6 to
    /// 50 characters in total, drawn from letters, digits and #%$^&amp;@!_.-. "user_01" matches,
    /// while "ab cd12" fails on the space and "abc" on length.
    /// </summary>
    public void AddValidationRulesToUserName()
    {
        this.AddIsNullOrEmptyRule(this.currentuserName, Constants.UserNameRequiredMessage);
        this.AddRegexPatternMatchRule(this.currentuserName, Constants.UserNameValidationErrorMessage, "^(?=.{6,50}$)([A-Za-z0-9#%$^&@!_.-]+)$");
    }

    public void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string regexPatternToBeMatched)
    {
        fieldToBeValidated.Validations.Add(new RegexPatternMatchRule<string> { ValidationMessage = validationMessage, RegexPatternTobeMatched = regexPatternToBeMatched });
    }

    /// <summary>
    /// Adds the range rule, then the required and pattern rules through
    /// AddValidationRulesToUserName; together they satisfy IsUserNameLengthValidationRuleAdded.
    /// </summary>
    public void AddCurrentUserNameRangeValidationRule()
    {
        this.currentuserName.Validations.Add(new RangeValidationRule<string>
        {
            MinimumLength = Constants.UserNameMinimumLength,
            MaxLength = Constants.UserNameMaxLength,
            ValidationMessage = Constants.UserNameRangeValidationErrorMessage
        });
        AddValidationRulesToUserName();
    }

    #endregion

    /// <summary>
    /// Runs when the page appears. After the base handler, a redirect returns early. Otherwise
    /// biometrics are probed, the switch mirrors the stored opt-in, edit views are closed and
    /// OnLoadInitializerAsync loads with the cache. The finally block lowers the busy indicator on
    /// every path, including the early return.
    /// </summary>
    public override async Task OnAppearingAsync()
    {
        try
        {
            await base.OnAppearingAsync();
            if (isRedirected)
                return;

            // Probes with alternative authentication not allowed. When this reports false, the
            // property setter also clears the stored opt-in.
            IsBiometricAuthAvailable = await CrossFingerprint.Current.IsAvailableAsync(false);
            if (IsBiometricAuthAvailable)
            {
                biometricAuthenticationType = await biometricAuthentication.GetBiometricDeviceNameAsync();
                BiometricDeviceName = "Use " + biometricAuthenticationType;

                // Equivalent to copying the stored flag into the switch.
                if (Settings.IsBiometricAuthEnabled)
                    UseBiometricAuth = Settings.IsBiometricAuthEnabled;
                else
                    UseBiometricAuth = false;
            }

            //Assign default values
            CanOpenEditableEmailView = false; //Default toggle
            CanOpenEditablePhoneNumbersView = false; //Default toggle
            
            IsOnAppearing = true;
            await OnLoadInitializerAsync(true);
            // Clears and rebuilds the email rules after the load, so they sit on the object the
            // load bound.
            AddValidationRulesToEmail();
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "OnAppearingAsync");
        }
        finally
        {
            IsActivityInProgress = false;
        }
    }

    /// <summary>
    /// Clears email entries and flags when the page goes away. Setting SelectedAccount to null lets
    /// the next appearance's selection pass the setter's change check and rebind the account
    /// section.
    /// </summary>
    public override async Task OnDisappearingAsync()
    {       
        await base.OnDisappearingAsync();
        verifyEmail.Value = null;
        email.Value = null;
        IsEnableConfirmEmail = false;
        CanEnableSubmitButton = true;
        ShowPendingVerificationMessage = false;
        SelectedAccount = null;
    }

    public void AddValidationRulesToEmail()
    {
        this.email.Validations.Clear();
        this.helper.AddIsNullOrEmptyRule(this.Email, Constants.EmailRequiredMessage);
        this.helper.AddRegexPatternMatchRule(this.Email, Constants.EmailValidationErrorMessage, "^([a-zA-Z0-9_\\-\\.]+)@([a-zA-Z0-9_\\-\\.]+)\\.([a-zA-Z]{2,5})$");
    }

    /// <summary>
    /// Per-keystroke email handler; blank input is ignored. Otherwise the value is trimmed in
    /// place, rules are added if missing, and the update button and confirm field are recomputed
    /// before the confirm field is rechecked.
    /// </summary>
    public void OnEmailEditing()
    {
        //Checking the initial entering of the fields
        if ((this.Email == null) || (Email != null && string.IsNullOrWhiteSpace(Email.Value)))
            return;

        //It will restrict enety space at first place-Apostrophe
        this.Email.Value = email.Value.Trim();

        if (!string.IsNullOrEmpty(this.Email.Value) && this.Email.Validations.Count == 0)
            AddValidationRulesToEmail();

        this.UpdateStatusOfUpdateEmailButton();

        // The confirm field is rechecked here because its match depends on the main address.
        OnVerifyEmailEditing();
    }

    /// <summary>
    /// Blank input is ignored. The trimmed value is written back, the match rule is rebuilt against
    /// the current address if the rules were cleared, and the field is validated.
    /// </summary>
    public void OnVerifyEmailEditing()
    {
        //Checking the initial entering of the fields
        if ((this.verifyEmail == null) || (verifyEmail != null && string.IsNullOrWhiteSpace(verifyEmail.Value)))
            return;

        //It will restrict enety space at first place-Apostrophe
        this.VerifyEmail.Value = verifyEmail.Value.Trim();

        if (!string.IsNullOrEmpty(this.VerifyEmail.Value))
        {
            if (this.verifyEmail.Validations.Count == 0)
            {
                AddValidationRulesToVerifyEmail();
            }
            this.verifyEmail.Validate();
        }
    }

    /// <summary>
    /// Valid and different from the profile's address, compared case-sensitively.
    /// </summary>
    public bool IsEmailFieldValid()
    {
        return email.IsValid.GetValueOrDefault() && email.Value != CurrentProfile?.EmailAddress;
    }

    /// <summary>
    /// Validates the given field, clears the confirm field's errors and rules, and hides the
    /// confirm field when the value equals the profile address ignoring case and validation did not
    /// fail. A null value makes Equals throw, which is caught and logged.
    /// </summary>
    private void UpdateStatusOfConfirmEmail(ValidatableObject<string> sourceEmailControl)
    {
        try
        {
            bool isEmailValid = sourceEmailControl.Validate();

            VerifyEmail.Errors.Clear();
            VerifyEmail.Validations.Clear();
            if (sourceEmailControl.Value.Equals(CurrentProfile?.EmailAddress, StringComparison.CurrentCultureIgnoreCase) && isEmailValid != false)
            {
                IsEnableConfirmEmail = false;
                VerifyEmail.Value = null;
                VerifyEmail.IsValid = true;
            }
            else
            {
                IsEnableConfirmEmail = true;
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "UpdateStatusOfConfirmEmail");
        }
    }


    /// <summary>
    /// Like UpdateStatusOfConfirmEmail, but the comparison with the profile address is
    /// case-sensitive and ignores the validation result.
    /// </summary>
    private void UpdateStatusOfSubmitButton(ValidatableObject<string> sourceEmailControl)
    {
        try
        {
            sourceEmailControl.Validate();

            VerifyEmail.Errors.Clear();
            VerifyEmail.Validations.Clear();
            if (sourceEmailControl.Value.Equals(CurrentProfile?.EmailAddress))
            {
                IsEnableConfirmEmail = false;
                VerifyEmail.Value = null;
                VerifyEmail.IsValid = true;
            }
            else
            {
                IsEnableConfirmEmail = true;
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "UpdateStatusOfSubmitButton");
        }
    }

    public void UpdateStatusOfUpdateEmailButton()
    {
        try
        {
            if (Email?.Value != null && !string.IsNullOrWhiteSpace(Email.Value.Trim()))
            {
                var isEmailValid = Email.Validate();
                CanEnableUpdateEmailButton = isEmailValid;
                VerifyEmail.Errors.Clear();
                VerifyEmail.Validations.Clear();
                if (Email.Value.Equals(CurrentProfile?.EmailAddress, StringComparison.CurrentCultureIgnoreCase))
                {
                    IsEnableConfirmEmail = false;
                    VerifyEmail.Value = null;
                    VerifyEmail.IsValid = true;
                }
                else
                {
                    IsEnableConfirmEmail = true;
                }
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "UpdateStatusOfUpdateEmailButton");
        }
    }

    /// <summary>
    /// Submits a new email. The address must validate; when the confirm field is shown, it must
    /// also be non-blank, valid and equal to the address ignoring case. Since &amp;&amp; binds
    /// tighter than ||, a hidden confirm field passes on its own. On success the profile and
    /// pending verification take the new address, the form closes, an interaction record is created
    /// and a dialog explains that verification is needed.
    /// </summary>
    public async Task OnUpdateEmailClickedAsync()
    {
        try
        {
            //Validating Email First                
            if (this.Email.Validate())
            {
                //Validating Confirm Email
                if (!IsEnableConfirmEmail || IsEnableConfirmEmail && !string.IsNullOrWhiteSpace(verifyEmail.Value) && this.verifyEmail.Validate() && this.Email.Value.Equals(VerifyEmail.Value, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Captured before the update, because the profile's address is overwritten on
                    // success and the interaction record needs both.
                    var oldEmail = CurrentProfile.EmailAddress;
                    IsActivityInProgress = true; //Default picker until response gets bound

                    var isEmailUpdated = false;
                    // The inner catch logs with this method's name and rethrows, so the outer
                    // catch blocks still choose the message.
                    try
                    {
                        //API
                        isEmailUpdated = await customerService.UpdateEmailAsync(email.Value, App.Locator.CredentialsService.AuthToken);
                    }
                    catch (Exception e)
                    {
                        App.Telemetry.Error(e, this.GetType(), "OnUpdateEmailClickedAsync"); 
                        throw;
                    }

                    if (isEmailUpdated)
                    {
                        if (CurrentProfile != null)
                        {
                            //Update Implicitly
                            CurrentProfile.EmailAddress = Email.Value;
                            // Also raises the pending message. GetProfileAsync and the cancel
                            // handler show this pending address ahead of the profile's.
                            PendingEmailVerification = Email.Value;
                        }
                        //Close Editing Email View
                        CanOpenEditableEmailView = false;
                        IsActivityInProgress = false;
                        IsEnableConfirmEmail = false;

                        // Records the change with the old and new addresses as tokens.
                        await interactionRecord.CreateAsync(new AccountInteractionRecord
                        {
                            InteractionType = DALSALIN.MAUI.Utilities.Constants.InteractionRecord.InteractionType.UpdateEmailAddress,
                            Tokens = new System.Collections.Generic.Dictionary<string, string> { { "OldEmail", oldEmail }, { "NewEmail", CurrentProfile.EmailAddress } }
                        });

                        await ShowAlertDialog("Your email has been updated and must be validated before your next login. We have sent a link to your new email address.", "Success!");                       
                    }
                    else
                    {
                        IsActivityInProgress = false;
                        await ShowAlertDialog("Your email update failed. Please try again.", "We're sorry.");
                    }
                }
                else
                {
                    await ShowAlertDialog(AppResources.EmailVerificationConfirmEmailError, "Email Verification");
                }
            }
            else
            {
                await ShowAlertDialog(AppResources.EmailVerificationConfirmEmailError, "Email Verification");
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            // A BadRequest whose message has the check text at an index above 0 is reported as too
            // many requests. A null message compares as false through the null-conditional.
            if (ex.HttpCode == HttpStatusCode.BadRequest && ex.Message?.IndexOf(AppResources.EmailVerificationExceedRequestsCheck) > 0)
            {
                await ShowAlertDialog(AppResources.EmailVerificationExceedRequests);
            }
            else if (ex.HttpCode == HttpStatusCode.Unauthorized)
            {
                // An Unauthorized response is reported as a credentials mismatch.
                await ShowAlertDialog("Sorry, the username and/or password you entered does not match our records. Please try again.");
            }
            else
            {
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
            }
        }
        catch (ServiceAuthenticationException ex)
        {
            await ShowAlertDialog(ex?.ErrorResponse?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (Exception ex)
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), "OnUpdateEmailClickedAsync");
        }
        IsActivityInProgress = false;
    }

    /// <summary>
    /// Closes the form and restores the displayed address, preferring the pending unverified one
    /// over the profile's; the confirm field keeps its text.
    /// </summary>
    public void OnEmailUpdateCancelButtonClicked()
    {
        CanOpenEditableEmailView = false;
        Email.Value = !string.IsNullOrWhiteSpace(PendingEmailVerification) ? PendingEmailVerification : CurrentProfile?.EmailAddress;
    }

    /// <summary>
    /// Binds the three phone fields from the profile. With no profile or no phone list they become
    /// null, which makes the editing handlers skip validation. Otherwise each entry fills the field
    /// matching its location code. A later entry with the same code overwrites an earlier one, and
    /// codes that do not parse are ignored.
    /// </summary>
    public void BindPhoneNumbers()
    {
        if (CurrentProfile == null)
        {
            LandLinePhoneNumber.Value = null;
            CellPhoneNumber.Value = null;
            WorkPhoneNumber.Value = null;
        }
        else if (CurrentProfile.PhoneNumbers == null)
        {
            LandLinePhoneNumber.Value = null;
            CellPhoneNumber.Value = null;
            WorkPhoneNumber.Value = null;
        }
        else
        {
            // Empty rather than null, so the editing handlers validate these fields when they
            // change.
            LandLinePhoneNumber.Value = string.Empty;
            CellPhoneNumber.Value = string.Empty;
            WorkPhoneNumber.Value = string.Empty;

            foreach (var phoneNumber in CurrentProfile.PhoneNumbers)
            {
                var phoneType = GetPhoneTypeEnumFromLocationCode(phoneNumber.LocationCode);
                switch (phoneType)
                {
                    case PhoneType.HOME:
                        LandLinePhoneNumber.Value = phoneNumber.Number;
                        break;
                    case PhoneType.CELL:
                        CellPhoneNumber.Value = phoneNumber.Number;
                        break;
                    case PhoneType.WORK:
                        WorkPhoneNumber.Value = phoneNumber.Number;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Parses the location code to PhoneType by member name, case-sensitively. Null or empty gives
    /// NONE, and so does any code that fails to parse, through the catch. A numeric string is
    /// accepted as an underlying value even when no member has it.
    /// </summary>
    public PhoneType GetPhoneTypeEnumFromLocationCode(string locationCode)
    {
        try
        {
            if (string.IsNullOrEmpty(locationCode))
                return PhoneType.NONE;
            return (PhoneType)Enum.Parse(typeof(PhoneType), locationCode);
        }
        catch (Exception e)
        {
            //Didn't add error log since exception will be thrown for unknown locationCodes
            //by the server and it shouldn't be logged as an exception.
            return PhoneType.NONE;
        }
    }

    /// <summary>
    /// Rebuilds the rule on all three phone fields; it runs when the phone form opens and when the
    /// page loads.
    /// </summary>
    public void EditingPhoneNumbersSetup()
    {
        AddValidationRulesToPhoneNumber(LandLinePhoneNumber);
        AddValidationRulesToPhoneNumber(CellPhoneNumber);
        AddValidationRulesToPhoneNumber(WorkPhoneNumber);
    }

    /// <summary>
    /// Clears before adding, so repeated setup leaves one formatted-number rule using
    /// PhoneNumberLength.
    /// </summary>
    private void AddValidationRulesToPhoneNumber(ValidatableObject<string> phoneNumber)
    {
        //validation rules - Phone number
        phoneNumber.Validations.Clear();
        this.helper.AddFormattedPhoneNumberValidationRule<string>(phoneNumber, Constants.PhoneNumberLength, Constants.PhoneNumberValidationErrorMessage);
    }

    /// <summary>
    /// Null values, as bound when the profile has no phone list, are skipped; anything else is
    /// validated and the update button recomputed.
    /// </summary>
    public void OnLandLinePhoneNumberEditing()
    {
        if (landLinePhoneNumber.Value == null)
            return;
        this.landLinePhoneNumber.Validate();
        this.UpdateStatusOfUpdatePhoneButton();
    }

    public void OnCellPhoneNumberEditing()
    {
        if (cellPhoneNumber.Value == null)
            return;
        this.cellPhoneNumber.Validate();
        this.UpdateStatusOfUpdatePhoneButton();
    }

    public void OnWorkPhoneNumberEditing()
    {
        if (workPhoneNumber.Value == null)
            return;
        this.workPhoneNumber.Validate();
        this.UpdateStatusOfUpdatePhoneButton();
    }

    /// <summary>
    /// Empty fields count as valid, so a user may fill any subset, but each non-empty field must
    /// have validated as valid. With the land line empty, cell valid and work invalid, the result
    /// is false; with all three empty it is true.
    /// </summary>
    public bool IsPhoneNumberFieldsValid()
    {
        bool isLandLinePhoneNumberValid = false;

        if (string.IsNullOrEmpty(this.landLinePhoneNumber.Value))
        {
            isLandLinePhoneNumberValid = true;
        }
        else
        {
            isLandLinePhoneNumberValid = this.landLinePhoneNumber.IsValid.GetValueOrDefault();
        }

        var isCellPhoneNumberValid = string.IsNullOrEmpty(this.cellPhoneNumber.Value) || this.cellPhoneNumber.IsValid.GetValueOrDefault();
        var isWorkPhoneNumberValid = string.IsNullOrEmpty(this.workPhoneNumber.Value) || this.workPhoneNumber.IsValid.GetValueOrDefault();

        if (string.IsNullOrEmpty(this.landLinePhoneNumber.Value) && string.IsNullOrEmpty(this.cellPhoneNumber.Value) && string.IsNullOrEmpty(this.workPhoneNumber.Value))
            return true;
        else if (!string.IsNullOrEmpty(this.landLinePhoneNumber.Value) || !string.IsNullOrEmpty(this.cellPhoneNumber.Value) || !string.IsNullOrEmpty(this.workPhoneNumber.Value))
            return isLandLinePhoneNumberValid && isCellPhoneNumberValid && isWorkPhoneNumberValid;

        return false;
    }

    /// <summary>
    /// Compares each stored number with RegexPatternChecker.GetDigitsFromString of its field. A
    /// missing stored entry yields null on the stored side. One difference is enough to return
    /// true.
    /// </summary>
    public bool IsAnyPhoneNumberChanged()
    {
        var isLandLineNumberChanged = CurrentProfile?.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.HOME.ToString())?.Number != RegexPatternChecker.GetDigitsFromString(this.landLinePhoneNumber.Value);
        var isMobileNumberChanged = CurrentProfile?.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.CELL.ToString())?.Number != RegexPatternChecker.GetDigitsFromString(this.cellPhoneNumber.Value);
        var isWorkNumberChanged = CurrentProfile?.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.WORK.ToString())?.Number != RegexPatternChecker.GetDigitsFromString(this.workPhoneNumber.Value);

        return isLandLineNumberChanged || isMobileNumberChanged || isWorkNumberChanged;
    }

    /// <summary>
    /// Update is offered only when the fields are valid and at least one differs from the profile.
    /// </summary>
    public bool IsPhoneNumberFieldNeedTobeUpdated()
    {
        if (!IsPhoneNumberFieldsValid())
            return false;

        return IsAnyPhoneNumberChanged();
    }

    /// <summary>
    /// Flips the phone button only when it disagrees with IsPhoneNumberFieldNeedTobeUpdated,
    /// avoiding a redundant change notification.
    /// </summary>
    public void UpdateStatusOfUpdatePhoneButton()
    {
        if (this.canEnableUpdatePhoneButton != IsPhoneNumberFieldNeedTobeUpdated())
        {
            CanEnableUpdatePhoneButton = !this.canEnableUpdatePhoneButton;
        }
    }

    /// <summary>
    /// With all three fields empty, it shows a tip instead of saving, disables the button and sets
    /// the first-time flag. Otherwise it raises the busy indicator and saves through
    /// UpdatePhoneNumbersAsync. Service errors show the server message when present, and the
    /// indicator is lowered after the try/catch.
    /// </summary>
    public async Task OnUpdatePhoneNumbersClickedAsync()
    {
        try
        {
            if (string.IsNullOrEmpty(this.LandLinePhoneNumber.Value) && string.IsNullOrEmpty(this.WorkPhoneNumber.Value) && string.IsNullOrEmpty(this.CellPhoneNumber.Value))
            {
                await ShowAlertDialog(AppResources.PhoneNumberUpdateTipPopupText, AppResources.PhoneNumberUpdateTipPopupTitle);

                CanEnableUpdatePhoneButton = false;
                IsUpdateButtonVisibleForFirstTime = true;
            }
            else
            {
                IsActivityInProgress = true;
                await UpdatePhoneNumbersAsync();
            }
        }
        catch (ServiceAuthenticationException ex)
        {
            await ShowAlertDialog(ex?.ErrorResponse?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (HttpRequestExceptionEx ex)
        {
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (Exception ex)
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), "OnUpdatePhoneNumbersClickedAsync");
        }
        IsActivityInProgress = false;
    }

    /// <summary>
    /// Closes the form and restores each field from the profile's stored number for its location
    /// code. With no profile the dereference throws and is logged, with the stack trace wrapped in
    /// a new exception.
    /// </summary>
    public void OnPhoneNumbersUpdateCancelButtonClicked()
    {
        try
        {
            this.CanOpenEditablePhoneNumbersView = false;
            LandLinePhoneNumber.Value = CurrentProfile.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.HOME.ToString())?.Number;
            CellPhoneNumber.Value = CurrentProfile.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.CELL.ToString())?.Number;
            WorkPhoneNumber.Value = CurrentProfile.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.WORK.ToString())?.Number;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex.Message, new Exception(ex.StackTrace), this.GetType(), "OnPhoneNumbersUpdateCancelButtonClicked");
        }
    }

    /// <summary>
    /// Builds the list sent to the server. Stored and field values are coalesced to empty before
    /// comparison, so null versus empty is not a change. An existing home or work entry is sent
    /// whether or not it changed, keeping its extension, previous number and IsModified flag; a new
    /// one is added only when valid and changed. An unchanged cell entry is sent as stored, while a
    /// changed cell number is sent as a new entry only when valid.
    /// </summary>
    private async Task UpdatePhoneNumbersAsync()
    {
        // All three empty: nothing is sent, the fields are rebound from the profile and the form
        // closes.
        if (string.IsNullOrEmpty(LandLinePhoneNumber.Value) && string.IsNullOrEmpty(WorkPhoneNumber.Value) && string.IsNullOrEmpty(CellPhoneNumber.Value))
        {
            BindPhoneNumbers();
            CanOpenEditablePhoneNumbersView = false;
        }
        else
        {
            var updatedPhoneNumbers = new List<LegacyPhoneNumberInfo>();
            var landLinePhonenumberCurrentNumber = CurrentProfile.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.HOME.ToString())?.Number;
            var cellPhonenumberCurrentNumber = CurrentProfile.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.CELL.ToString())?.Number;
            var workPhonenumberCurrentNumber = CurrentProfile.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.WORK.ToString())?.Number;
            bool isLandLineNumberChanged = (landLinePhonenumberCurrentNumber ?? string.Empty) != (RegexPatternChecker.GetDigitsFromString(this.landLinePhoneNumber.Value) ?? string.Empty);
            bool isMobileNumberChanged = (cellPhonenumberCurrentNumber ?? string.Empty) != (RegexPatternChecker.GetDigitsFromString(this.cellPhoneNumber.Value) ?? string.Empty);
            bool isWorkNumberChanged = (workPhonenumberCurrentNumber ?? string.Empty) != (RegexPatternChecker.GetDigitsFromString(this.workPhoneNumber.Value) ?? string.Empty);

            var landLinePhonenumberExistingDetails = CurrentProfile.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.HOME.ToString());
            if (landLinePhonenumberExistingDetails != null)
            {
                updatedPhoneNumbers.Add(new LegacyPhoneNumberInfo
                {
                    Number = RegexPatternChecker.GetDigitsFromString(this.landLinePhoneNumber.Value),
                    LocationCode = landLinePhonenumberExistingDetails.LocationCode,
                    Extension = landLinePhonenumberExistingDetails.Extension,
                    IsModified = isLandLineNumberChanged,
                    PreviousNumber = landLinePhonenumberCurrentNumber
                });
            }
            else if (this.landLinePhoneNumber.IsValid.GetValueOrDefault() && isLandLineNumberChanged)
            {
                updatedPhoneNumbers.Add(new LegacyPhoneNumberInfo
                {
                    Number = RegexPatternChecker.GetDigitsFromString(this.landLinePhoneNumber.Value),
                    LocationCode = PhoneType.HOME.ToString(),
                    IsModified = isLandLineNumberChanged,
                    PreviousNumber = string.Empty
                });
            }

            var cellPhonenumberExistingDetails = CurrentProfile.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.CELL.ToString());

            if (cellPhonenumberExistingDetails != null && !isMobileNumberChanged)
            {
                updatedPhoneNumbers.Add(new LegacyPhoneNumberInfo
                {
                    Number = RegexPatternChecker.GetDigitsFromString(this.cellPhoneNumber.Value),
                    LocationCode = cellPhonenumberExistingDetails.LocationCode,
                    Extension = cellPhonenumberExistingDetails.Extension,
                    IsModified = isMobileNumberChanged,
                    PreviousNumber = cellPhonenumberCurrentNumber
                });
            }
            else if (isMobileNumberChanged)
            {
                if (cellPhoneNumber.IsValid.GetValueOrDefault())
                {
                    updatedPhoneNumbers.Add(new LegacyPhoneNumberInfo
                    {
                        Number = RegexPatternChecker.GetDigitsFromString(this.cellPhoneNumber.Value),
                        LocationCode = PhoneType.CELL.ToString(),
                        IsModified = isMobileNumberChanged,
                        PreviousNumber = string.Empty
                    });
                }

            }
            var workPhonenumberExistingDetails = CurrentProfile.PhoneNumbers?.Find(q => q.LocationCode == PhoneType.WORK.ToString());
            if (workPhonenumberExistingDetails != null)
            {
                updatedPhoneNumbers.Add(new LegacyPhoneNumberInfo
                {
                    Number = RegexPatternChecker.GetDigitsFromString(this.workPhoneNumber.Value),
                    LocationCode = workPhonenumberExistingDetails.LocationCode,
                    Extension = workPhonenumberExistingDetails.Extension,
                    IsModified = isWorkNumberChanged,
                    PreviousNumber = workPhonenumberCurrentNumber
                });
            }
            else if (this.workPhoneNumber.IsValid.GetValueOrDefault() && isWorkNumberChanged)
            {
                updatedPhoneNumbers.Add(new LegacyPhoneNumberInfo
                {
                    Number = RegexPatternChecker.GetDigitsFromString(this.workPhoneNumber.Value),
                    LocationCode = PhoneType.WORK.ToString(),
                    IsModified = isWorkNumberChanged,
                    PreviousNumber = string.Empty
                });
            }

            //Did any got updated?
            if (isLandLineNumberChanged || isWorkNumberChanged || isLandLineNumberChanged || isWorkNumberChanged || isMobileNumberChanged)
            {
                // The server is called only when at least one number changed; otherwise the form
                // closes and the fields are rebound from the profile.
                var isPhoneNumberUpdated = await customerService.UpdatePhoneNumbersAsync(updatedPhoneNumbers, App.Locator.CredentialsService.AuthToken);

                if (isPhoneNumberUpdated)
                {
                    // One interaction record is created per changed type, with stored and new
                    // numbers as tokens; a newly added number has a null old value.
                    if (isLandLineNumberChanged)
                    {
                        await interactionRecord.CreateAsync(new AccountInteractionRecord
                        {
                            InteractionType = DALSALIN.MAUI.Utilities.Constants.InteractionRecord.InteractionType.UpdateLandLinePhoneNumber,
                            Tokens = new System.Collections.Generic.Dictionary<string, string> { { "OldLandLineNumber", landLinePhonenumberExistingDetails?.Number }, { "NewLandLineNumber", RegexPatternChecker.GetDigitsFromString(this.landLinePhoneNumber.Value) } }
                        });
                    }
                    if (isWorkNumberChanged)
                    {
                        await interactionRecord.CreateAsync(new AccountInteractionRecord
                        {
                            InteractionType = DALSALIN.MAUI.Utilities.Constants.InteractionRecord.InteractionType.UpdateWorkPhoneNumber,
                            Tokens = new System.Collections.Generic.Dictionary<string, string> { { "OldWorkNumber", workPhonenumberExistingDetails?.Number }, { "NewWorkNumber", RegexPatternChecker.GetDigitsFromString(this.workPhoneNumber.Value) } }
                        });
                    }
                    if (isMobileNumberChanged)
                    {
                        await interactionRecord.CreateAsync(new AccountInteractionRecord
                        {
                            InteractionType = DALSALIN.MAUI.Utilities.Constants.InteractionRecord.InteractionType.UpdateMobilePhoneNumber,
                            Tokens = new System.Collections.Generic.Dictionary<string, string> { { "OldCellNumber", cellPhonenumberExistingDetails?.Number }, { "NewCellNumber", RegexPatternChecker.GetDigitsFromString(this.cellPhoneNumber.Value) } }
                        });
                    }
                    // On success the local profile takes the sent list, so later change checks
                    // compare against what was saved.
                    CurrentProfile.PhoneNumbers = updatedPhoneNumbers;
                    this.CanOpenEditablePhoneNumbersView = false;
                    IsActivityInProgress = false;
                    // Rebinding after the profile list is replaced shows the numbers as saved.
                    BindPhoneNumbers();

                    await ShowAlertDialog("Your phone number has been updated", "Success!");
                }
                else
                {
                    IsActivityInProgress = false;
                    await ShowAlertDialog("Your phone number update failed. Please try again.", "We're sorry.");
                }
            }
            else
            {
                this.CanOpenEditablePhoneNumbersView = false;
                IsActivityInProgress = false;
                BindPhoneNumbers();
            }
        }
    }
    /// <summary>
    /// Reloads everything bypassing the cache and sets the refresh flag around it.
    /// </summary>
    public override async Task OnRefreshed()
    {
        IsUserRefreshing = true;

        try
        {
            await OnLoadInitializerAsync(useCache: false);
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "OnRefreshed");
            await ShowAlertDialog("We had a problem fetching the data. Please try again.");
        }

        IsUserRefreshing = false;
    }
    /// <summary>
    /// Raised with "AlphaNumeric" for foreign addresses and "Numeric" otherwise whenever a delivery
    /// region is picked, so the view can switch the zip code keyboard.
    /// </summary>
    public EventHandler<string> ZipCodeKeyboardChangeEventHandler { get; set; }

    /// <summary>
    /// Mailing form fields; Line1 and Line2 expose address1 and address2. Rules attached to these
    /// objects survive value changes, but replacing an object, as ResetMailingAddress and
    /// PrefilledMailingAddress do, drops them.
    /// </summary>
    private ValidatableObject<string> address1 = new ValidatableObject<string>();
    private ValidatableObject<string> address2 = new ValidatableObject<string>();
    private ValidatableObject<string> city = new ValidatableObject<string>();
    private ValidatableObject<string> zipcode = new ValidatableObject<string>();

    public ValidatableObject<string> Line1
    {
        get => this.address1;
        set
        {
            SetProperty(ref address1, value);
        }
    }

    public ValidatableObject<string> Line2
    {
        get => this.address2;
        set
        {
            SetProperty(ref address2, value);
        }
    }

    public ValidatableObject<string> City
    {
        get => city;
        set { SetProperty(ref city, value); }
    }

    public ValidatableObject<string> ZipCode
    {
        get => zipcode;
        set
        {
            SetProperty(ref zipcode, value);
        }
    }

    /// <summary>
    /// Filled in place by PopulateCountryandState; States and Country then receive the same
    /// instances back.
    /// </summary>
    private ObservableCollection<string> state = new ObservableCollection<string>();

    public ObservableCollection<string> States
    {
        get => state;
        set { SetProperty(ref state, value); }
    }

    private ObservableCollection<string> country = new ObservableCollection<string>();
    public ObservableCollection<string> Country
    {
        get => country;
        set { SetProperty(ref country, value); }
    }

    /// <summary>
    /// Region display names; their order is what GetDeliveryType maps.
    /// </summary>
    List<string> deliveryRegion = new List<string>();
    public List<string> DeliveryRegions
    {
        get => this.deliveryRegion;
        set { SetProperty(ref deliveryRegion, value); }
    }

    /// <summary>
    /// Care-of line. It has no validation rules and is simply copied into each request built here.
    /// </summary>
    ValidatableObject<string> careOf = new ValidatableObject<string>();
    public ValidatableObject<string> CareOf
    {
        get => careOf;
        set
        {
            SetProperty(ref careOf, value);
        }
    }

    /// <summary>
    /// Set by the DeliverySelectedItem setter and hidden again by ResetMailingAddress.
    /// </summary>
    bool isCountryVisible;
    public bool IsCountryVisible
    {
        get => isCountryVisible;
        set
        {
            SetProperty(ref isCountryVisible, value);
        }
    }
    /// <summary>
    /// Picking a region stores it, shows the country picker for foreign, military and general
    /// delivery, and resets the rules. Foreign gets alphanumeric zip rules and a required country;
    /// military and general delivery, though showing the country picker, get the numeric zip rules
    /// and a required state like the other regions. The zip is validated at once and the keyboard
    /// event raised. No change check is made, so re-picking a region reruns this; null is stored
    /// without touching rules.
    /// </summary>
    string deliverySelectedItem;
    public string DeliverySelectedItem
    {
        get => deliverySelectedItem;
        set
        {
            if (value != null)
            {
                SetProperty(ref deliverySelectedItem, value);
                var deliveryRegionType = GetDeliveryType();
                if (deliveryRegionType == DeliveryRegionType.Foriegn || deliveryRegionType == DeliveryRegionType.Military || deliveryRegionType == DeliveryRegionType.GeneralDelivery)
                {
                    IsCountryVisible = true;
                }
                else
                {
                    IsCountryVisible = false;
                }

                //International validation
                if (deliveryRegionType == DeliveryRegionType.Foriegn)
                {
                    this.AddValidationRulesToStreet();
                    this.AddValidationRulesToApt();
                    this.AddValidationRulesToCity();
                    this.AddValidationRulesToZipCodeForeign();
                    this.AddValidationRuleToSelectedCountry();
                    zipcode.Validate();
                    ZipCodeKeyboardChangeEventHandler?.Invoke(this, "AlphaNumeric");
                }
                //Standard validation
                else
                {
                    this.AddValidationRulesToStreet();
                    this.AddValidationRulesToApt();
                    this.AddValidationRulesToCity();
                    this.AddValidationRulesToZipCode();
                    this.AddValidationRuleToSelectedState();
                    zipcode.Validate();
                    ZipCodeKeyboardChangeEventHandler?.Invoke(this, "Numeric");
                }
            }
            else
                SetProperty(ref deliverySelectedItem, value);

        }
    }
    string stateArraySelectedItem;
    public string StateArraySelectedItem
    {
        get => stateArraySelectedItem;
        set
        {
            if (value != null)
            {
                if (stateArraySelectedItem == null)
                    SetProperty(ref stateArraySelectedItem, value);
                else if (!stateArraySelectedItem.Equals(value))
                    SetProperty(ref stateArraySelectedItem, value);
            }
            else
                SetProperty(ref stateArraySelectedItem, value);
        }
    }
    /// <summary>
    /// Bound state selection; the country selection below works the same way.
    /// OnValidateClickedAsync checks one or the other depending on the delivery region.
    /// </summary>
    ValidatableObject<string> stateSelectedItem = new ValidatableObject<string>();
    public ValidatableObject<string> StateSelectedItem
    {
        get => stateSelectedItem;
        set
        {
            SetProperty(ref stateSelectedItem, value);
        }
    }
    ValidatableObject<string> countrySelectedItem = new ValidatableObject<string>();
    public ValidatableObject<string> CountrySelectedItem
    {
        get => countrySelectedItem;
        set
        {
            SetProperty(ref countrySelectedItem, value);
        }
    }

    /// <summary>
    /// These panel flags are set together by the selection, edit, cancel and save handlers to
    /// choose which mailing address panels and forms the view shows. IsSpecialMailingAddressEnabled
    /// largely follows whether the profile has more than one account.
    /// </summary>
    bool isSpecialMailingAddressEnabled;
    public bool IsSpecialMailingAddressEnabled
    {
        get => isSpecialMailingAddressEnabled;
        set
        {
            SetProperty(ref isSpecialMailingAddressEnabled, value);
        }
    }
    bool isSpecialMailingAddressEditEnabled;
    public bool IsSpecialMailingAddressEditEnabled
    {
        get => isSpecialMailingAddressEditEnabled;
        set
        {
            SetProperty(ref isSpecialMailingAddressEditEnabled, value);
        }
    }

    bool isStandardMailingAddressEnabled;
    public bool IsStandardMailingAddressEnabled
    {
        get => isStandardMailingAddressEnabled;
        set
        {
            SetProperty(ref isStandardMailingAddressEnabled, value);
        }
    }

    /// <summary>
    /// The selected account's mailing address lines, built in ContractAccountSelectionChanged. The
    /// Primary* lines come from the profile in GetProfileAsync.
    /// </summary>
    string standardAddressLine1;
    public string StandardAddressLine1
    {
        get => standardAddressLine1;
        set
        {
            SetProperty(ref standardAddressLine1, value);
        }
    }
    string primaryStandardAddressLine1;
    public string PrimaryStandardAddressLine1
    {
        get => primaryStandardAddressLine1;
        set
        {
            SetProperty(ref primaryStandardAddressLine1, value);
        }
    }
    bool isOtherMailingAddressEnabled;
    public bool IsOtherMailingAddressEnabled
    {
        get => isOtherMailingAddressEnabled;
        set
        {
            SetProperty(ref isOtherMailingAddressEnabled, value);
        }
    }
    bool isPrimarySwitchVisible;
    public bool IsPrimarySwitchVisible
    {
        get => isPrimarySwitchVisible;
        set
        {
            SetProperty(ref isPrimarySwitchVisible, value);
        }
    }
    bool isPrimaryMailingAddressEnabled;
    public bool IsPrimaryMailingAddressEnabled
    {
        get => isPrimaryMailingAddressEnabled;
        set
        {
            SetProperty(ref isPrimaryMailingAddressEnabled, value);
        }
    }
    string standardAddressLine2;
    public string StandardAddressLine2
    {
        get => standardAddressLine2;
        set
        {
            SetProperty(ref standardAddressLine2, value);
        }
    }
    string primaryStandardAddressLine2;
    public string PrimaryStandardAddressLine2
    {
        get => primaryStandardAddressLine2;
        set
        {
            SetProperty(ref primaryStandardAddressLine2, value);
        }
    }
    /// <summary>
    /// Background colour bound by the mailing form; ResetMailingAddress sets it back to
    /// transparent.
    /// </summary>
    private Microsoft.Maui.Graphics.Color isbackground = Colors.Transparent;
    public Microsoft.Maui.Graphics.Color Isbackground
    {
        get => this.isbackground;
        set
        {
            SetProperty(ref isbackground, value);
        }
    }



    /// <summary>
    /// Enabled when an address is picked through SelectedAddress, and turned off when the form is
    /// reset or reopened.
    /// </summary>
    bool canEnableUpdateMailingAddress = false;
    public bool CanEnableUpdateMailingAddress
    {
        get => canEnableUpdateMailingAddress;
        set
        {
            SetProperty(ref canEnableUpdateMailingAddress, value);
        }
    }
    FormattedMailingAddress selectedAddress;
    public FormattedMailingAddress SelectedAddress
    {
        get => selectedAddress;
        set
        {
            SetProperty(ref selectedAddress, value);
            // An address picked from the validated ones can be saved.
            CanEnableUpdateMailingAddress = value != null;
        }
    }

    /// <summary>
    /// Plain setter without change notification; callers clear and refill the existing collection,
    /// which the view observes.
    /// </summary>
    ObservableCollection<FormattedMailingAddress> mailingaddressitems = new ObservableCollection<FormattedMailingAddress>();
    public ObservableCollection<FormattedMailingAddress> Mailingaddressitems
    {
        get => mailingaddressitems;
        set { mailingaddressitems = value; }
    }
    /// <summary>
    /// Holds the address as entered, formatted for display, next to the validated suggestion in
    /// Mailingaddressitems.
    /// </summary>
    ObservableCollection<FormattedMailingAddress> mailingEnteredaddressitems = new ObservableCollection<FormattedMailingAddress>();
    public ObservableCollection<FormattedMailingAddress> MailingEnteredaddressitems
    {
        get => mailingEnteredaddressitems;
        set { mailingEnteredaddressitems = value; }
    }

    /// <summary>
    /// Set to 40 after each validation that fills the address lists.
    /// </summary>
    int listViewHeight;
    public int ListViewHeight
    {
        get => listViewHeight;
        set
        {
            SetProperty(ref listViewHeight, value);
        }
    }

    bool isValidatedMailingAddressVisible;
    public bool IsValidatedMailingAddressVisible
    {
        get => isValidatedMailingAddressVisible;
        set
        {
            SetProperty(ref isValidatedMailingAddressVisible, value);
        }
    }

    /// <summary>
    /// These append a required rule without clearing first; the second address line uses the same
    /// required message as the street.
    /// </summary>
    public void AddValidationRulesToStreet()
    {
        AddIsNullOrEmptyRule(address1, Constants.AddressRequiredMessage);
    }
    public void AddValidationRulesToApt()
    {
        AddIsNullOrEmptyRule(address2, Constants.AddressRequiredMessage);
    }

    public void AddValidationRulesToCity()
    {
        AddIsNullOrEmptyRule(city, Constants.CityRequiredMessage);
    }

    /// <summary>
    /// Rebuilt from scratch: required, digits only, and a length range from the ServiceAddZipCode
    /// constants. "98101" passes the pattern while "9810A" fails; an empty string passes the
    /// pattern but not the required rule.
    /// </summary>
    public void AddValidationRulesToZipCode()
    {
        zipcode.Validations?.Clear();
        AddIsNullOrEmptyRule(zipcode, Constants.ZipCodeRequiredMessage);
        zipcode.Validations.Add(new RegexPatternMatchRule<string> { ValidationMessage = Constants.ZipCodeInvalidMessage, RegexPatternTobeMatched = "^[0-9]*$" });
        zipcode.Validations.Add(new RangeValidationRule<string> { ValidationMessage = Constants.ServiceAddZipCodeLengthErrorMessage,MaxLength = Constants.ServiceAddZipCodeMaxLength, MinimumLength = Constants.ServiceAddZipCodeMinimumLength });
    }

    /// <summary>
    /// Foreign variant allowing letters and digits: "SW1A1AA" passes the pattern, but "SW1A 1AA"
    /// fails on the space. The length range is the same as for domestic codes.
    /// </summary>
    public void AddValidationRulesToZipCodeForeign()
    {
        zipcode.Validations?.Clear();
        AddIsNullOrEmptyRule(zipcode, Constants.ZipCodeRequiredMessage);
        zipcode.Validations.Add(new RegexPatternMatchRule<string> { ValidationMessage = Constants.ZipCodeInvalidMessage, RegexPatternTobeMatched = "^[A-Za-z0-9]*$" });
        zipcode.Validations.Add(new RangeValidationRule<string> { ValidationMessage = Constants.ServiceAddZipCodeLengthErrorMessage, MaxLength = Constants.ServiceAddZipCodeMaxLength, MinimumLength = Constants.ServiceAddZipCodeMinimumLength });
    }

    /// <summary>
    /// Shows the standard panel for the selected account and re-sends the profile's current mailing
    /// address with skipDqm. UpdatePrimaryAddressToServerAsync then deletes the account's special
    /// address. Afterwards the special section follows whether there are several accounts.
    /// </summary>
    public async Task PrimaryAddressChangeMethod()
    {
        IsStandardMailingAddressEnabled = true;
        IsOtherMailingAddressEnabled = false;
        IsPrimaryMailingAddressEnabled = false;
        IsSpecialMailingAddressEditEnabled = false;
        var addressInfo = new UpdateMailingAddressRequest
        {
            line_1 = CurrentProfile?.MailingAddress?.Line1,
            line_2 = CurrentProfile?.MailingAddress?.Line2,
            city = CurrentProfile?.MailingAddress?.City,
            postal_code = CurrentProfile?.MailingAddress?.ZipOrPostalCode,
            state = CurrentProfile?.MailingAddress?.StateOrProvinceCode,
            country = CurrentProfile?.MailingAddress?.CountryCd,
            care_of = CurrentProfile?.MailingAddress?.CareOf,
            skipDqm = true
        };
        await UpdatePrimaryAddressToServerAsync(addressInfo);
        IsSpecialMailingAddressEnabled = IsAccountsPickerIconVisible ? true : false;
    }

    /// <summary>
    /// Opens the per-account address form prefilled from the selected account and clears earlier
    /// validation results.
    /// </summary>
    public void SpecialAddressChangeMethod()
    {
        IsStandardMailingAddressEnabled = false;
        CanEnableUpdateMailingAddress = false;
        IsValidatedMailingAddressVisible = false;
        IsPrimaryMailingAddressEnabled = false;
        IsSpecialMailingAddressEnabled = true;
        IsOtherMailingAddressEnabled = true;
        IsSpecialMailingAddressEditEnabled = true;
        PrefilledMailingAddress();
    }

    /// <summary>
    /// Opens the primary address form prefilled from the profile. The special section stays
    /// available only for multi-account profiles.
    /// </summary>
    public void PrimaryMailingEditAddressClick()
    {
        IsStandardMailingAddressEnabled = true;
        IsPrimaryMailingAddressEnabled = true;
        IsOtherMailingAddressEnabled = false;
        IsSpecialMailingAddressEditEnabled = false;
        CanEnableUpdateMailingAddress = false;
        IsValidatedMailingAddressVisible = false;
        if (IsAccountsPickerIconVisible)
        {
            IsSpecialMailingAddressEnabled = true;
        }
        else
        {
            IsSpecialMailingAddressEnabled = false;
        }
        PrefilledPrimaryMailingAddress();
    }

    /// <summary>
    /// Same as SpecialAddressChangeMethod, reached from the special address edit command.
    /// </summary>
    public void SpecialMailingEditAddressClick()
    {
        IsStandardMailingAddressEnabled = false;
        IsPrimaryMailingAddressEnabled = false;
        IsOtherMailingAddressEnabled = true;
        IsSpecialMailingAddressEnabled = true;
        IsSpecialMailingAddressEditEnabled = true;
        CanEnableUpdateMailingAddress = false;
        IsValidatedMailingAddressVisible = false;
        PrefilledMailingAddress();
    }

    public void AddValidationRuleToSelectedState()
    {
        AddIsNullOrEmptyRule(stateSelectedItem, Constants.StateRequiredMessage);
    }
    public void AddValidationRuleToSelectedCountry()
    {
        AddIsNullOrEmptyRule(countrySelectedItem, Constants.CountryRequiredMessage);
    }
    /// <summary>
    /// Appends a required rule without removing existing ones.
    /// </summary>
    private void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
    {
        fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = validationMessage });
    }


    /// <summary>
    /// Per-keystroke validation against whatever rules are attached to the field.
    /// </summary>
    public void OnAddress1Editing()
    {
        this.address1.Validate();
    }
    public void OnAddress2Editing()
    {
        this.address2.Validate();
    }
    public void CityEditing()
    {
        this.city.Validate();
    }
    public void ZipCodeEditing()
    {
        this.zipcode.Validate();
    }

    /// <summary>
    /// Ignores null; adds the required rule when the field has none, then validates.
    /// </summary>
    public void OnSelectingStateEditing()
    {
        if (StateSelectedItem.Value == null)
            return;

        if (!string.IsNullOrEmpty(StateSelectedItem.Value) && StateSelectedItem.Validations.Count == 0)
            AddValidationRuleToSelectedState();
        this.StateSelectedItem.Validate();
    }

    public void OnSelectingCountryEditing()
    {
        if (CountrySelectedItem.Value == null)
            return;

        if (!string.IsNullOrEmpty(CountrySelectedItem.Value) && CountrySelectedItem.Validations.Count == 0)
            AddValidationRuleToSelectedCountry();
        this.CountrySelectedItem.Validate();
    }

    /// <summary>
    /// Empties both address lists, hides them and disables the save button until a new pick.
    /// </summary>
    private void ResetFieldsWhichFilledAfterValidatingMailingAddress()
    {
        Mailingaddressitems.Clear();
        MailingEnteredaddressitems.Clear();
        CanEnableUpdateMailingAddress = false;
        IsValidatedMailingAddressVisible = false;
    }

    /// <summary>
    /// Validates the mailing form and sends it on. Earlier results are cleared, missing rules added
    /// and the fields validated. Street, city and zip must be valid before a request is built; the
    /// second line's result does not gate it. Foreign, military and general delivery need a
    /// country, while other regions need a valid state and are sent with country "US". An invalid
    /// form replaces the selector that does not apply, and AddValidationRules restores its rules
    /// next time.
    /// </summary>
    public async Task OnValidateClickedAsync()
    {
        try
        {
            IsActivityInProgress = true;
            ResetFieldsWhichFilledAfterValidatingMailingAddress();
            AddValidationRules();
            address1.Validate();
            address2.Validate();
            city.Validate();
            zipcode.Validate();
            //Checking for the selected country id international and "US", then validating state fields
            var deliveryRegionType = GetDeliveryType();
            if (deliveryRegionType == DeliveryRegionType.Foriegn || deliveryRegionType == DeliveryRegionType.Military || deliveryRegionType == DeliveryRegionType.GeneralDelivery)
            {
                this.countrySelectedItem.Validate();
            }
            else
            {
                this.stateSelectedItem.Validate();
            }

            if (address1.IsValid == true && city.IsValid == true && zipcode.IsValid == true)
            {
                ValidateMailingAddressRequest mailingAddressInfo = new ValidateMailingAddressRequest();
                mailingAddressInfo.address1 = address1.Value;
                mailingAddressInfo.address2 = address2.Value;
                mailingAddressInfo.city = city.Value;
                mailingAddressInfo.postalCode = zipcode.Value;
                mailingAddressInfo.stateOrProvince = stateSelectedItem.Value;
                if (deliveryRegionType == DeliveryRegionType.Foriegn || deliveryRegionType == DeliveryRegionType.Military || deliveryRegionType == DeliveryRegionType.GeneralDelivery)
                {
                    // Proceeds when a country value exists even if its validation did not pass;
                    // only a null, unvalidated country stops here.
                    if (countrySelectedItem.Value == null && countrySelectedItem.IsValid != true)
                    {
                        countrySelectedItem.Validate();
                        IsActivityInProgress = false;
                    }
                    else
                    {
                        mailingAddressInfo.country = countrySelectedItem.Value;
                        await SendValidatableDetailsToServerAsync(mailingAddressInfo);
                    }
                }
                else
                {
                    if (stateSelectedItem.IsValid != true)
                    {
                        stateSelectedItem.Validate();
                        IsActivityInProgress = false;
                    }
                    else
                    {
                        // Writes "US" into the bound country field as well as into the request.
                        countrySelectedItem.Value = "US";
                        mailingAddressInfo.country = countrySelectedItem.Value;
                        await SendValidatableDetailsToServerAsync(mailingAddressInfo);
                    }
                }
            }
            else
            {
                address1.Validate();
                address2.Validate();
                city.Validate();
                zipcode.Validate();
                //Checking for the international flag and resetting fields
                if (deliveryRegionType == DeliveryRegionType.Foriegn || deliveryRegionType == DeliveryRegionType.Military || deliveryRegionType == DeliveryRegionType.GeneralDelivery)
                {
                    StateSelectedItem = new ValidatableObject<string>();
                    countrySelectedItem.Validate();
                }
                else
                {
                    CountrySelectedItem = new ValidatableObject<string>();
                    stateSelectedItem.Validate();
                }
            }

        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "OnValidateClickedAsync");
        }
        finally
        {

            IsActivityInProgress = false;

        }
    }

    /// <summary>
    /// Prepares the address choices; without network access it alerts. For foreign, military and
    /// general delivery no server check is made and only the entered address is listed. Otherwise
    /// addressService validates the address: a valid reply lists the suggestion and the entered
    /// address, while an invalid reply or a NotFound response shows an invalid-address message. The
    /// inner catch handles service errors and the outer one the remaining failures.
    /// </summary>
    private async Task SendValidatableDetailsToServerAsync(ValidateMailingAddressRequest mailingAddressInfo)
    {
        try
        {
            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
            }
            else
            {
                try
                {
                    var type = GetDeliveryType();
                    if (type == DeliveryRegionType.Foriegn || type == DeliveryRegionType.Military || type == DeliveryRegionType.GeneralDelivery)
                    {
                        mailingaddressitems.Clear();
                        MailingEnteredaddressitems.Clear();
                        var updateMailingAddress = new UpdateMailingAddressInfo()
                        {
                            care_of = CareOf.Value,
                            line_1 = Line1.Value,
                            line_2 = Line2.Value,
                            city = City.Value,
                            postal_code = ZipCode.Value,
                            state = StateSelectedItem.Value,
                            country = CountrySelectedItem.Value
                        };
                        string stCareOf = string.IsNullOrEmpty(careOf?.Value) ? "" : careOf?.Value?.Trim() + " ";
                        string stLine1 = string.IsNullOrEmpty(address1?.Value) ? "" : address1?.Value?.Trim() + " ";
                        string stLine2 = string.IsNullOrEmpty(address2?.Value) ? "" : address2.Value?.Trim();
                        string stState = string.IsNullOrEmpty(stateSelectedItem?.Value) ? "" : stateSelectedItem?.Value?.Trim() + " ";
                        MailingEnteredaddressitems.Add(new FormattedMailingAddress { MailingAddressInfo = updateMailingAddress, FormattedEnteredmailingAddress = (stCareOf + stLine1 + stLine2).Trim() + ", " + City.Value.Trim() + ", " + stState + ZipCode.Value });
                        ListViewHeight = 40;
                        IsValidatedMailingAddressVisible = true;
                    }
                    else
                    {
                        var addressInfo = await addressService.MailingValidateAddress(mailingAddressInfo.address1, mailingAddressInfo.address2, mailingAddressInfo.city, mailingAddressInfo.postalCode, mailingAddressInfo.stateOrProvince, mailingAddressInfo?.country);
                        if (addressInfo != null && addressInfo.isValid == true)
                        {
                            // The suggestion keeps the entered care-of, because the validation
                            // reply carries none.
                            var validatedAddress = addressInfo.address;

                            Mailingaddressitems.Clear();
                            MailingEnteredaddressitems.Clear();
                            var formattedAddress = new UpdateMailingAddressInfo()
                            {
                                care_of = CareOf.Value,//Interface has only care of.
                                line_1 = validatedAddress.address1,
                                line_2 = validatedAddress.address2,
                                city = validatedAddress.city,
                                postal_code = validatedAddress.postalCode,
                                state = validatedAddress.stateOrProvince,
                                country = validatedAddress.country
                            };
                            Mailingaddressitems.Add(new FormattedMailingAddress { MailingAddressInfo = formattedAddress, FormattedmailingAddress = (string.IsNullOrEmpty(formattedAddress.care_of) ? "" : formattedAddress.care_of + " ") + formattedAddress.line_1 + " " + formattedAddress.line_2 + ", " + formattedAddress.city + ", " + formattedAddress.state + " " + formattedAddress.postal_code });
                            var updateMailingAddress = new UpdateMailingAddressInfo()
                            {
                                care_of = CareOf.Value,
                                line_1 = Line1.Value,
                                line_2 = Line2.Value,
                                city = City.Value,
                                postal_code = ZipCode.Value,
                                state = StateSelectedItem.Value,
                                country = CountrySelectedItem.Value
                            };
                            string stCareOf = string.IsNullOrEmpty(careOf?.Value) ? "" : careOf?.Value?.Trim() + " ";
                            string stLine1 = string.IsNullOrEmpty(address1?.Value) ? "" : address1?.Value?.Trim() + " ";
                            string stLine2 = string.IsNullOrEmpty(address2?.Value) ? "" : address2.Value?.Trim();
                            string stState = string.IsNullOrEmpty(stateSelectedItem?.Value) ? "" : stateSelectedItem?.Value?.Trim() + " ";
                            MailingEnteredaddressitems.Add(new FormattedMailingAddress { MailingAddressInfo = updateMailingAddress, FormattedEnteredmailingAddress = (stCareOf + stLine1 + stLine2).Trim() + ", " + City.Value.Trim() + ", " + stState + ZipCode.Value });
                            ListViewHeight = 40;
                            IsValidatedMailingAddressVisible = true;
                            IsActivityInProgress = false;
                        }
                        else
                        {
                            await ShowAlertDialog("Your mailing address is invalid. Please try again.");
                        }
                    }
                }
                catch (HttpRequestExceptionEx ex)
                {
                    // NotFound from the validator is shown as an invalid address rather than a
                    // server error.
                    if (ex.HttpCode == HttpStatusCode.NotFound)
                        await ShowAlertDialog("Your mailing address is invalid. Please try again.");
                    else
                        await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
                }
                catch (Exception ex)
                {
                    await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                    App.Telemetry.Error(ex, this.GetType(), "SendValidatableDetailsToServerAsync");
                }
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (Exception ex)
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), "SendValidatableDetailsToServerAsync");
        }
        IsActivityInProgress = false;

    }
    /// <summary>
    /// Saves the picked address as the profile's primary mailing address with skipDqm set; with no
    /// pick a generic error is shown. The busy indicator is lowered in both branches.
    /// </summary>
    public async Task UpdatePrimayMailingClickedAsync()
    {
        IsActivityInProgress = true;
        if (SelectedAddress?.MailingAddressInfo != null)
        {
            try
            {
                var addressInfo = new UpdateMailingAddressRequest
                {
                    line_1 = SelectedAddress?.MailingAddressInfo?.line_1,
                    line_2 = SelectedAddress?.MailingAddressInfo?.line_2,
                    city = SelectedAddress?.MailingAddressInfo?.city,
                    postal_code = SelectedAddress?.MailingAddressInfo?.postal_code,
                    state = SelectedAddress?.MailingAddressInfo?.state,
                    country = SelectedAddress?.MailingAddressInfo?.country,
                    care_of = SelectedAddress?.MailingAddressInfo?.care_of,
                    skipDqm = true
                };
                await UpdatePrimaryAddressToServerAsync(addressInfo);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), "UpdatePrimayMailingClickedAsync");
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }
        else
        {
            IsActivityInProgress = false;
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
        }

    }
    /// <summary>
    /// Saves the picked address as the selected account's special mailing address through
    /// UpdateAddressToServerAsync; with no pick a generic error is shown.
    /// </summary>
    public async Task OnUpdateMailingAddressClickedAsync()
    {
        IsActivityInProgress = true;
        if (SelectedAddress?.MailingAddressInfo != null)
        {
            try
            {
                await UpdateAddressToServerAsync(SelectedAddress.MailingAddressInfo);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), "OnUpdateMailingAddressClickedAsync");
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }
        else
        {
            IsActivityInProgress = false;
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
        }

    }
    private void ValidateFields()
    {
        this.address1.Validate();
        this.address2.Validate();
        this.city.Validate();
        this.zipcode.Validate();
        this.stateSelectedItem.Validate();
        this.countrySelectedItem.Validate();
    }

    /// <summary>
    /// Adds rules only to fields that have none, so repeated validation does not stack them. State
    /// and country both get a required rule, but OnValidateClickedAsync validates only the one
    /// matching the region.
    /// </summary>
    private void AddValidationRules()
    {
        if (address1.Validations.Count == 0)
            this.AddValidationRulesToStreet();
        if (address2.Validations.Count == 0)
            this.AddValidationRulesToApt();
        if (city.Validations.Count == 0)
            this.AddValidationRulesToCity();
        if (zipcode.Validations.Count == 0)
            this.AddValidationRulesToZipCode();
        if (stateSelectedItem.Validations.Count == 0)
            this.AddValidationRuleToSelectedState();
        if (countrySelectedItem.Validations.Count == 0)
            this.AddValidationRuleToSelectedCountry();
    }

    /// <summary>
    /// Saves the primary address; a non-zero result means success. A profile reload is then started
    /// bypassing the cache, and the selected account's special address is deleted. Accounts are
    /// refetched bypassing the cache, and the account with the exact same number is rebound. An
    /// error resets the panels: the standard panel closes and, for multi-account profiles, the
    /// special and other panels open.
    /// </summary>
    private async Task UpdatePrimaryAddressToServerAsync(UpdateMailingAddressRequest mailingAddressInfo)
    {
        try
        {
            IsActivityInProgress = true;

            //1. API
            var result = await customerService.UpdatePrimaryMailingaddressAsync(mailingAddressInfo);
            if (result != 0)
            {
                GetProfileAsync(false);
                var specialaddressdeleted = await accountService.DeleteSpecialMailingAddressForContractAccount(selectedAccount.AccountNumber);
                if (specialaddressdeleted.IsDeleted)
                {
                    var latestupatedaccountinformation = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, false);
                    var selectedaccount = latestupatedaccountinformation.Accounts.Where(x => x.AccountNumber == SelectedAccount.AccountNumber).FirstOrDefault();
                    // Called directly as well as through the setter, so the account section is
                    // rebuilt even if the setter treats the refetched account as unchanged.
                    ContractAccountSelectionChanged(selectedaccount);
                    SelectedAccount = selectedaccount;
                    await ShowAlertDialog("Your mailing address has been updated", "Success");
                    IsPrimaryMailingAddressEnabled = false;
                    IsValidatedMailingAddressVisible = false;
                }
                else
                {
                    await ShowAlertDialog("Your mailing address update failed. Please try again.", "We are Sorry");
                }
            }
            else
            {
                await ShowAlertDialog("Your mailing address update failed. Please try again.", "We are Sorry");
            }

            IsActivityInProgress = false;
        }
        catch (HttpRequestExceptionEx ex)
        {
            IsActivityInProgress = false;
            IsStandardMailingAddressEnabled = false;
            IsSpecialMailingAddressEnabled = IsAccountsPickerIconVisible ? true : false;
            if (IsSpecialMailingAddressEnabled)
            {
                IsOtherMailingAddressEnabled = true;
            }
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), "UpdatePrimaryAddressToServerAsync");
        }
        catch (Exception ex)
        {
            IsStandardMailingAddressEnabled = false;
            IsSpecialMailingAddressEnabled = IsAccountsPickerIconVisible ? true : false;
            if (IsSpecialMailingAddressEnabled)
            {
                IsOtherMailingAddressEnabled = true;
            }
            IsSpecialMailingAddressEnabled = IsAccountsPickerIconVisible ? true : false;
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), "UpdatePrimaryAddressToServerAsync");
        }
    }

    /// <summary>
    /// Saves the picked address as the special address of the account in AccountNumber, the trimmed
    /// number of the current selection. On success the per-account panels open, accounts are
    /// refetched without the cache, and the selection is rebound as after a primary update.
    /// </summary>
    private async Task UpdateAddressToServerAsync(UpdateMailingAddressInfo mailingAddressInfo)
    {
        try
        {
            //1. API 
            var result = await accountService.UpdateMailingAddressForContractAccount(AccountNumber, mailingAddressInfo);
            if (result)
            {
                IsSpecialMailingAddressEnabled = true;
                IsOtherMailingAddressEnabled = true;
                IsStandardMailingAddressEnabled = false;
                IsPrimaryMailingAddressEnabled = false;
                var latestupatedaccountinformation = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, false);
                var selectedaccount = latestupatedaccountinformation.Accounts.Where(x => x.AccountNumber == SelectedAccount.AccountNumber).FirstOrDefault();
                ContractAccountSelectionChanged(selectedaccount);
                SelectedAccount = selectedaccount;
                await ShowAlertDialog("Your mailing address has been updated", "Success");
                IsSpecialMailingAddressEditEnabled = false;
                IsValidatedMailingAddressVisible = false;
            }
            else
            {
                await ShowAlertDialog("Your mailing address update failed. Please try again.", "We are Sorry");
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), "UpdateAddressToServerAsync");
        }
        catch (Exception ex)
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), "UpdateAddressToServerAsync");
        }
    }
    /// <summary>
    /// Closes both address forms. Entered values stay in the fields, and the next edit click
    /// prefills them again.
    /// </summary>
    private void OnMailingUpdateCancelClicked()
    {
        IsPrimaryMailingAddressEnabled = false;
        IsSpecialMailingAddressEditEnabled = false;
    }
    /// <summary>
    /// Resets the form to a blank standard address: fresh field objects, required rules again, and
    /// the region list reloaded. The region is set to the enum name UnitedStatesStandard, and
    /// GetDeliveryType maps a name missing from the list to UnitedStatesStandard too. The country
    /// picker is hidden and the standard panel shown.
    /// </summary>
    public void ResetMailingAddress()
    {
        Line1 = new ValidatableObject<string>();
        Line2 = new ValidatableObject<string>();
        City = new ValidatableObject<string>();
        ZipCode = new ValidatableObject<string>();
        DeliveryRegions = new List<string>();
        CareOf = new ValidatableObject<string>();
        StateSelectedItem = new ValidatableObject<string>();
        CountrySelectedItem = new ValidatableObject<string>();
        AddValidationRulesToStreet();
        AddValidationRulesToApt();
        AddValidationRulesToCity();
        AddValidationRulesToZipCode();
        AddValidationRuleToSelectedState();
        DeliveryRegions = DeliveryRegionLoad.LoadDeliveryRegionTypes();
        DeliverySelectedItem = DeliveryRegionType.UnitedStatesStandard.ToString();
        Isbackground = Colors.Transparent;
        IsCountryVisible = false;
        IsStandardMailingAddressEnabled = true;
    }

    /// <summary>
    /// Maps the picked region by its position in DeliveryRegions: 0 standard, 1 PO box, 2 PMB, 3
    /// foreign, 4 military, 5 general delivery. A null or empty pick, a value not in the list
    /// (index -1) or a position above 5 keeps the default UnitedStatesStandard.
    /// </summary>
    private DeliveryRegionType GetDeliveryType()
    {
        DeliveryRegionType deliveryRegionType = DeliveryRegionType.UnitedStatesStandard;
        try
        {
            if (string.IsNullOrEmpty(deliverySelectedItem))
                return deliveryRegionType;
            switch (DeliveryRegions.IndexOf(deliverySelectedItem))
            {
                case 0:
                    deliveryRegionType = DeliveryRegionType.UnitedStatesStandard;
                    break;
                case 1:
                    deliveryRegionType = DeliveryRegionType.POBox;
                    break;
                case 2:
                    deliveryRegionType = DeliveryRegionType.PMB;
                    break;
                case 3:
                    deliveryRegionType = DeliveryRegionType.Foriegn;
                    break;
                case 4:
                    deliveryRegionType = DeliveryRegionType.Military;
                    break;
                case 5:
                    deliveryRegionType = DeliveryRegionType.GeneralDelivery;
                    break;
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), "GetDeliveryType");
        }
        return deliveryRegionType;
    }
    public Command UpdateMailingCommand { get; set; }
    public Command UpdatePrimayMailingCommand { get; set; }
    public ICommand PrimaryMailingEditAddressCommand { get; set; }
    public ICommand SpecialMailingEditAddressCommand { get; set; }
    public ICommand ValidateStreetEditingCommand { get; set; }
    public ICommand ValidateAptEditingCommand { get; set; }
    public ICommand ValidateCityEditingCommand { get; set; }
    public ICommand ValidateZipCodeEditingCommand { get; set; }
    public ICommand ValidateStateSelectedItem { get; set; }
    public ICommand ValidateCountrySelectedItem { get; set; }
    public Command OnMailingUpdateCancelCommand { get; set; }
    public ICommand ValidateCommand { get; set; }
    /// <summary>
    /// Loads countries and states when a token exists and does nothing otherwise. The collections
    /// are refilled in place, and null country keys are skipped. Empty results fall back to "WA"
    /// and "US", so neither picker is left empty. Finally the region equal to
    /// AppResources.UnitedStates is picked, which applies the standard rules; if none matches, null
    /// is stored and the rules are untouched.
    /// </summary>
    public async Task PopulateCountryandState(bool useCache = true)
    {
        if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
        {
            IsActivityInProgress = true;
            state.Clear();
            country.Clear();
            var countrycd = await addressService.GetCountry(App.Locator.CredentialsService.AuthToken, useCache);
            foreach (var countrydetail in countrycd)
            {
                if (countrydetail.Key != null)
                    country.Add(countrydetail.Key);
            }

            var statecd = await addressService.GetStates(App.Locator.CredentialsService.AuthToken, useCache);
            foreach (var statedetail in statecd)
            {
                state.Add(statedetail.Key);
            }

            if (state.Count == 0)
            {
                state.Add("WA");
                States = state;
            }
            else
            {
                States = state;
            }

            if (country.Count == 0)
            {
                country.Add("US");
                Country = country;
            }
            else
            {
                Country = country;
            }
            DeliverySelectedItem = DeliveryRegions.FirstOrDefault(q => q == AppResources.UnitedStates);
            IsActivityInProgress = false;

        }
    }

    /// <summary>
    /// Prefills the special address form from the selected account's mailing address by setting
    /// values on the existing objects, which keeps their rules. Without an account or address, the
    /// fields are replaced by fresh objects with no rules until AddValidationRules or a region pick
    /// adds them.
    /// </summary>
    private void PrefilledMailingAddress()
    {
        if (SelectedAccount != null && SelectedAccount.MailingAddress != null)
        {
            Line1.Value = SelectedAccount.MailingAddress.line_1?.ToString();
            Line2.Value = SelectedAccount.MailingAddress.line_2?.ToString();
            City.Value = SelectedAccount.MailingAddress.city?.ToString();
            ZipCode.Value = SelectedAccount.MailingAddress.postal_code?.ToString();
            StateSelectedItem.Value = SelectedAccount.MailingAddress.state?.ToString();
            CareOf.Value = SelectedAccount.MailingAddress.care_of?.ToString();
            CountrySelectedItem.Value = SelectedAccount.MailingAddress.country?.ToString();
        }
        else
        {
            Line1 = new ValidatableObject<string>();
            Line2 = new ValidatableObject<string>();
            City = new ValidatableObject<string>();
            ZipCode = new ValidatableObject<string>();
            StateSelectedItem = new ValidatableObject<string>();
            CareOf = new ValidatableObject<string>();
            CountrySelectedItem = new ValidatableObject<string>();
        }

    }
    /// <summary>
    /// Same as PrefilledMailingAddress, but taken from the profile's primary mailing address.
    /// </summary>
    private void PrefilledPrimaryMailingAddress()
    {
        if (CurrentProfile != null && CurrentProfile.MailingAddress != null)
        {
            Line1.Value = CurrentProfile.MailingAddress.Line1?.ToString();
            Line2.Value = CurrentProfile.MailingAddress.Line2?.ToString();
            City.Value = CurrentProfile.MailingAddress.City?.ToString();
            ZipCode.Value = CurrentProfile.MailingAddress.ZipOrPostalCode?.ToString();
            StateSelectedItem.Value = CurrentProfile.MailingAddress.StateOrProvinceCode?.ToString();
            CareOf.Value = CurrentProfile.MailingAddress.CareOf?.ToString();
            CountrySelectedItem.Value = CurrentProfile.MailingAddress.CountryCd?.ToString();
        }
        else
        {
            Line1 = new ValidatableObject<string>();
            Line2 = new ValidatableObject<string>();
            City = new ValidatableObject<string>();
            ZipCode = new ValidatableObject<string>();
            StateSelectedItem = new ValidatableObject<string>();
            CareOf = new ValidatableObject<string>();
            CountrySelectedItem = new ValidatableObject<string>();
        }

    }
}
