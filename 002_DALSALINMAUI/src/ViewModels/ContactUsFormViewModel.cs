/*
 * Drives a contact-us form whose sections appear step by step. Picking a help-center category
 * rebuilds its FAQ topic list, and picking a topic shows the related FAQs and the feedback form.
 * For signed-in users, GetProfileAsync and OnLoadInitializerAsync prefill names, addresses, phones
 * and account details, and each sets its own completion flag so the spinner is hidden only once
 * both have finished. Most validation rules are attached when a field first receives text, and
 * every field handler recomputes CanEnableSubmitButton through IsAllFieldsValid.
 * SubmitNotificationAsync turns the fields into an HTML body, sends it through the notification
 * service, and on success navigates to the confirmation page.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Newtonsoft.Json;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Helpers;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Providers;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.ApiEnvironment;
using DALSALIN.MAUI.Services.UserPreference;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using DALSALIN.MAUI.Validations.Helpers;
using StaticContentLoader = DALSALIN.MAUI.Utilities.StaticContentLoader;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

namespace DALSALIN.MAUI.ViewModels;

/// <summary>
/// The form state lives in ValidatableObject fields whose Validate results feed IsAllFieldsValid.
/// Visibility flags and derived CanDisplay properties decide which parts of the page are shown or
/// editable.
/// </summary>
public class ContactUsFormViewModel : ExtendedViewModelBase
{
    #region PRIVATE MEMBERS (Fields)	

    /// <summary>
    /// Starts as an empty item and is replaced in the constructor with the page content from
    /// App.SitecoreContent. SubmitNotificationAsync reads ToEmail from it.
    /// </summary>
    MobContactPageItem _ContactModel = new();
    /// <summary>
    /// Source of the help-center categories that ResetContent copies into HelpCenterCategories each
    /// time the content is reset.
    /// </summary>
    FAQPageItem _FAQModel = new();
    /// <summary>
    /// Filled by ResetContent from _FAQModel, not by the constructor, so the category list is empty
    /// until ResetContent runs.
    /// </summary>
    ObservableCollection<MobHelpCenterCategory> _HelpCenterCategories = new();
    /// <summary>
    /// Rebuilt as a new collection by DisplayFAQTopic whenever a category with a name is selected.
    /// </summary>
    ObservableCollection<MobFAQTopicCategory> _MobFAQTopicCategories = new();
    INotificationService _notificationService;
    IAuthenticationService _authenticationService;
    ICustomerService _customerService;
    private IAppManager appManager;
    private IAccountService accountService;
    private IInteractionRecord interactionRecord;
    IHelper _helper;
    /// <summary>
    /// Holds the profile that the phone-type handlers search for a number of the chosen type. It
    /// starts as an empty ProfileInfo so those lookups find nothing before GetProfileAsync replaces
    /// it with CurrentProfile.
    /// </summary>
    private ProfileInfo customerProfile = new();
    /// <summary>
    /// Serializes the check in ShouldHideLoadingAnimation, which is reached from the finally blocks
    /// of both GetProfileAsync and OnLoadInitializerAsync.
    /// </summary>
    private object lockObject = new();
    /// <summary>
    /// Set false at the start of GetProfileAsync and true in its finally block. It is one of the
    /// two conditions for hiding the loading animation.
    /// </summary>
    private bool isProfileLoadingComplete;
    private bool isAccountInfoControlVisible = true;
    /// <summary>
    /// The account-loading counterpart of isProfileLoadingComplete. It is reset and then set again
    /// by OnLoadInitializerAsync.
    /// </summary>
    private bool isAccountSelectorDataLoadingComplete;
    private string accountNumber;
    private string accountName;
    private string address;
    private string addressLine2;
    private string unitNumber;
    private string paymentBalance;
    private bool isAccountsPickerIconVisible;
    /// <summary>
    /// Backing field for IsGetStatusExecuting, which raises change notification through
    /// SetProperty.
    /// </summary>
    public bool isGetStatusExecuting;
    /// <summary>
    /// Backing field for SelectedAccount. The property setter, not this field, triggers
    /// ContractAccountSelectionChanged.
    /// </summary>
    public AccountInfo selectedAccount;
    ObservableCollection<AccountInfo> accounts = new();
    bool isMakePaymentBalanceControlContentVisible;
    bool isContactInfoCheckboxEnabled;
    #endregion
    #region Constructor

    /// <summary>
    /// Order matters here. The content models are read first, then the commands are created, then
    /// the sign-in flags are set, and the account-change message handler is registered last.
    /// </summary>
    public ContactUsFormViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, INotificationService notificationService, IAuthenticationService authenticationService, ICustomerService customerService, IAccountService accountService, IAppManager appManager, IInteractionRecord interactionRecord, IHelper helper) : base(navigationService, dialogService)
    {
        _authenticationService = authenticationService;
        _customerService = customerService;
        // Assigned through the property so bindings are notified. The FAQ model has no bindable
        // property and is stored directly.
        ContactModel = App.SitecoreContent.MobContactPageItem;
        _FAQModel = App.SitecoreContent.FAQPageItem;
        this.accountService = accountService;
        this.appManager = appManager;
        this.interactionRecord = interactionRecord;
        _helper = helper;
        _notificationService = notificationService;
        // Each command wraps its async method in a lambda, so exceptions that escape the awaited
        // task surface inside the command. SubmitNotificationAsync catches its own.
        OnSubmitCommand = new RelayCommand(async () => await SubmitNotificationAsync());
        LaunchPhoneNumberCommand = new RelayCommand<object>(async (obj) => await CallPhoneNumberAsync(obj));
        // Options for both phone-type pickers. OnPhoneType2Selected matches the chosen text
        // against profile phone types ignoring case.
        PhoneTypesList = StaticContentLoader.LoadPhoneNumberTypes();
        // Creates the validation, sign-in, account-info and picker commands that the page binds
        // to. They must exist before the view binds.
        intializeFormCommands();
        // On a signed-in user this sets IsContactInfoCheckboxValue to true. At that moment
        // IsNotSignedIn and IsContactInfoCheckboxEnabled are both false, so the checkbox setter
        // copies no fields.
        CheckIfAuthenticatedUser();
        // WeakReferenceMessenger keeps only a weak reference to this recipient, so the
        // registration does not keep the view model alive.
        WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) =>
        {

            // Going through the property means an account different from the current one runs
            // ContractAccountSelectionChanged. Sending the same instance again does nothing,
            // because SetProperty returns false.
            SelectedAccount = account.Value;

        });
    }

    #endregion

    #region PUBLIC COMMANDS

    /// <summary>
    /// These validation commands are assigned in intializeFormCommands. Each one runs a field
    /// handler that validates the field and recomputes CanEnableSubmitButton.
    /// </summary>
    public ICommand ValidateMessageCommand { get; set; }
    public ICommand ValidateMessageChangedCommand { get; set; }
    public ICommand ValidateFirstNameCommand { get; set; }
    public ICommand ValidateLastNameCommand { get; set; }
    public ICommand ValidateAccountNumberEditingCommand { get; set; }

    public RelayCommand LaunchAccountInfoCommand { get; set; }

    public ICommand ValidateAddress1Command { get; set; }
    public ICommand ValidateCityCommand { get; set; }
    public ICommand ValidateZipCodeEditingCommand { get; set; }
    public ICommand ValidatePersonNameCommand { get; set; }
    public ICommand ValidatePersonPhoneNumberCommand { get; set; }
    public ICommand ValidateAccInfoPersonPhoneNumberCommand { get; set; }
    public ICommand ValidatePhoneType2Command { get; set; }
    public ICommand ValidateAccInfoPhoneType2Command { get; set; }
    public ICommand ValidateEmailEditingCommand { get; set; }
    public ICommand ValidateEmailEditingCompletedCommand { get; set; }
    /// <summary>
    /// Assigned in the constructor rather than in intializeFormCommands. It runs
    /// SubmitNotificationAsync.
    /// </summary>
    public ICommand OnSubmitCommand { get; set; }

    public RelayCommand SignInCommand { get; set; }

    public RelayCommand LaunchContactUsConfirmCommand { get; set; }

    public RelayCommand<object> LaunchPhoneNumberCommand { get; set; }

    public RelayCommand<object> HelpCenterPickerCommand { get; set; }

    public RelayCommand<object> MobFAQTopicPickerCommand { get; set; }
    public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
    public bool IsGetStatusExecuting
    {
        get => isGetStatusExecuting;
        set => SetProperty(ref isGetStatusExecuting, value);
    }
    /// <summary>
    /// Re-entrancy guard for ContractAccountSelectionChanged. It is a plain auto-property and
    /// raises no change notification.
    /// </summary>
    public bool IsContractAccountChangedInProgress { get; set; }
    public bool IsAccountInfoControlVisible
    {
        get { return isAccountInfoControlVisible; }
        set { SetProperty(ref isAccountInfoControlVisible, value); }
    }
    public string AccountName
    {
        get { return accountName; }
        set { SetProperty(ref accountName, value); }
    }

    public string AccountNumber
    {
        get { return accountNumber; }
        set { SetProperty(ref accountNumber, value); }
    }

    public string Address
    {
        get { return address; }
        set { SetProperty(ref address, value); }
    }

    public string AddressLine2
    {
        get { return addressLine2; }
        set { SetProperty(ref addressLine2, value); }
    }

    public string UnitNumber
    {
        get { return unitNumber; }
        set { SetProperty(ref unitNumber, value); }
    }

    public string PaymentBalance
    {
        get { return paymentBalance; }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                // The sign is taken from the parsed value and the magnitude from Math.Abs. For
                // example, "-12.5" is stored as "-$12.5" and "40" as "$40".
                SetProperty(ref paymentBalance, string.Format("{0}${1}", Convert.ToDouble(value) >= 0 ? "" : "-", Math.Abs(Convert.ToDouble(value))));
            }
            else
            {
                SetProperty(ref paymentBalance, "$" + value);
            }
        }
    }

    public bool IsMakePaymentBalanceControlContentVisible
    {
        get { return isMakePaymentBalanceControlContentVisible; }
        set { SetProperty(ref isMakePaymentBalanceControlContentVisible, value); }
    }
    public bool IsAccountsPickerIconVisible
    {
        get { return isAccountsPickerIconVisible; }
        set { SetProperty(ref isAccountsPickerIconVisible, value); }
    }

    /// <summary>
    /// All account list
    /// </summary>
    public ObservableCollection<AccountInfo> Accounts
    {
        get { return accounts; }
        set { SetProperty(ref accounts, value); }
    }

    /// <summary>
    /// Selected Account
    /// </summary>
    public AccountInfo SelectedAccount
    {
        get { return selectedAccount; }
        set
        {
            // SetProperty returns true only when the reference changes. Re-selecting the same
            // account therefore does not refill the address fields or save the account again.
            if (SetProperty(ref selectedAccount, value))
            {
                ContractAccountSelectionChanged(value);
            }
        }
    }

    /// <summary>
    /// Customer Profile.
    /// </summary>
    public ProfileInfo CurrentProfile { get; set; }

    public MobContactPageItem ContactModel
    {
        get => _ContactModel;
        set => SetProperty(ref _ContactModel, value);
    }

    public bool IsContactInfoCheckboxEnabled
    {
        get { return isContactInfoCheckboxEnabled; }
        set { SetProperty(ref isContactInfoCheckboxEnabled, value); }
    }

    public ObservableCollection<MobHelpCenterCategory> HelpCenterCategories
    {
        get => _HelpCenterCategories;
        set => SetProperty(ref _HelpCenterCategories, value);
    }


    MobHelpCenterCategory _SelectedCategory;
    MobFAQTopicCategory _SelectedTopic;
    bool _IsSignInButtonVisible;
    /// <summary>
    /// A null category, or one without a Name, is stored but triggers nothing. This lets
    /// ResetContent clear the selection without rebuilding topics.
    /// </summary>
    public MobHelpCenterCategory SelectedCategory
    {
        get
        {
            return _SelectedCategory;
        }
        set
        {
            SetProperty(ref _SelectedCategory, value);
            if (_SelectedCategory != null && _SelectedCategory.Name != null)
            {
                // The topic is cleared before the topic list is rebuilt. The topic setter ignores
                // null, so this only drops the old selection; DisplayFAQTopic may then auto-select
                // a single remaining topic.
                SelectedTopic = null;
                DisplayFAQTopic();
            }
        }
    }

    /// <summary>
    /// A non-null topic reveals the related FAQs and the feedback form. It also re-evaluates the
    /// sign-in flags each time a topic is chosen, so the form reflects the current authentication
    /// state.
    /// </summary>
    public MobFAQTopicCategory SelectedTopic
    {
        get => _SelectedTopic;
        set
        {
            SetProperty(ref _SelectedTopic, value);
            if (_SelectedTopic != null)
            {
                ShowRelatedFAQs();
                ShowMainForm();
                CheckIfAuthenticatedUser();
            }
        }
    }

    public bool IsSignInButtonVisible
    {
        get => _IsSignInButtonVisible;
        set => SetProperty(ref _IsSignInButtonVisible, value);
    }

    bool _IsFAQTopicQuestVisible;
    public bool IsFAQTopicQuestVisible
    {
        get => _IsFAQTopicQuestVisible;
        set => SetProperty(ref _IsFAQTopicQuestVisible, value);
    }
    bool _IsRelatedFAQVisible;
    public bool IsRelatedFAQVisible
    {
        get => _IsRelatedFAQVisible;
        set => SetProperty(ref _IsRelatedFAQVisible, value);
    }

    bool _isNotSignedIn = false;
    /// <summary>
    /// The CanDisplay properties read this flag, so the setter raises their change notifications
    /// even when SetProperty reports no change.
    /// </summary>
    public bool IsNotSignedIn
    {
        get => _isNotSignedIn;
        set
        {
            SetProperty(ref _isNotSignedIn, value);
            OnPropertyChanged(nameof(CanDisplayNonEditableAddress2Field));
            OnPropertyChanged(nameof(CanDisplayNonEditableAddress1Field));
            OnPropertyChanged(nameof(CanDisplayNonEditableCityField));
            OnPropertyChanged(nameof(CanDisplayNonEditableZipCodeField));
            OnPropertyChanged(nameof(CanDisplayEditablePhoneNumber));
            OnPropertyChanged(nameof(CanDisplayEditablePhoneType));
        }

    }

    public ObservableCollection<MobFAQTopicCategory> MobFAQTopicCategories
    {
        get => _MobFAQTopicCategories;
        set => SetProperty(ref _MobFAQTopicCategories, value);
    }

    bool isContactInfoCheckboxValue = false;
    /// <summary>
    /// Field copying runs only for signed-out users while the checkbox is enabled. For signed-in
    /// users, CheckIfAuthenticatedUser disables the checkbox and sets it true without copying
    /// anything.
    /// </summary>
    public bool IsContactInfoCheckboxValue
    {
        get
        {
            return isContactInfoCheckboxValue;
        }
        set
        {
            SetProperty(ref isContactInfoCheckboxValue, value);
            if (IsNotSignedIn && IsContactInfoCheckboxEnabled)
                ContactInfoCheckBox();
        }
    }
    bool isServiceAddressCheckboxValue = false;
    /// <summary>
    /// Checking it copies the service address into the mailing fields through
    /// SameAsServiceAddressCheckBox. Unchecking it clears all four mailing fields, but only if at
    /// least one of them holds text.
    /// </summary>
    public bool IsServiceAddressCheckboxValue
    {
        get
        {
            return isServiceAddressCheckboxValue;
        }
        set
        {
            SetProperty(ref isServiceAddressCheckboxValue, value);
            if (isServiceAddressCheckboxValue)
            {
                SameAsServiceAddressCheckBox();
            }
            else
            {
                if (!string.IsNullOrEmpty(MailingAddress.Value) || !string.IsNullOrEmpty(MailingAddress2)
                    || !string.IsNullOrEmpty(MailingAddressCity.Value) || !string.IsNullOrEmpty(MailingAddressZipCode.Value))
                {
                    // For authenticated users, on check the check box, if we removed data, the check box gets unchecked. On uncheck the check box, data is reverted back to original.
                    isServiceAddressCheckboxValue = false;

                    // Only the Value of each existing ValidatableObject is cleared, so bindings to
                    // these objects stay attached.
                    MailingAddress.Value = string.Empty;
                    MailingAddress2 = string.Empty;
                    MailingAddressCity.Value = string.Empty;
                    MailingAddressZipCode.Value = string.Empty;
                }
            }
        }
    }

    bool _IsFeedbackMessageGridVisible;
    public bool IsFeedbackMessageGridVisible
    {
        get => _IsFeedbackMessageGridVisible;
        set => SetProperty(ref _IsFeedbackMessageGridVisible, value);
    }
    private PaymentFeedback _PaymentInfo;
    public PaymentFeedback PaymentInfo
    {
        get => _PaymentInfo;
        set => SetProperty(ref _PaymentInfo, value);
    }

    /// <summary>
    /// Write-only switch. Writing true turns off IsActivityInProgress only after both the profile
    /// load and the account load have reached their finally blocks. Example: if accounts finish
    /// first, nothing happens; when the profile then finishes, both flags are true and the spinner
    /// stops.
    /// </summary>
    public bool ShouldHideLoadingAnimation
    {
        set
        {
            lock (lockObject)
            {
                if (isProfileLoadingComplete && isAccountSelectorDataLoadingComplete && value)
                {
                    // Here value is true, so this sets IsActivityInProgress to false. Writing
                    // false never changes the spinner.
                    IsActivityInProgress = !value;
                }
            }
        }
    }
    #endregion
    #region FORM VALIDATION

    /// <summary>
    /// ResetContent replaces most of these objects through their properties. SetProperty writes the
    /// new instance into these same fields, so methods that mix field and property access still see
    /// one object.
    /// </summary>
    private ValidatableObject<string> messageText = new();
    private ValidatableObject<string> firstName = new();
    private ValidatableObject<string> initials = new();
    private ValidatableObject<string> lastName = new();
    private ValidatableObject<string> contactformaccountNumber = new();
    private ValidatableObject<string> address1 = new();
    /// <summary>
    /// Plain string with no validation rules. Its setter refreshes
    /// CanDisplayNonEditableAddress2Field.
    /// </summary>
    private string address2;
    private ValidatableObject<string> city = new();
    private ValidatableObject<string> zipCode = new();
    private ValidatableObject<string> mailingAddress = new();
    /// <summary>
    /// Plain string mirrored from Address2 by SameAsServiceAddressCheckBox. It takes no part in
    /// validation.
    /// </summary>
    private string mailingAddress2;
    private ValidatableObject<string> mailingAddressCity = new();
    private ValidatableObject<string> mailingAddressZipCode = new();
    private ValidatableObject<string> personName = new();
    private ValidatableObject<string> personPhoneNumber = new();
    private ValidatableObject<string> accInfoPersonPhoneNumber = new();
    private ValidatableObject<string> accInfoselectedPhoneType = new();
    private ValidatableObject<string> selectedPhoneType2 = new();
    private ValidatableObject<string> email = new();
    private List<string> phoneTypesList;
    /// <summary>
    /// Recomputed by UpdateStatusOfSubmitButton after every field handler. It is forced to false
    /// after a failed submit until a field is edited again.
    /// </summary>
    private bool canEnableSubmitButton;

    /// <summary>
    /// Gets or sets MessageText property state
    /// </summary>
    public ValidatableObject<string> MessageText
    {
        get { return messageText; }
        set { SetProperty(ref messageText, value); }
    }

    /// <summary>
    /// Gets or sets FirstName property state
    /// </summary>
    public ValidatableObject<string> FirstName
    {
        get { return firstName; }
        set { SetProperty(ref firstName, value); }
    }

    /// <summary>
    /// Gets or sets Initials property state
    /// </summary>
    public ValidatableObject<string> Initials
    {
        get { return initials; }
        set { SetProperty(ref initials, value); }
    }

    /// <summary>
    /// Gets or sets LastName property state.
    /// </summary>
    public ValidatableObject<string> LastName
    {
        get { return lastName; }
        set { SetProperty(ref lastName, value); }
    }

    /// <summary>
    /// Gets or sets AccountNumber property state.
    /// </summary>
    public ValidatableObject<string> ContactFormAccountNumber
    {
        get { return contactformaccountNumber; }
        set { SetProperty(ref contactformaccountNumber, value); }
    }

    /// <summary>
    /// Gets or sets Address1 property state.
    /// </summary>
    public ValidatableObject<string> Address1
    {
        get { return address1; }
        set { SetProperty(ref address1, value); }
    }

    /// <summary>
    /// Raising the derived visibility property here keeps the read-only Address2 display in step
    /// when the profile fills it in GetProfileAsync.
    /// </summary>
    public string Address2
    {
        get { return address2; }
        set
        {
            SetProperty(ref address2, value);
            OnPropertyChanged(nameof(CanDisplayNonEditableAddress2Field));
        }
    }

    public string MailingAddress2
    {
        get { return mailingAddress2; }
        set { SetProperty(ref mailingAddress2, value); }
    }

    /// <summary>
    /// Gets or sets City property state.
    /// </summary>
    public ValidatableObject<string> City
    {
        get { return city; }
        set { SetProperty(ref city, value); }
    }

    /// <summary>
    /// Gets or sets ZipCode property state.
    /// </summary>
    public ValidatableObject<string> ZipCode
    {
        get { return zipCode; }
        set { SetProperty(ref zipCode, value); }
    }

    /// <summary>
    /// Gets or sets MailingAddress1 property state
    /// </summary>
    public ValidatableObject<string> MailingAddress
    {
        get { return mailingAddress; }
        set { SetProperty(ref mailingAddress, value); }
    }

    /// <summary>
    /// Gets or sets MailingAddressCity property state.
    /// </summary>
    public ValidatableObject<string> MailingAddressCity
    {
        get { return mailingAddressCity; }
        set { SetProperty(ref mailingAddressCity, value); }
    }

    /// <summary>
    /// Gets or sets MailingAddressZip property state.
    /// </summary>
    public ValidatableObject<string> MailingAddressZipCode
    {
        get { return mailingAddressZipCode; }
        set { SetProperty(ref mailingAddressZipCode, value); }
    }


    /// <summary>
    /// Gets or sets PersonName property state
    /// </summary>
    public ValidatableObject<string> PersonName
    {
        get { return personName; }
        set { SetProperty(ref personName, value); }
    }

    /// <summary>
    /// Gets or sets PersonPhoneNumber property state
    /// </summary>
    public ValidatableObject<string> PersonPhoneNumber
    {
        get { return personPhoneNumber; }
        set { SetProperty(ref personPhoneNumber, value); }
    }

    /// <summary>
    /// Gets or sets AccInfoPersonPhoneNumber property state
    /// </summary>
    public ValidatableObject<string> AccInfoPersonPhoneNumber
    {
        get { return accInfoPersonPhoneNumber; }
        set { SetProperty(ref accInfoPersonPhoneNumber, value); }
    }

    /// <summary>
    /// Gets or sets AccInfoselectedPhoneType property state.
    /// </summary>
    public ValidatableObject<string> AccInfoselectedPhoneType
    {
        get { return accInfoselectedPhoneType; }
        set { SetProperty(ref accInfoselectedPhoneType, value); }
    }

    /// <summary>
    /// Gets or sets SelectedPhoneType2 property state.
    /// </summary>
    public ValidatableObject<string> SelectedPhoneType2
    {
        get { return selectedPhoneType2; }
        set { SetProperty(ref selectedPhoneType2, value); }
    }

    /// <summary>
    /// Gets or sets Email property state
    /// </summary>
    public ValidatableObject<string> Email
    {
        get { return email; }
        set { SetProperty(ref email, value); }
    }

    /// <summary>
    /// Gets or sets PhoneTypesList property state
    /// </summary>
    public List<string> PhoneTypesList 
    { 
        get =>  phoneTypesList;
        set => SetProperty(ref phoneTypesList, value);
    }

    public bool CanEnableSubmitButton
    {
        get { return canEnableSubmitButton; }
        set { SetProperty(ref canEnableSubmitButton, value); }
    }

    #endregion

    /// <summary>
    ///  Visiblity of Address2 is handled here.
    /// </summary>
    public bool CanDisplayNonEditableAddress2Field
    {
        get
        {
            // True only for a signed-in user whose Address2 has text. In that case the page shows
            // the value read-only instead of an editor.
            if (!IsNotSignedIn && !string.IsNullOrEmpty(Address2))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    ///  Visiblity of Address1 is handled here.
    ///  If account is Business, Date was getting binded after user submit, so we are checking Empty, instead IsNotSignedIn.
    /// </summary>

    public bool CanDisplayNonEditableAddress1Field
    {
        get
        {
            // Changes to Address1.Value do not raise this property. GetProfileAsync raises it
            // explicitly after filling the address, and the IsNotSignedIn setter raises it too.
            if (!IsNotSignedIn && !string.IsNullOrEmpty(Address1.Value))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    ///  Visiblity of City is handled here.
    ///  If account is Business, Date was getting binded after user submit, so we are checking Empty, instead IsNotSignedIn.
    /// </summary>

    public bool CanDisplayNonEditableCityField
    {
        get
        {
            if (!IsNotSignedIn && !string.IsNullOrEmpty(City.Value))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Visiblity of ZipCode is handled here.
    /// If account is Business, Date was getting binded after user submit, so we are checking Empty, instead IsNotSignedIn.
    /// </summary>
    public bool CanDisplayNonEditableZipCodeField
    {
        get
        {
            // Same rule as the Address1 and City displays, applied to the first five characters
            // that GetProfileAsync keeps from the profile ZIP.
            if (!IsNotSignedIn && !string.IsNullOrEmpty(ZipCode.Value))
            {
                return true;
            }
            return false;
        }
    }

    public bool CanDisplayEditablePhoneNumber
    {
        get
        {
            // Reduces to IsNotSignedIn or an empty personal phone number. A signed-in user with no
            // profile phone can still type one.
            if (IsNotSignedIn || (!IsNotSignedIn && string.IsNullOrEmpty(personPhoneNumber.Value)))
            {
                return true;
            }
            return false;
        }
    }

    public bool CanDisplayEditablePhoneType
    {
        get
        {
            // Uses the same condition as CanDisplayEditablePhoneNumber, so the phone-type picker
            // is editable exactly when the phone number is.
            if (IsNotSignedIn || (!IsNotSignedIn && string.IsNullOrEmpty(personPhoneNumber.Value)))
            {
                return true;
            }
            return false;
        }
    }

    #region PUBLIC METHODS
    /// <summary>
    /// Records the user input for "Same as service address" and "updated mailing address" checkboxes.
    /// </summary>
    public void ContactInfoCheckBox()
    {
        // When the checkbox is checked, the personal name and phone are copied into the
        // contact-info fields; when it is unchecked, those fields are cleared. Any exception is
        // logged to telemetry rather than rethrown.
        try
        {
            if (isContactInfoCheckboxValue)
            {
                // The name is split on single spaces. "Ann Lee" gives "Ann" and "Lee", "Ann" gives
                // "Ann" and an empty last name, and "Ann Marie Lee" gives "Ann" and "Marie".
                FirstName.Value = string.IsNullOrEmpty(personName.Value) ? string.Empty : personName.Value.Contains(" ") ? PersonName.Value.Split(' ')[0] : PersonName.Value;
                LastName.Value = string.IsNullOrEmpty(personName.Value) ? string.Empty : personName.Value.Contains(" ") ? PersonName.Value.Split(' ')[1] : string.Empty;
                // After the copy, OnAccInfoPhoneType2Selected may overwrite the copied number with
                // the digits of the profile phone of that type. It also validates the type and
                // refreshes the submit button.
                AccInfoPersonPhoneNumber.Value = PersonPhoneNumber.Value;
                AccInfoselectedPhoneType.Value = selectedPhoneType2.Value;
                OnAccInfoPhoneType2Selected();
            }
            else if(!isContactInfoCheckboxValue)
            {
                FirstName.Value = string.Empty;
                LastName.Value = string.Empty;
                AccInfoPersonPhoneNumber.Value = string.Empty;
                AccInfoselectedPhoneType.Value = string.Empty;
            }
        }
        catch (Exception ex)
        {
            // track exception
            App.Telemetry.Error(ex.StackTrace, ex, GetType(), "ContactInfoCheckBox");
        }
    }
    public void SameAsServiceAddressCheckBox()
    {
        // Nothing is copied when all four service-address fields are blank or whitespace. In that
        // case the mailing fields keep their current values.
        if (!string.IsNullOrWhiteSpace(Address1.Value) || !string.IsNullOrWhiteSpace(Address2) ||
            !string.IsNullOrWhiteSpace(City.Value) || !string.IsNullOrWhiteSpace(ZipCode.Value))
        {
            // Whitespace-only parts are normalized to empty strings. For example, an Address1 of "
            // " with City "Town" copies "" and "Town".
            MailingAddress.Value = (string.IsNullOrWhiteSpace(Address1.Value) ? string.Empty : Address1.Value);
            MailingAddress2 = (string.IsNullOrWhiteSpace(Address2) ? string.Empty : Address2);
            MailingAddressCity.Value = (string.IsNullOrWhiteSpace(City.Value) ? string.Empty : City.Value);
            MailingAddressZipCode.Value = (string.IsNullOrWhiteSpace(ZipCode.Value) ? string.Empty : ZipCode.Value);
        }
    }
    public void CheckIfAuthenticatedUser()
    {
        // A user who is authenticated but has biometric sign-in enabled and not yet completed is
        // treated as signed out.
        if (!_authenticationService.IsAuthenticated
            || (Settings.IsBiometricAuthEnabled && !Settings.BiometricAuthComplete))// Checking Fingerprint Auth
        {
            IsNotSignedIn = true;
            IsSignInButtonVisible = true;
            IsContactInfoCheckboxEnabled = true;
            IsAccountInfoControlVisible = false;
        }
        else
        {
            IsAccountInfoControlVisible = true;
            IsSignInButtonVisible = false;
            IsNotSignedIn = false;
            IsContactInfoCheckboxEnabled = false;
            // IsNotSignedIn has just been set false, so the checkbox setter does not copy the
            // personal fields into the contact-info fields.
            IsContactInfoCheckboxValue = true;
        }
    }

    /// <summary>
    /// Returns the page to category selection and rebuilds every form field with fresh validation
    /// rules. Both selection setters ignore null, so clearing the topic and category only hides the
    /// form through the visibility flags set below.
    /// </summary>
    public void ResetContent()
    {
        #region Reset FAQ topics
        // Display the categories again.
        HelpCenterCategories = new ObservableCollection<MobHelpCenterCategory>(_FAQModel.MobHelpCenterCategory);
        IsSignInButtonVisible = false;

        // The "Same as service address" checkbox value is reset to false.
        isServiceAddressCheckboxValue = false;
        SelectedTopic = null;
        SelectedCategory = null;
        IsFAQTopicQuestVisible = false;
        IsRelatedFAQVisible = false;
        #endregion

        #region Feedback form
        IsFeedbackMessageGridVisible = false;
        PaymentInfo = new PaymentFeedback();
        PaymentInfo.payment = string.Empty;
        PaymentInfo.paymentDate = DateTime.Now;
        PaymentInfo.paymentType = string.Empty;
        PaymentInfo.paymentTypeDef = Constants.CondFieldPaymentTypes;

        // Only ever clears IsNotSignedIn here. A signed-out state is left as
        // CheckIfAuthenticatedUser set it.
        if (_authenticationService.IsAuthenticated)
        {
            IsNotSignedIn = false;
        }

        MessageText = new ValidatableObject<string>();
        AddValidationRulesToMessageText();
        // FirstName uses the hint-field variant, constructed with one hint string. It then
        // receives its required rule like the other fields.
        FirstName = new ValidatableObjectForHintFields<string>(new List<string> {"At least 6 characters are required"});
        AddValidationRulesToFirstName();
        Email = new ValidatableObject<string>();
        AddValidationRulesToEmail();
        Address1 = new ValidatableObject<string>();
        AddValidationRulesToAddress1();
        City = new ValidatableObject<string>();
        AddValidationRulesToCity();
        ZipCode = new ValidatableObject<string>();
        AddValidationRulesToZipCode();
        PersonName = new ValidatableObject<string>();
        AddValidationRulesToPersonName();
        PersonPhoneNumber = new ValidatableObject<string>();
        // AccInfoPersonPhoneNumber gets no rules here. OnAccInfoPhoneNumberEditing adds them the
        // first time the field has text. LastName and Initials below are likewise created without
        // rules.
        AccInfoPersonPhoneNumber = new ValidatableObject<string>();
        AddValidationRulesToPersonPhoneNumber();
        ContactFormAccountNumber = new ValidatableObject<string>();
        AddValidationRulesToAccountNumber();
        SelectedPhoneType2 = new ValidatableObject<string>();
        AddValidationRulesToPhoneType2();
        AccInfoselectedPhoneType = new ValidatableObject<string>();
        AddValidationRulesToAccInfoPhoneType();
        LastName = new ValidatableObject<string>();
        Initials = new ValidatableObject<string>();
        Address2 = string.Empty;
        // The mailing fields are not replaced, only emptied, so their existing objects and
        // bindings are reused.
        MailingAddress.Value = string.Empty;
        MailingAddress2 = string.Empty;
        MailingAddressCity.Value = string.Empty;
        MailingAddressZipCode.Value = string.Empty;
        #endregion

    }
    /// <summary>
    /// Maps each bindable command to its handler. Several handlers are bound to both editing and
    /// completion events, so they may run repeatedly for one field.
    /// </summary>
    private void intializeFormCommands()
    {
        TapAccountsDropDownIcon = new RelayCommand<object>((obj) => ExecuteTapAccountsDropDownIcon(obj));
        SignInCommand = new RelayCommand(async () => await LaunchSignInFlowAsync());
        ValidateMessageCommand = new RelayCommand(() => OnMessageEditorUnfocussed());
        // The message editor's change and unfocus commands share one handler, so the submit state
        // is recomputed while the user types.
        ValidateMessageChangedCommand = new RelayCommand(() => OnMessageEditorUnfocussed());
        ValidateFirstNameCommand = new Command(OnFirstNameEdited);
        ValidateLastNameCommand = new Command(OnLastNameEdited);
        ValidateAccountNumberEditingCommand = new Command(OnAccountNumberEditing);
        LaunchAccountInfoCommand = new RelayCommand(async () => await ShowAccountInfoDialogAsync());
        ValidateAddress1Command = new Command(OnValidateAddress1Editing);
        ValidateCityCommand = new Command(OnValidateCityEditing);
        ValidateZipCodeEditingCommand = new Command(OnZipCodeEditing);
        ValidatePersonNameCommand = new Command(OnPersonNameEditing);
        ValidatePersonPhoneNumberCommand = new Command(OnPersonPhoneNumberEditing);
        ValidateAccInfoPersonPhoneNumberCommand = new Command(OnAccInfoPhoneNumberEditing);
        ValidatePhoneType2Command = new Command(OnPhoneType2Selected);
        ValidateAccInfoPhoneType2Command = new Command(OnAccInfoPhoneType2Selected);
        ValidateEmailEditingCommand = new Command(OnEmailEditing);
        ValidateEmailEditingCompletedCommand = new Command(OnEmailEditingCompleted);
    }

    /// <summary>
    /// Passes a NavigationInfo naming "ContactUsFormPage" as the destination, with the My Account
    /// bar icon, to the sign-in page.
    /// </summary>
    private async Task LaunchSignInFlowAsync()
    {
        var info = new NavigationInfo();
        info.SelectedBarIcon = NavigationBarIconType.MyAccount;
        info.DestinagePage = "ContactUsFormPage";
        await navigationService.NavigateToAsync("SignInPage", info);
    }

    private void OnLastNameEdited()
    {
        // A null value means the field has not been touched yet, so it is neither validated nor
        // counted toward the submit state.
        if (lastName.Value == null)
        {
            return;
        }

        // The required rule is attached the first time the field has text. The Count == 0 check
        // keeps repeated edits from stacking duplicate rules.
        if (!string.IsNullOrEmpty(lastName.Value) && lastName.Validations.Count == 0)
        {
            lastName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Last Name is required" });
        }

        lastName.Validate();
        UpdateStatusOfSubmitButton();
    }

    private void OnFirstNameEdited()
    {
        if (FirstName.Value == null)
        {
            return;
        }

        // Rules normally exist already from ResetContent. This re-adds them only if the object has
        // none, as after a replacement that added no rules.
        if (!string.IsNullOrEmpty(FirstName.Value) && FirstName.Validations.Count == 0)
        {
            AddValidationRulesToFirstName();
        }

        FirstName.Validate();
        UpdateStatusOfSubmitButton();
    }
    public void AddValidationRulesToFirstName()
    {
        AddIsNullOrEmptyRule(firstName, "First Name is required");
    }
    public void AddValidationRulesToMessageText()
    {
        AddIsNullOrEmptyRule(messageText, "Please enter a message in the box.");
    }
    private void OnPersonPhoneNumberEditing()
    {
        if (PersonPhoneNumber.Value == null)
        {
            return;
        }

        // Adds the required and phone-format rules once, then validates. The number and its
        // selected type together decide isPersonPhoneNumberValid.
        if (!string.IsNullOrEmpty(PersonPhoneNumber.Value) && PersonPhoneNumber.Validations.Count == 0)
        {
            AddValidationRulesToPersonPhoneNumber();
        }

        PersonPhoneNumber.Validate();
        UpdateStatusOfSubmitButton();
    }

    private void OnAccInfoPhoneNumberEditing()
    {
        if (AccInfoPersonPhoneNumber.Value == null)
        {
            return;
        }

        // The contact-info phone gets its rules only here, because ResetContent leaves this object
        // without rules.
        if (!string.IsNullOrEmpty(AccInfoPersonPhoneNumber.Value) && AccInfoPersonPhoneNumber.Validations.Count == 0)
        {
            AddValidationRulesToAccInfoPhoneNumber();
        }

        AccInfoPersonPhoneNumber.Validate();
        UpdateStatusOfSubmitButton();
    }

    private void OnMessageEditorUnfocussed()
    {
        // Unlike the other handlers, this adds no rule lazily. The message required rule is
        // attached in ResetContent.
        if (MessageText.Value == null)
        {
            return;
        }

        MessageText.Validate();
        UpdateStatusOfSubmitButton();
    }

    private void OnAccountNumberEditing()
    {
        if (ContactFormAccountNumber.Value == null)
        {
            return;
        }
        // Three rules are attached together, so required, digits-only and exact-length errors all
        // come from this one object.
        if (!string.IsNullOrEmpty(ContactFormAccountNumber.Value) && contactformaccountNumber.Validations.Count == 0)
        {
            AddValidationRulesToAccountNumber();
        }
        ContactFormAccountNumber.Validate();
        UpdateStatusOfSubmitButton();
    }

    private void AddValidationRulesToAccountNumber()
    {
        contactformaccountNumber.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Constants.AccountNumberRequiredMessage });
        // Digits only, with at least one digit; the length check comes next.
        contactformaccountNumber.Validations.Add(new RegexPatternMatchRule<string> { RegexPatternTobeMatched = @"^[0-9]+$", ValidationMessage = Constants.AccountNumberValidationErrorMessage });
        // Minimum and maximum are the same constant, so only an exact-length number passes.
        contactformaccountNumber.Validations.Add(new RangeValidationRule<string> { MinimumLength = Constants.AccountNumberLength, MaxLength = Constants.AccountNumberLength, ValidationMessage = Constants.AccountNumberValidationErrorMessage });
    }

    private void OnValidateAddress1Editing()
    {
        if (Address1.Value == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(Address1.Value) && address1.Validations.Count == 0)
        {
            AddValidationRulesToAddress1();
        }

        Address1.Validate();
        UpdateStatusOfSubmitButton();
    }
    private void AddValidationRulesToAddress1()
    {
        address1.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Constants.AddressRequiredMessage });
    }
    private void OnValidateCityEditing()
    {
        if (City.Value == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(City.Value) && city.Validations.Count == 0)
        {
            AddValidationRulesToCity();
        }

        City.Validate();
        UpdateStatusOfSubmitButton();
    }

    private void AddValidationRulesToCity()
    {
        city.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Constants.CityRequiredMessage });
    }

    /// <summary>
    /// The command parameter is not used. The handler reads ZipCode directly.
    /// </summary>
    private void OnZipCodeEditing(object obj)
    {
        if (ZipCode.Value == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(ZipCode.Value) && zipCode.Validations.Count == 0)
        {
            AddValidationRulesToZipCode();
        }

        ZipCode.Validate();
        UpdateStatusOfSubmitButton();
    }

    public void AddValidationRulesToZipCode()
    {
        // Check Empty
        AddIsNullOrEmptyRule(zipCode, Constants.ZipCodeRequiredMessage);

        // Check Invalid Pattern
        zipCode.Validations.Add(new RegexPatternMatchRule<string> { ValidationMessage = Constants.ZipCodeInvalidMessage, RegexPatternTobeMatched = @"^[0-9]*$" });

        // Check Range
        zipCode.Validations.Add(new RangeValidationRule<string> { ValidationMessage = Constants.ServiceAddZipCodeLengthErrorMessage, MaxLength = Constants.ServiceAddZipCodeMaxLength, MinimumLength = Constants.ServiceAddZipCodeMinimumLength });
    }

    private void OnPersonNameEditing()
    {
        if (PersonName.Value == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(PersonName.Value) && personName.Validations.Count == 0)
        {
            AddValidationRulesToPersonName();
        }

        PersonName.Validate();
        UpdateStatusOfSubmitButton();
    }
    private void AddValidationRulesToPersonName()
    {
        personName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Constants.NameAsPerBillRequiredMessage });
    }

    public void OnPhoneType2Selected()
    {
        // This checks the ValidatableObject, not its Value. An empty selection still continues to
        // the lookup and validation below.
        if (selectedPhoneType2 == null)
        {
            return;
        }

        // Populating Person Phone number based on selected option
        var selectedPhone = customerProfile?.PhoneNumbers?.Find(x =>
            x.Type.Equals(SelectedPhoneType2.Value, StringComparison.OrdinalIgnoreCase));
        if (selectedPhone != null)
        {
            // Only the digits of the stored number are kept, so formatted profile numbers fit the
            // phone-format rule.
            PersonPhoneNumber.Value = RegexPatternChecker.GetDigitsFromString(selectedPhone.Number);
        }

        if (!string.IsNullOrEmpty(selectedPhoneType2.Value) && selectedPhoneType2.Validations.Count == 0)
        {
            AddValidationRulesToPhoneType2();
        }

        selectedPhoneType2.Validate();

        // For signed-in users a valid personal phone type is mirrored into the contact-info type,
        // but only when that one is not already valid. IsValid is nullable, and == true treats
        // null as not valid.
        if (!IsNotSignedIn)
        {
            var hasValue = false;
            if (accInfoselectedPhoneType.IsValid == true)
            {
                hasValue = true;
            }
            if(!hasValue)
            {
                if (selectedPhoneType2.IsValid == true)
                {
                    AccInfoselectedPhoneType.Value = selectedPhoneType2.Value;
                    accInfoselectedPhoneType.Validate();
                }
            }
        }

        UpdateStatusOfSubmitButton();
    }
    /// <summary>
    /// Mirror of OnPhoneType2Selected for the contact-info pair. It fills the contact-info number
    /// from the profile phone of the chosen type and validates only the type, with no mirroring
    /// back.
    /// </summary>
    private void OnAccInfoPhoneType2Selected()
    {
        if (accInfoselectedPhoneType == null)
        {
            return;
        }

        // Populating Person Phone number based on selected option
        var selectedPhone = customerProfile?.PhoneNumbers?.Find(x =>
            x.Type.Equals(accInfoselectedPhoneType.Value, StringComparison.OrdinalIgnoreCase));
        if (selectedPhone != null)
        {
            AccInfoPersonPhoneNumber.Value = RegexPatternChecker.GetDigitsFromString(selectedPhone.Number);
        }

        if (!string.IsNullOrEmpty(accInfoselectedPhoneType.Value) && accInfoselectedPhoneType.Validations.Count == 0)
        {
            AddValidationRulesToAccInfoPhoneType();
        }

        accInfoselectedPhoneType.Validate();
        UpdateStatusOfSubmitButton();
    }

    public void AddValidationRulesToPhoneType2()
    {
        AddIsNullOrEmptyRule(selectedPhoneType2, Constants.PhoneTypeRequiredMessage);
    }
    public void AddValidationRulesToAccInfoPhoneType()
    {
        AddIsNullOrEmptyRule(accInfoselectedPhoneType, Constants.PhoneTypeRequiredMessage);
    }
    private void OnEmailEditing()
    {
        if (email.Value == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(Email.Value) && Email.Validations.Count == 0)
        {
            AddValidationRulesToEmail();
        }

        // Leading and trailing spaces are removed before validation, so " name " is checked and
        // kept as "name".
        email.Value = email.Value.Trim();
        email.Validate();
        UpdateStatusOfSubmitButton();
    }

    /// <summary>
    /// Only recomputes the submit state. Validation and trimming happen in OnEmailEditing.
    /// </summary>
    private void OnEmailEditingCompleted()
    {
        UpdateStatusOfSubmitButton();
    }

    private async Task ShowAccountInfoDialogAsync()
    {
        // Shows static help text about where the account number appears, with no extra button text
        // and no callback.
        await ShowAlertDialog(
            " Your 12-digit account number can be found on the top of your DALSALIN bill.",
            "DALSALIN Account Number", "", null);
    }

    #region Methods
    /// <summary>
    /// Logs Feedback first in Log table. Submit Email subject and body will be updated with Log Output ID.
    /// Then the form data is said for Feedback MS. If success we navigate to confirmation page.
    /// When there is no match for topic + subtopic combination, the feedback topic in the subject should be either the previously populated category or subcategory value.
    /// </summary>
    public async Task SubmitNotificationAsync()
    {
        // Expects SelectedCategory and SelectedTopic to be set, which holds once the form is
        // visible because the form only appears after a topic is chosen. Without them, the
        // dereferences below throw into the catch block.
        IsActivityInProgress = true;
        ContactUsRequest request = new ContactUsRequest();
        ContactUsSubmitResponse response = new ContactUsSubmitResponse();
        try
        {
            List<ContactUsHTML> html = FrameHTMLRequest();
            string emailBody = App.Locator.Helper.HTMLConvert(html);
            // Subject topic precedence is the category name, then the category's eGainTopic, then
            // the topic's eGainTopic. For example, a category with an empty eGainTopic and a topic
            // whose eGainTopic is "Billing Q" gives "Billing Q".
            string FormTopic = SelectedCategory.Name;
            if (!string.IsNullOrEmpty(SelectedCategory.eGainTopic))
                FormTopic = SelectedCategory.eGainTopic;
            if (!string.IsNullOrEmpty(SelectedTopic.eGainTopic))
                FormTopic = SelectedTopic.eGainTopic;

            // Account identifiers are sent only for authenticated users. Blank or whitespace
            // values become null rather than empty strings.
            if (_authenticationService.IsAuthenticated)
            {
                //-More than one CA under BP id doesnt happen today. Write up mentions that only one CA can exist at 
                //any point of time.This would break if a BP end with 2 CAs.
                request.BusinessPartnerId = !string.IsNullOrWhiteSpace(App.Locator.CredentialsService.BPID) ? App.Locator.CredentialsService.BPID : null;
                request.ContractAccountId = !string.IsNullOrWhiteSpace(SelectedAccount?.AccountNumber) ? SelectedAccount?.AccountNumber : null;
            }

            request.FirstName = firstName.Value;
            request.LastName = lastName.Value;
            // Use the profile email when available, otherwise the entered email, otherwise null
            request.CustomerEmail = !string.IsNullOrWhiteSpace(CurrentProfile?.EmailAddress) ? CurrentProfile?.EmailAddress : (!string.IsNullOrWhiteSpace(Email.Value) ? Email.Value : null);
            // The recipient comes from the page content when it has one. Otherwise it falls back
            // to a fixed mailbox chosen by whether EnvironmentService reports production.
            if (!string.IsNullOrEmpty(ContactModel.ToEmail))
            {
                request.ToEmail = ContactModel.ToEmail;
            }
            else
            {
                IEnvironmentSettings environment = EnvironmentService.Instance.Settings;
                request.ToEmail = environment.Type.Equals(EnvironmentType.Prod)?
                     "customercare@utility.example": "devegainCCare@utility.example";
            }

            request.MessageBody = emailBody;
            request.FormType = "CCC";
            request.EmailSubject = "Customer Feedback: " + FormTopic;
            // The reason ID comes from the category name, not the topic. Names not handled by
            // GetInteractionReasonId may produce an empty string.
            request.InteractionRecordReasonID = GetInteractionReasonId(SelectedCategory.Name);
            response = await _notificationService.SubmitFeebackFormAsync(request, false);

            // On success the typed message is passed to the confirmation page. A null response or
            // an unsuccessful one disables submit and shows a retry message.
            if (response != null && response.IsSuccessful)
            {
                await navigationService.NavigateToAsync("ContactUsConfirmPage", MessageText.Value);
            }
            else
            {
                CanEnableSubmitButton = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
            }
        }
        catch (Exception ex)
        {
            // The submit button stays disabled until a field handler runs
            // UpdateStatusOfSubmitButton again.
            CanEnableSubmitButton = false;
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
            App.Telemetry.Error(ex, GetType(), "SubmitNotificationAsync");
            IsActivityInProgress = false;
        }
        finally
        {
            // The finally block clears the activity flag on every path, including the successful
            // navigation.
            IsActivityInProgress = false;
        }
    }


    /// <summary>
    /// Two-stage lookup. The category name, matched exactly and case-sensitively, picks an
    /// interaction type; the type then picks a reason code string. An unrecognized name leaves
    /// InteractionType as a new AccountInteractionRecord holds it.
    /// </summary>
    public string GetInteractionReasonId(string selectedCategoryName)
    {
        string reasonCode = string.Empty;
        AccountInteractionRecord accInterRecord = new AccountInteractionRecord();

        #region Determine interaction type via topic selection
        // Only these five category names set a type here. Any other name, including null, falls
        // through with no case matched.
        switch (selectedCategoryName)
        {
            case "Billing and Payments":
                accInterRecord.InteractionType = Constants.InteractionRecord.InteractionType.ContactUsFormWithBillingAndPaymentTopic;
                break;
            case "My Account":
                accInterRecord.InteractionType = Constants.InteractionRecord.InteractionType.ContactUsFormWithMyAccountTopic;
                break;
            case "Outages":
                accInterRecord.InteractionType = Constants.InteractionRecord.InteractionType.ContactUsFormWithOutagesTopic;
                break;
            case "Profile and Alerts":
                accInterRecord.InteractionType = Constants.InteractionRecord.InteractionType.ContactUsFormWithProfileAndAlertsTopic;
                break;
                case "Start or Stop Service":
                accInterRecord.InteractionType = Constants.InteractionRecord.InteractionType.ContactUsFormWithStartOrStopServiceTopic;
                break;
        }
        #endregion

        // The first switch sets only the five contact-form types. The remaining cases are reached
        // only if the record's initial InteractionType is one of them.
        switch (accInterRecord.InteractionType)
        {
            case Constants.InteractionRecord.InteractionType.Other:
                reasonCode = "A1-ZINQ-OTHR";
                break;

            case Constants.InteractionRecord.InteractionType.UpdateLandLinePhoneNumber:
                reasonCode = "A1-ZMNT-LAND";
                break;

            case Constants.InteractionRecord.InteractionType.UpdateWorkPhoneNumber:
                reasonCode = "A1-ZMNT-WORK";
                break;

            case Constants.InteractionRecord.InteractionType.UpdateMobilePhoneNumber:
                reasonCode = "A1-ZMNT-MBLE";
                break;

            case Constants.InteractionRecord.InteractionType.UpdateEmailAddress:
                reasonCode = "A1-ZMNT-EMIL";
                break;

            case Constants.InteractionRecord.InteractionType.BillDueDateChange:
                reasonCode = "A1-ZBIL-CBDD";
                break;

            case Constants.InteractionRecord.InteractionType.EnrollPaperlessBilling:
                reasonCode = "A1-ZBIL-PBE";
                break;

            case Constants.InteractionRecord.InteractionType.UnEnrollPaperlessBilling:
                reasonCode = "A1-ZBIL-PBUE";
                break;

            case Constants.InteractionRecord.InteractionType.ContactUsFormWithBillingAndPaymentTopic:
                reasonCode = "A1-ZINQ-BLPY";
                break;

            case Constants.InteractionRecord.InteractionType.ContactUsFormWithMyAccountTopic:
                reasonCode = "A1-ZINQ-MACT";
                break;

            case Constants.InteractionRecord.InteractionType.ContactUsFormWithOutagesTopic:
                reasonCode = "A1-ZINQ-OTGS";
                break;

            case Constants.InteractionRecord.InteractionType.ContactUsFormWithProfileAndAlertsTopic:
                reasonCode = "A1-ZINQ-PRAL";
                break;
            case Constants.InteractionRecord.InteractionType.ContactUsFormWithStartOrStopServiceTopic:
                reasonCode = "A1-ZINQ-STST";
                break;

            case Constants.InteractionRecord.InteractionType.UpdateOutageNotificationPreferences:
                reasonCode = "A1-ZPRF-OUTG";
                break;
            case Constants.InteractionRecord.InteractionType.UpdateAccontServiceNotificationPreferences:
                reasonCode = "A1-ZPRF-ACNT";
                break;
            case Constants.InteractionRecord.InteractionType.UpdatePromotionNotificaitonPreferences:
                reasonCode = "A1-ZPRF-PRMO";
                break;
            case Constants.InteractionRecord.InteractionType.UpdateUsageAlertNotificationPreferences:
                reasonCode = "A1-ZPRF-BALR";
                break;
            case Constants.InteractionRecord.InteractionType.UpdateBillDueReminderNotificationPreferences:
                reasonCode = "A1-ZPRF-BDRN";
                break;
            // An InteractionType not listed here returns the empty string the method started with.
            default:
                return reasonCode;
        }
        return reasonCode;
    }
    #endregion

    /// <summary>
    /// Copies each topic of the selected category into new objects for display. The question title
    /// and answer become the formatted fields, a non-empty Link turns on ShouldOpenWebView, and
    /// every answer starts collapsed.
    /// </summary>
    private void DisplayFAQTopic()
    {
        try
        {
            ObservableCollection<MobFAQTopicCategory> topicCategories = new ObservableCollection<MobFAQTopicCategory>();
            // A null topic or question list makes the foreach throw. The catch block logs it and
            // leaves the previous topic list and selection in place.
            foreach (var selectedTopic in SelectedCategory?.MobFAQTopicCategory)
            {
                MobFAQTopicCategory topicCategoty = new MobFAQTopicCategory();
                topicCategoty.MobFAQuestion = new List<MobFAQuestion>();
                topicCategoty.Name = selectedTopic.Name;
                foreach (MobFAQuestion faq in selectedTopic?.MobFAQuestion)
                {
                    MobFAQuestion palceholderFAQ = new MobFAQuestion();
                    palceholderFAQ.FormattedQuestion = faq.QuestionTitle;
                    palceholderFAQ.FormattedAnswer = faq.Answer;
                    palceholderFAQ.Link = faq.Link;
                    palceholderFAQ.ShouldOpenWebView = !string.IsNullOrEmpty(faq.Link);
                    palceholderFAQ.IsAnsVisible = false;

                    //FAQ keywords are no longer added to the URL.

                    topicCategoty.MobFAQuestion.Add(palceholderFAQ);
                }

                topicCategories.Add(topicCategoty);
            }
            // The collection is replaced rather than modified, so the picker receives a new list
            // through change notification.
            MobFAQTopicCategories = topicCategories;

            if (MobFAQTopicCategories?.Count == 1)
            {
                // Assigning through the property runs the topic setter. With a single topic, the
                // FAQs and the form appear without the user picking a topic.
                SelectedTopic = MobFAQTopicCategories[0];

                // If category has just one topic,then don't display topic which is similar to category Row
                IsFAQTopicQuestVisible = !(SelectedCategory.Name.Equals(SelectedTopic?.Name, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // Several topics, or none, keep the topic picker visible.
                IsFAQTopicQuestVisible = true;
            }
        }
        catch (Exception ex)
        {
            // track exception
            App.Telemetry.Error(ex.StackTrace, ex, ex.GetType(), "DisplayFAQTopic");
        }
    }

    private void ShowRelatedFAQs()
    {
        IsRelatedFAQVisible = true;
    }

    private void ShowMainForm()
    {
        IsFeedbackMessageGridVisible = true;
    }

    /// <summary>
    /// The pattern accepts letters, digits, underscore, hyphen and dot before and after the @. It
    /// then requires a final dot followed by 2 to 5 letters, so longer top-level labels or
    /// non-ASCII characters fail.
    /// </summary>
    public void AddValidationRulesToEmail()
    {
        // check empty
        AddIsNullOrEmptyRule(email, Constants.EmailRequiredMessage);
        // check invalid pattern
        AddRegexPatternMatchRule(email, Constants.EmailValidationErrorMessage,
            @"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$");
    }
    public void AddValidationRulesToPersonPhoneNumber()
    {
        // check empty
        AddIsNullOrEmptyRule(personPhoneNumber, Constants.PhoneNumberRequiredMessage);
        // check invalid pattern
        personPhoneNumber.Validations.Add(new PhoneNumberValidatonRule<string> { PhoneNumberLength = Constants.PhoneNumberLength, ValidationMessage = Constants.PhoneNumberValidationErrorMessage });
    }
    public void AddValidationRulesToAccInfoPhoneNumber()
    {
        // check empty
        AddIsNullOrEmptyRule(accInfoPersonPhoneNumber, Constants.PhoneNumberRequiredMessage);
        // check invalid pattern
        accInfoPersonPhoneNumber.Validations.Add(new PhoneNumberValidatonRule<string> { PhoneNumberLength = Constants.PhoneNumberLength, ValidationMessage = Constants.PhoneNumberValidationErrorMessage });
    }

    /// <summary>
    /// Shared helper that appends one required rule. Calling it twice on the same field adds a
    /// second, duplicate rule.
    /// </summary>
    public void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
    {
        fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = validationMessage });
    }

    public void AddIsTrueRule(ValidatableObject<bool> fieldToBeValidated, string validationMessage)
    {
        fieldToBeValidated.Validations.Add(new IsTrueRule<bool> { ValidationMessage = validationMessage });
    }

    public void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage,
        string regexPatternToBeMatched)
    {
        fieldToBeValidated.Validations.Add(new RegexPatternMatchRule<string>
            { ValidationMessage = validationMessage, RegexPatternTobeMatched = regexPatternToBeMatched });
    }

    /// <summary>
    /// Generic counterpart of the range rules added inline for the account number and ZIP code.
    /// </summary>
    public void AddRangeValidationRule<T>(ValidatableObject<T> fieldTobeValidated, int minimumLength, int maximumLength,
        string validationMessage)
    {
        fieldTobeValidated.Validations.Add(new RangeValidationRule<T>
            { MinimumLength = minimumLength, MaxLength = maximumLength, ValidationMessage = validationMessage });
    }
    public void UpdateStatusOfSubmitButton()
    {
        // Called at the end of every field handler, so the button reflects the last validation of
        // each field.
        CanEnableSubmitButton = IsAllFieldsValid();
    }
    public bool IsAllFieldsValid()
    {
        // IsValid is nullable and null counts as invalid. A field that has never been validated
        // blocks submission unless it is not part of the check for the current sign-in state.
        bool isPersonPhoneNumberValid = (personPhoneNumber.IsValid ?? false) && (selectedPhoneType2.IsValid ?? false);
        bool isContactInfoPhoneNumberValid = (accInfoPersonPhoneNumber.IsValid ?? false) && (accInfoselectedPhoneType.IsValid ?? false);
        // The message also passes if it has at least one character, even when its rules never ran.
        // A message of only spaces counts because Any checks for any character.
        bool ismessageTextValid = (messageText.IsValid ?? false) || (messageText.Value != null && messageText.Value.Any());
        if (IsNotSignedIn)
        {
            // Signed-out users must have every listed field valid, including names, service
            // address, ZIP and account number.
            return (ismessageTextValid
            && isPersonPhoneNumberValid && isContactInfoPhoneNumberValid
            && (zipCode.IsValid ?? false) && (firstName.IsValid ?? false) && (lastName.IsValid ?? false)
            && (address1.IsValid ?? false) && (city.IsValid ?? false) && (PersonName.IsValid ?? false)
            && (ContactFormAccountNumber.IsValid ?? false));
        }
        
        bool isMessageTextValid = (messageText.IsValid ?? false) || (messageText.Value != null && messageText.Value.Any());
        // For signed-in users, a valid personal number is copied into an invalid contact-info
        // number. That copy comes after isContactInfoPhoneNumberValid was computed, so it does not
        // change this call's result.
        if (!(accInfoPersonPhoneNumber.IsValid ?? false))
        {
            if (personPhoneNumber.IsValid ?? false)
                AccInfoPersonPhoneNumber.Value = personPhoneNumber.Value;
        }
        // Signed-in users need only the message, the person name and both phone pairs to be valid.
        // Their address and account fields come from the profile and account.
        return isMessageTextValid && isContactInfoPhoneNumberValid && (PersonName.IsValid ?? false)
        && isPersonPhoneNumberValid;
    }

    private async Task CallPhoneNumberAsync(object obj)
    {
        string number = (string)obj;
        await _helper.OpenUrlAsync("tel://" + number);
    }

    /// <summary>
    /// Loads the account selector for a signed-in user. It caches the user's name, fills Accounts,
    /// restores the last viewed account and broadcasts this view model.
    /// </summary>
    public async Task OnLoadInitializerAsync(bool useCache = true)
    {
        try
        {

            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                // Returning inside the try still runs the finally block, which marks account
                // loading complete and tries to hide the spinner.
                return;
            }
            isAccountSelectorDataLoadingComplete = false;
            IsActivityInProgress = true;
            ResetPage(string.Empty);
            // Name lookup failures are logged only, so the accounts are still loaded.
            try
            {
                // The full name is fetched once and cached in Settings.UserFullName. Later loads
                // reuse the cache, even when refreshing.
                if (string.IsNullOrEmpty(Settings.UserFullName))
                {
                    var response =
                        await _customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, true);
                    AccountName = response?.FullName;
                    Settings.UserFullName = AccountName;
                }
                else
                {
                    AccountName = Settings.UserFullName;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "OnLoadInitializerAsync");
            }

            var accountContracts =
                await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, true);

            // A null or empty account list leaves Accounts empty, as ResetPage left it, and does
            // not change SelectedAccount.
            if (accountContracts?.Accounts?.Count > 0)
            {
                // The dropdown icon is shown only when there is more than one account to choose
                // from.
                if (accountContracts.Accounts.Count > 1)
                {
                    IsAccountsPickerIconVisible = true;
                }
                else
                {
                    IsAccountsPickerIconVisible = false;
                }
                Accounts.Clear();
                foreach (var acc in accountContracts.Accounts)
                {
                    Accounts.Add(acc);
                }

                var lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();
                var isExistingAccount = false;
                if (lastViewedAccount != null)
                {
                    // The saved account is matched by trimmed number against the list. If it is
                    // missing or stale, the first account is used and saved instead.
                    var result = accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList();
                    if (result.Count > 0)
                    {
                        isExistingAccount = true;
                    }
                }

                // When no saved account matches, the first account is saved as the last viewed
                // one. Later loads then find it.
                if (lastViewedAccount == null || !isExistingAccount)
                {
                    lastViewedAccount = Accounts.FirstOrDefault();
                    appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                }

                // In this method useCache only controls IsUserRefreshing.
                if (!useCache)
                {
                    IsUserRefreshing = true;
                }
                // A different account runs ContractAccountSelectionChanged, which fills the
                // address fields and saves the account. The same instance does nothing.
                SelectedAccount = lastViewedAccount;
                // Sends this view model to any recipients registered for ContactUsFormVM_Message
                // after the accounts and selection are ready.
                WeakReferenceMessenger.Default.Send(new ContactUsFormVM_Message(this));
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            // HttpRequestExceptionEx shows the server's error message when one is present,
            // otherwise the generic retry text.
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error, "");
        }
        catch (Exception ex)
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            App.Telemetry.Error(ex, GetType(), "OnLoadInitializerAsync");
        }
        finally
        {
            // Marks account loading complete even after errors or the no-network return, so the
            // spinner can stop once the profile has also finished.
            isAccountSelectorDataLoadingComplete = true;
            ShouldHideLoadingAnimation = true;
        }
    }

    public override async Task OnRefreshed()
    {
        // The refresh flag stays set for the whole reload and is cleared afterwards, even when the
        // load fails and the error is caught here.
        IsUserRefreshing = true;
        try
        {
            await OnLoadInitializerAsync(false);
        }
        catch (Exception e)
        {
            App.Telemetry.Error(e, GetType(), "OnRefreshed");
            await ShowAlertDialog("We had a problem fetching the data. Please try again.", "", "");
        }
        IsUserRefreshing = false;
    }

    public void ResetPage(string type)
    {
        try
        {
            // Every type except "AccountsSelectionChange", after trimming, clears the account
            // display and the account list. A null type makes Trim throw, and the catch block only
            // logs it.
            if (!string.Equals(type.Trim(), "AccountsSelectionChange"))
            {
                AccountName = string.Empty;
                AccountNumber = string.Empty;
                Address = string.Empty;
                AddressLine2 = string.Empty;
                UnitNumber = string.Empty;
                Accounts.Clear();
                PaymentBalance = string.Empty;
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), "ResetPage");
        }
    }
    public void ContractAccountSelectionChanged(AccountInfo value)
    {
        // Guards against re-entry while one selection change is being applied. A nested call
        // returns without doing anything.
        if (IsContractAccountChangedInProgress)
            return;
        try
        {
            IsContractAccountChangedInProgress = true;
            if (value != null)
            {
                // AddressLine2 is emptied first because it is built up below with +=.
                AddressLine2 = string.Empty;
                IsActivityInProgress = true;

                // An account selection change keeps the account fields: ResetPage skips them for this type.
                ResetPage("AccountsSelectionChange");
                // Persists the choice so OnLoadInitializerAsync can restore it, and flags the app
                // manager that navigation is for a specific contract account.
                appManager.SaveLastViewedAccountToLocalDB(value);
                appManager.IsUserNavigatingThroughSpecificContractAccount = true;

                AccountNumber = value.AccountNumber.Trim();
                Address = value.unFormattedAddress?.line_1?.Trim();

                // AddressLine2 is built as city, then ", " with state and postal code. For
                // example, "Town", "AA" and "11111" give "Town, AA 11111".
                if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                {
                    AddressLine2 += value.unFormattedAddress.city.Trim();
                }

                // State and postal code are appended only when both are present. A missing postal
                // code drops the state as well.
                if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                {                    
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                    {
                        AddressLine2 += ", " + value.unFormattedAddress.state + " " + value.unFormattedAddress.postal_code;
                    } 
                }

                UnitNumber = value.UnitNumberDescription;
                // Reads SelectedAccount rather than value. When called from the SelectedAccount
                // setter, both are the same object.
                ContactFormAccountNumber.Value = SelectedAccount.AccountNumber;
            }
        }
        catch (HttpRequestExceptionEx)
        {
            IsActivityInProgress = false;
            // The alert task is not awaited because this method is synchronous, so the method
            // continues before the dialog closes.
            ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "").ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            IsActivityInProgress = false;
            ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "").ConfigureAwait(false);
            App.Telemetry.Error(ex, GetType(), "ContractAccountSelectionChanged");
        }
        finally
        {
            IsContractAccountChangedInProgress = false;
            // The activity flag is cleared only when value was non-null, because only that branch
            // set it.
            if (value != null)
            {
                IsActivityInProgress = false;
            }
        }
    }
    public void ExecuteTapAccountsDropDownIcon(object obj)
    {
        try
        {
            // The command parameter must be the Picker itself. Any other object fails the cast,
            // and the failure is logged.
            var picker = (Picker)obj;
            picker.Focus();
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), "ExecuteTapAccountsDropDownIcon");
        }
    }
    /// <summary>
    /// Prefills the form from the customer profile. Business customers then have their names
    /// re-derived from CustomerName, and the phone pickers get the first number found among cell,
    /// home and work.
    /// </summary>
    public async Task GetProfileAsync(bool useCache = true)
    {

        try
        {
            isProfileLoadingComplete = false;
            IsActivityInProgress = true;
            // The activity flag is set before the network check. The return still reaches the
            // finally block, which marks the profile as loaded.
            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return;
            }

            CurrentProfile = await _customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);
            // Shared with the phone-type handlers, which search its PhoneNumbers when the user
            // picks a type.
            customerProfile = CurrentProfile;

            // Each field is overwritten only when the profile has a value, so empty profile fields
            // leave the form values as they were.
            if (!String.IsNullOrEmpty(CurrentProfile?.FirstName))
            {
                FirstName.Value = CurrentProfile?.FirstName;
            }

            if (!String.IsNullOrEmpty(CurrentProfile?.LastName))
            {
                LastName.Value = CurrentProfile?.LastName;
            }

            if (!String.IsNullOrEmpty(CurrentProfile?.MailingAddress?.Line1))
            {
                Address1.Value = CurrentProfile?.MailingAddress?.Line1;
            }

            // Address Line2 should never be hardcoded.
            if (!String.IsNullOrEmpty(CurrentProfile?.MailingAddress?.Line2))
            {
                Address2 = CurrentProfile?.MailingAddress?.Line2;
            }

            if (CurrentProfile?.MiddleName?.Length > 0)
            {
                // Substring(0) returns the whole middle name, not just its first letter.
                Initials.Value = CurrentProfile?.MiddleName?.Substring(0);
            }
            else
            {
                Initials.Value = "";
            }

            if (!String.IsNullOrEmpty(CurrentProfile?.MailingAddress?.City))
            {
                City.Value = CurrentProfile?.MailingAddress?.City;
            }

            // Longer postal codes keep their first five characters. For example, "12345-6789"
            // becomes "12345".
            if (CurrentProfile?.MailingAddress?.ZipOrPostalCode?.Length > 5)
            {
                ZipCode.Value = CurrentProfile?.MailingAddress?.ZipOrPostalCode?.Substring(0, 5);
            }
            else if (!String.IsNullOrEmpty(CurrentProfile?.MailingAddress?.ZipOrPostalCode))
            {
                ZipCode.Value = CurrentProfile?.MailingAddress?.ZipOrPostalCode;
            }

            if (!String.IsNullOrEmpty(CurrentProfile?.CustomerName))
            {
                PersonName.Value = CurrentProfile?.CustomerName;
            }

            if (!String.IsNullOrEmpty(CurrentProfile?.EmailAddress))
            {
                Email.Value = CurrentProfile?.EmailAddress;
            }

            // Setting Value on these objects does not raise the derived display properties, so
            // they are raised here after all addresses are set.
            OnPropertyChanged(nameof(CanDisplayNonEditableAddress1Field));
            OnPropertyChanged(nameof(CanDisplayNonEditableCityField));
            OnPropertyChanged(nameof(CanDisplayNonEditableZipCodeField));

            // For business customers, CustomerName replaces the profile first and last names using
            // the same split-on-space rule as ContactInfoCheckBox.
            if (customerProfile.IsBusinessCustomer)
            {
                if (!String.IsNullOrEmpty(CurrentProfile?.CustomerName))
                {
                    FirstName.Value = customerProfile.CustomerName.Contains(" ")
                        ? customerProfile.CustomerName.Split(' ')[0]
                        : customerProfile.CustomerName;
                    LastName.Value = customerProfile.CustomerName.Contains(" ")
                        ? customerProfile.CustomerName.Split(' ')[1]
                        : string.Empty;
                }
            }

            // Prefers a cell number, then home, then work. Types are compared after upper-casing
            // against the PhoneType enum names, and the localized label is what the picker shows.
            if (CurrentProfile.PhoneNumbers != null)
            {
                var cellPhoneNumber =
                    CurrentProfile.PhoneNumbers.Find(q =>
                        q.Type.ToUpper() == PhoneType.CELL.ToString());

                // The property pattern requires a non-null Number. The string check then also
                // rejects an empty one.
                if (cellPhoneNumber is { Number: { } } && !string.IsNullOrEmpty(cellPhoneNumber.Number))
                {
                    PhoneNumberValidate(cellPhoneNumber.Number, AppResources.CellText);
                }
                else
                {
                    var homePhoneNumber =
                        CurrentProfile.PhoneNumbers.Find(q =>
                            q.Type.ToUpper() == PhoneType.HOME.ToString());
                    if (homePhoneNumber is { Number: { } } && !string.IsNullOrEmpty(homePhoneNumber.Number))
                    {
                        PhoneNumberValidate(homePhoneNumber.Number, AppResources.Home);
                    }
                    else
                    {
                        var workPhoneNumber =
                            CurrentProfile.PhoneNumbers.Find(q =>
                                q.Type.ToUpper() == PhoneType.WORK.ToString());
                        if (workPhoneNumber is { Number: { } } && !string.IsNullOrEmpty(workPhoneNumber.Number))
                        {
                            PhoneNumberValidate(workPhoneNumber.Number, AppResources.Work);
                        }
                    }
                }
            }
            // Raised after the phone fields are set, so a signed-in user with a profile phone sees
            // it read-only.
            OnPropertyChanged(nameof(CanDisplayEditablePhoneNumber));
            OnPropertyChanged(nameof(CanDisplayEditablePhoneType));

        }
        catch (HttpRequestExceptionEx ex)
        {
            App.Telemetry.Error(ex, GetType(), "GetProfileAsync");
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.",
                AppResources.Error, "");
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), "GetProfileAsync");
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
        }
        finally
        {
            isProfileLoadingComplete = true;
            ShouldHideLoadingAnimation = true;
        }
    }

    public void PhoneNumberValidate(string number, string type)
    {
        // The number and type are written to both the personal and contact-info pairs as digits
        // only. Only the two types are validated here; the numbers are validated by their editing
        // handlers.
        PersonPhoneNumber.Value = RegexPatternChecker.GetDigitsFromString(number);
        // Text in Dropdown should be visible
        SelectedPhoneType2.Value = type;
        SelectedPhoneType2.Validate();

        AccInfoPersonPhoneNumber.Value = RegexPatternChecker.GetDigitsFromString(number);
        // Text in Dropdown should be visible
        AccInfoselectedPhoneType.Value = type;
        AccInfoselectedPhoneType.Validate();
    }

    // Builds the Feedback api request model
    public List<ContactUsHTML> FrameHTMLRequest()
    {
        // The labels and their order define the rows of the HTML email body. SelectedCategory and
        // SelectedTopic must be non-null or building the list throws.
        List<ContactUsHTML> htmls = new List<ContactUsHTML>
        {
            new ContactUsHTML { ConstantName = "Topic", Value = SelectedCategory.Name },
            new ContactUsHTML { ConstantName = "Sub Topic", Value = SelectedTopic.Name },
            new ContactUsHTML { ConstantName = "Message", Value = MessageText.Value },
            new ContactUsHTML { ConstantName = "First Name", Value = FirstName.Value },
            new ContactUsHTML { ConstantName = "Initials", Value = Initials.Value },
            new ContactUsHTML { ConstantName = "Last Name", Value = lastName.Value },
            new ContactUsHTML { ConstantName = "Phone Number", Value = PersonPhoneNumber.Value },
            new ContactUsHTML { ConstantName = "Phone Type", Value = SelectedPhoneType2.Value },
            new ContactUsHTML { ConstantName = "Account Number", Value = contactformaccountNumber.Value },
            new ContactUsHTML { ConstantName = "Address1", Value = address1.Value },
            new ContactUsHTML { ConstantName = "Address2", Value = address2 },
            new ContactUsHTML { ConstantName = "City", Value = City.Value },
            new ContactUsHTML { ConstantName = "Zip", Value = ZipCode.Value },
            new ContactUsHTML { ConstantName = "Person Name", Value = PersonName.Value },
            new ContactUsHTML { ConstantName = "Contact Phone", Value = accInfoPersonPhoneNumber.Value },
            new ContactUsHTML { ConstantName = "Contact Phone Type", Value = accInfoselectedPhoneType.Value },
            new ContactUsHTML { ConstantName = "Email", Value = Email.Value },
            new ContactUsHTML { ConstantName = "Mailing Address1", Value = MailingAddress.Value },
            new ContactUsHTML { ConstantName = "Mailing Address2", Value = MailingAddress2 },
            new ContactUsHTML { ConstantName = "Mailing City", Value = MailingAddressCity.Value },
            new ContactUsHTML { ConstantName = "Mailing Zip", Value = MailingAddressZipCode.Value }
        };
        return htmls;

    }
    #endregion
}
