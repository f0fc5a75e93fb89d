/*
 * Backs a customer contact form in a start-service flow: it holds the name, email, confirmation
 * email, home, mobile and work numbers and a work extension, with the email and phone fields
 * wrapped in validatable objects whose rules ResetContents attaches. Each appearance resets the
 * fields, then refills them from a saved draft in StartServiceManager, falling back to the
 * customer profile fetched through the customer service. Editing commands validate one field and
 * recompute the submit flag from IsAllFieldsValid. Next or save-for-later builds a profile record
 * from the fields and stores it in StartServiceManager, then moves on to the next page, saves a
 * draft, or hands the record to the stop-service flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using DALSALIN.MAUI.Validations.Helpers;
using Microsoft.Maui.Controls;

namespace DALSALIN.MAUI.ViewModels
{
    public class StartServiceLeasedServicesCustomerInformationViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Used both to fetch the customer profile and to build the draft handler in
        /// SaveForLaterAsync.
        /// </summary>
        ICustomerService customerService;
        #region Private Properties

        /// <summary>
        /// These start with no rules from this class; ResetContents swaps each one for a fresh
        /// object with its rules, so the editing handlers depend on OnAppearingAsync or
        /// LoadExistingProfileDetails having run first.
        /// </summary>
        private ValidatableObject<string> email = new ValidatableObject<string>();
        private ValidatableObject<string> confirmEmail = new ValidatableObject<string>();
        private ValidatableObject<string> homeNumber = new ValidatableObject<string>();
        private ValidatableObject<string> mobileNumber = new ValidatableObject<string>();
        private ValidatableObject<string> phoneNumber = new ValidatableObject<string>();
        private ValidatableObject<string> extension = new ValidatableObject<string>();

        private string firstName;
        private string initials;
        private string lastName;
        private bool isSaveForLaterButtonVisible;
        private PartialStartServiceApplicationItem sitecoreContent;
        private List<string> phoneTypesList;
        private string zipCode;

        /// <summary>
        /// Set only through UpdateStatusOfSubmitButton, which keeps it equal to IsAllFieldsValid,
        /// and by the no-phone check in OnDoneAsync, which forces it off.
        /// </summary>
        private bool canEnableSubmitButton;
        private bool canEnableExtension;
        #endregion



        #region Public Properties

        public ICommand ValidatePasswordEditingCommand { get; set; }

        public ICommand ValidatePasswordEditingCompletedCommand { get; set; }

        public ICommand ValidateConfirmPasswordCommand { get; set; }

        public ICommand ValidateEmailEditingCommand { get; set; }

        public ICommand ValidateEmailEditingCompletedCommand { get; set; }

        public ICommand ValidateConfirmEmailCommand { get; set; }

        public ICommand ValidateHomeNumberCommand { get; set; }

        public ICommand ValidateMobileNumberCommand { get; set; }

        public ICommand ValidatePhoneNumberCommand { get; set; }

        public ICommand ValidatePhoneTypeCommand { get; set; }

        public ICommand ValidateExtensionEditingCommand { get; set; }

        public string FirstName
        {
            get { return firstName; }
            set { SetProperty(ref firstName, value); }
        }


        public string Initials
        {
            get { return initials; }
            set { SetProperty(ref initials, value); }
        }


        public string LastName
        {
            get { return lastName; }
            set { SetProperty(ref lastName, value); }
        }

        public bool IsSaveForLaterButtonVisible
        {
            get { return isSaveForLaterButtonVisible; }
            set { SetProperty(ref isSaveForLaterButtonVisible, value); }
        }
        /// <summary>
        /// Picks the branch in OnDoneAsync: when true and save-for-later was not pressed, the
        /// record also goes to the stop-service manager and the mailing page opens instead of the
        /// personal identifier page.
        /// </summary>
        public bool IsStopWorkflow { get; set; }

        public ICommand OnNextCommand { get; set; }

        public ICommand SaveForLaterCommand { get; set; }

        public ProfileInfo CurrentProfile { get; set; }

        public PartialStartServiceApplicationItem SitecoreContent
        {
            get { return sitecoreContent; }
            set { SetProperty(ref sitecoreContent, value); }
        }

        #endregion





        #region Constructor
        public StartServiceLeasedServicesCustomerInformationViewModel(IDalsalinNavigationService navigationService,
                                                                      IDialogService dialogService,
                                                                      ICustomerService customerService)
            : base(navigationService, dialogService)
        {
            this.customerService = customerService;

            // Loaded once per instance; SitecoreContent ends up null when App.SitecoreContent is
            // null, because of the null-conditional access.
            PhoneTypesList = StaticContentLoader.LoadPhoneNumberTypes();
            SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
            // Runs in the constructor so bindings see the commands from the start; Next and
            // save-for-later both end in OnDoneAsync, differing only in the flag they pass.
            intializeCommands();

        }

        private void intializeCommands()
        {
            ValidateEmailEditingCommand = new Command(OnEmailEditing);
            ValidateEmailEditingCompletedCommand = new Command(OnEmailEditCompleted);

            ValidateConfirmEmailCommand = new Command(OnConfirmEmailEditing);

            ValidateHomeNumberCommand = new Command(OnHomeNumberEditing);

            ValidateMobileNumberCommand = new Command(OnMobileNumberEditing);
            ValidatePhoneNumberCommand = new Command(OnPhoneNumberEditing);
            ValidateExtensionEditingCommand = new Command(OnExtensionEditing);

            OnNextCommand = new Command(async () => await ExecuteNextCommand());
            SaveForLaterCommand = new Command(async () => await ExecuteSaveForLaterCommand());
        }
        #endregion

        #region Validation Properties

        /// <summary>
        /// Gets or sets.
        /// </summary>
        public ValidatableObject<string> Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        /// <summary>
        /// Gets or sets.
        /// </summary>
        public ValidatableObject<string> ConfirmEmail
        {
            get { return confirmEmail; }
            set { SetProperty(ref confirmEmail, value); }
        }


        /// <summary>
        /// Contact Information
        /// Gets or sets.
        /// </summary>
        public ValidatableObject<string> HomeNumber
        {
            get { return homeNumber; }
            set { SetProperty(ref homeNumber, value); }
        }

        /// <summary>
        /// Gets or sets.
        /// </summary>
        public ValidatableObject<string> MobileNumber
        {
            get { return mobileNumber; }
            set { SetProperty(ref mobileNumber, value); }
        }

        /// <summary>
        /// Gets or sets.
        /// </summary>
        public ValidatableObject<string> PhoneNumber
        {
            get { return phoneNumber; }
            set { SetProperty(ref phoneNumber, value); }
        }

        public List<string> PhoneTypesList
        {
            get
            {
                return phoneTypesList;
            }
            set
            {
                SetProperty(ref phoneTypesList, value);
            }
        }

        /// <summary>
        /// Plain setter with no change notification, unlike the other properties; ResetContents and
        /// GetProfile write it and GetProfileInfo copies it into the mailing address.
        /// </summary>
        public string ZipCode
        {
            get
            {
                return zipCode;
            }
            set
            {
                zipCode = value;
            }
        }

        /// <summary>
        /// Extension
        /// </summary>
        public ValidatableObject<string> Extension
        {
            get { return extension; }
            set { SetProperty(ref extension, value); }
        }

        public bool CanEnableSubmitButton
        {
            get
            {
                return canEnableSubmitButton;
            }
            set
            {
                SetProperty(ref canEnableSubmitButton, value);
            }
        }

        public bool CanEnableExtension
        {
            get
            {
                return canEnableExtension;
            }
            set
            {
                SetProperty(ref canEnableExtension, value);
            }
        }
        #endregion

        #region Event Methods

        public void OnEmailEditing()
        {
            // A null value means the entry never received text. The trimmed value is written back
            // before validating, so leading or trailing spaces don't fail the email pattern and
            // the entry shows the trimmed text.
            if (email.Value != null)
            {
                email.Value = email.Value.Trim();
                email.Validate();
                UpdateStatusOfSubmitButton();
            }
        }

        public void OnEmailEditCompleted()
        {
            // The confirm rule compares against the copy of the email held in ReferenceFieldValue,
            // so that copy is refreshed only once the email passes; an invalid email leaves the
            // old reference. The cast expects AddValidationRuleToConfirmEmail to have added the
            // rule already.
            if (email.IsValid == true)
            {
                ((ConfirmEmailValidationRule<string>)confirmEmail.Validations.FirstOrDefault(q => q.GetType() == typeof(ConfirmEmailValidationRule<string>))).ReferenceFieldValue = email.Value;
                confirmEmail.Validate();
            }
            UpdateStatusOfSubmitButton();
        }

        /// <summary>
        /// This handler and the phone and extension handlers below share one pattern: skip while
        /// the value is null, otherwise validate that field alone and recompute the submit flag.
        /// </summary>
        public void OnConfirmEmailEditing()
        {
            if (confirmEmail.Value != null)
            {
                confirmEmail.Validate();
                UpdateStatusOfSubmitButton();
            }
        }

        public void OnHomeNumberEditing()
        {
            if (homeNumber.Value != null)
            {
                homeNumber.Validate();
                UpdateStatusOfSubmitButton();
            }
        }

        public void OnMobileNumberEditing()
        {
            if (mobileNumber.Value != null)
            {
                mobileNumber.Validate();
                UpdateStatusOfSubmitButton();
            }
        }

        public void OnPhoneNumberEditing()
        {
            if (phoneNumber.Value != null)
            {
                phoneNumber.Validate();
                UpdateStatusOfSubmitButton();
            }
        }

        public void OnExtensionEditing()
        {
            if (extension.Value != null)
            {
                extension.Validate();
                UpdateStatusOfSubmitButton();
            }
        }

        #endregion

        #region Methods

        public void AddValidationRulesToExtension()
        {
            // The pattern allows only digits and whitespace and also accepts an empty string: "12
            // 34" passes, "12a" fails. The length limits come from shared constants. Nothing is
            // cleared first, because ResetContents calls this on a newly created object, so rules
            // don't pile up across appearances.
            extension.Validations.Add(new WorkExtensionValidationRule<string> { ValidationMessage = "Extension must be a number", RegexPatternTobeMatched = @"^[\d\s]*$" });
            extension.Validations.Add(new RangeValidationRule<string> { ValidationMessage = DALSALIN.MAUI.Utilities.Constants.PhoneNumberExtensionRangeValidationErrorMessage, MinimumLength = DALSALIN.MAUI.Utilities.Constants.PhoneExtenionMinLength, MaxLength = DALSALIN.MAUI.Utilities.Constants.PhoneExtensionMaxLength });
        }

        /// <summary>
        /// Add validation rules for email.
        /// </summary>
        public void AddValidationRulesToEmail()
        {            
            AddIsNullOrEmptyRule(email, DALSALIN.MAUI.Utilities.Constants.EmailRequiredMessage);
            AddRegexPatternMatchRule(email, DALSALIN.MAUI.Utilities.Constants.EmailValidationErrorMessage, @"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$");
        }

        public void AddValidationRuleToConfirmEmail()
        {                        
            AddIsNullOrEmptyRule(confirmEmail, DALSALIN.MAUI.Utilities.Constants.EmailRequiredMessage);
            // ReferenceFieldValue copies email.Value at this moment, which is null right after
            // ResetContents; OnEmailEditCompleted and both profile loaders overwrite it with the
            // real email later.
            confirmEmail.Validations.Add(new ConfirmEmailValidationRule<string>
            {
                ValidationMessage = DALSALIN.MAUI.Utilities.Constants.ConfirmEmailValidationErrorMessage,
                ReferenceFieldValue = email.Value
            });
        }

        public void AddValidationRulesToHomePhoneNumber()
        {
            // Clearing first means a repeat call replaces the phone rule instead of adding a
            // second copy; the mobile and work setups below do the same.
            homeNumber.Validations.Clear();
            homeNumber.Validations.Add(
                new PhoneNumberValidatonRule<string>
                {
                    PhoneNumberLength = DALSALIN.MAUI.Utilities.Constants.PhoneNumberLength,
                    ValidationMessage = DALSALIN.MAUI.Utilities.Constants.PhoneNumberValidationErrorMessage
                });
        }

        public void AddValidationRulesToMobileNumber()
        {
            mobileNumber.Validations.Clear();
            mobileNumber.Validations.Add(
                new PhoneNumberValidatonRule<string>
                {
                    PhoneNumberLength = DALSALIN.MAUI.Utilities.Constants.PhoneNumberLength,
                    ValidationMessage = DALSALIN.MAUI.Utilities.Constants.PhoneNumberValidationErrorMessage
                });
        }

        public void AddValidationRulesToPhoneNumber()
        {
            phoneNumber.Validations.Clear();
            phoneNumber.Validations.Add(
                new PhoneNumberValidatonRule<string>
                {
                    PhoneNumberLength = DALSALIN.MAUI.Utilities.Constants.PhoneNumberLength,
                    ValidationMessage = DALSALIN.MAUI.Utilities.Constants.PhoneNumberValidationErrorMessage
                });
        }

        /// <param name="fieldToBeValidated"></param>
        /// <param name="validationMessage"></param>
        public void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
        {
            // Helper that appends a required-value rule with the given message to any string
            // field; the field's other rules stay in place.
            fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string>()
            {
                ValidationMessage = validationMessage
            });
        }

        /// <param name="fieldToBeValidated"></param>
        /// <param name="validationMessage"></param>
        public void AddIsTrueRule(ValidatableObject<bool> fieldToBeValidated, string validationMessage)
        {
            // Same helper shape for boolean fields, appending a rule with the given message.
            fieldToBeValidated.Validations.Add(new IsTrueRule<bool>()
            {
                ValidationMessage = validationMessage
            });
        }

        /// <param name="fieldToBeValidated"></param>
        /// <param name="validationMessage"></param>
        /// <param name="regexPatternToBeMatched"></param>
        public void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage,
            string regexPatternToBeMatched)
        {
            // Appends a pattern rule; AddValidationRulesToEmail uses it for the email format
            // check.
            fieldToBeValidated.Validations.Add(new RegexPatternMatchRule<string>()
            {
                ValidationMessage = validationMessage,
                RegexPatternTobeMatched = regexPatternToBeMatched
            });
        }

        /// <param name="fieldTobeValidated"></param>
        /// <param name="minimumLength"></param>
        /// <param name="maximumLength"></param>
        /// <param name="validationMessage"></param>
        public void AddRangeValidationRule<T>(ValidatableObject<T> fieldTobeValidated, int minimumLength, int maximumLength,
            string validationMessage)
        {
            // Generic over T so the length rule can be attached to fields of any value type, not
            // only strings.
            fieldTobeValidated.Validations.Add(
                new RangeValidationRule<T>
                {
                    MinimumLength = minimumLength,
                    MaxLength = maximumLength,
                    ValidationMessage = validationMessage
                });
        }

        public void ResetContents()
        {
            // Every field is replaced rather than cleared, so typed values and error state
            // disappear and the setters notify bindings about the new objects. Email is rebuilt
            // before ConfirmEmail because the confirm rule reads email.Value when it is created.
            Email = new ValidatableObject<string>();
            AddValidationRulesToEmail();
            ConfirmEmail = new ValidatableObject<string>();
            AddValidationRuleToConfirmEmail();
            HomeNumber = new ValidatableObject<string>();
            AddValidationRulesToHomePhoneNumber();
            MobileNumber = new ValidatableObject<string>();
            AddValidationRulesToMobileNumber();
            PhoneNumber = new ValidatableObject<string>();
            AddValidationRulesToPhoneNumber();
            ZipCode = string.Empty;
            Extension = new ValidatableObject<string>();
            AddValidationRulesToExtension();

            // Runs last so the submit flag reflects the new, empty fields with their rules.
            UpdateStatusOfSubmitButton();
        }

        public async override Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();

            // The reset comes before the resume so restored values land in the fresh objects
            // instead of being wiped by it.
            ResetContents();

            // IsApplicationResumed returns void, so it is started without awaiting; this method
            // finishes before the profile request does, and failures are handled inside
            // IsApplicationResumed.
            IsApplicationResumed();
        }

        public async void IsApplicationResumed()
        {
            // Resumes only when a draft record exists; otherwise the form stays empty until
            // LoadExistingProfileDetails fills it.
            if (StartServiceManager.Instance != null && StartServiceManager.Instance.ResidentialInformation != null)
            {
                try
                {
                    // The profile is fetched even when the draft has every field, because it's the
                    // fallback for empty draft fields and the only source BindPhoneNumbers reads.
                    CurrentProfile = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, true);

                    // Each name and email field takes the draft's value when it is non-empty and
                    // otherwise the profile's; with an empty draft value and no profile the field
                    // becomes null.
                    FirstName = string.IsNullOrEmpty(StartServiceManager.Instance.ResidentialInformation.FirstName) ? CurrentProfile?.FirstName : StartServiceManager.Instance.ResidentialInformation.FirstName;
                    LastName = string.IsNullOrEmpty(StartServiceManager.Instance.ResidentialInformation.LastName) ? CurrentProfile?.LastName : StartServiceManager.Instance.ResidentialInformation.LastName;
                    Email.Value = string.IsNullOrEmpty(StartServiceManager.Instance.ResidentialInformation.EmailAddress) ? CurrentProfile?.EmailAddress : StartServiceManager.Instance.ResidentialInformation.EmailAddress;
                    // Pointing the confirm rule at the loaded email lets later confirmation edits
                    // compare against it rather than against the null captured during the reset.
                    ConfirmEmailValidationRule<string> confirmEmailValidation = confirmEmail.Validations.OfType<ConfirmEmailValidationRule<string>>().FirstOrDefault();
                    if (confirmEmailValidation != null)
                    {
                        confirmEmailValidation.ReferenceFieldValue = email.Value;
                    }
                    confirmEmail.Validate();
                    ConfirmEmail.Value = string.IsNullOrEmpty(StartServiceManager.Instance.ResidentialInformation.EmailAddress) ? CurrentProfile?.EmailAddress : StartServiceManager.Instance.ResidentialInformation.EmailAddress;
                    Initials = string.IsNullOrEmpty(StartServiceManager.Instance.ResidentialInformation.MiddleName) ? CurrentProfile?.MiddleName : StartServiceManager.Instance.ResidentialInformation.MiddleName;
                    // Phone numbers come from the profile, never from the draft, and ZipCode isn't
                    // restored on this path.
                    BindPhoneNumbers();
                }
                catch (Exception exception)
                {
                    // Any failure, including the profile request, is logged and reported with one
                    // generic alert; fields set before the failure keep their values.
                    App.Telemetry.Error(exception, GetType(), nameof(IsApplicationResumed));
                    await ShowAlertDialog("Error while loading existing profile details.");
                }
            }
        }

        public async void LoadExistingProfileDetails()
        {
            // The busy flag is cleared after GetProfile returns. That covers its early no-network
            // return and its own caught errors, since GetProfile handles exceptions itself.
            IsActivityInProgress = true;
            ResetContents();
            await GetProfile();
            IsActivityInProgress = false;

        }

        /// <returns></returns>
        public async Task GetProfile(bool useCache = true)
        {
            try
            {
                // Without a connection an alert is shown and nothing is fetched, leaving the
                // fields as ResetContents left them.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                 // useCache is passed straight to the service; LoadExistingProfileDetails uses the
                 // default of true.
                 CurrentProfile = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);

                // Unlike the resume path, these overwrite the fields from the profile with no
                // draft fallback; a null profile throws here and is handled by the general catch.
                FirstName = CurrentProfile.FirstName;
                LastName = CurrentProfile.LastName;
                Email.Value = CurrentProfile.EmailAddress;
                ConfirmEmailValidationRule<string> confirmEmailValidation = confirmEmail.Validations.OfType<ConfirmEmailValidationRule<string>>().FirstOrDefault();
                if (confirmEmailValidation != null)
                {
                    confirmEmailValidation.ReferenceFieldValue = email.Value;
                }
                confirmEmail.Validate();
                ConfirmEmail.Value = Email.Value;
                Initials = CurrentProfile.MiddleName;
                // Without a postal code the zip keeps the empty string set by ResetContents.
                if (!string.IsNullOrEmpty(CurrentProfile.MailingAddress?.ZipOrPostalCode))
                {
                    ZipCode = CurrentProfile.MailingAddress.ZipOrPostalCode;
                }
                BindPhoneNumbers();
            }
            catch (HttpRequestExceptionEx exception)
            {
                // Request errors and all other exceptions get the same logging and alert.
                App.Telemetry.Error(exception, GetType(), nameof(GetProfile));
                await ShowAlertDialog("Error while loading existing profile details.");
            }
            catch (Exception exception)
            {
                App.Telemetry.Error(exception, GetType(), nameof(GetProfile));
                await ShowAlertDialog("Error while loading existing profile details.");
            }
        }

        public void BindPhoneNumbers()
        {
            try
            {
                // Returns quietly when there is no profile or phone list, leaving the phone fields
                // as they were.
                if (CurrentProfile == null || CurrentProfile.PhoneNumbers == null)
                    return;

                //Populate Mobile number if exists
                var wantedPhoneNumberInfo = CurrentProfile.PhoneNumbers.Find(q => q.LocationCode == Enums.PhoneType.CELL.ToString());

                if (wantedPhoneNumberInfo != null)
                {
                    // The number goes through RegexPatternChecker.GetDigitsFromString before
                    // filling the field; no Validate call follows here.
                    MobileNumber.Value = RegexPatternChecker.GetDigitsFromString(wantedPhoneNumberInfo.Number);
                }

                //Populate Home number if exists
                wantedPhoneNumberInfo = CurrentProfile.PhoneNumbers.Find(q => q.LocationCode == Enums.PhoneType.HOME.ToString());

                if (wantedPhoneNumberInfo != null)
                {

                    HomeNumber.Value = RegexPatternChecker.GetDigitsFromString(wantedPhoneNumberInfo.Number);
                }

                //Populate Work number if exists
                wantedPhoneNumberInfo = CurrentProfile.PhoneNumbers.Find(q => q.LocationCode == Enums.PhoneType.WORK.ToString());

                if (wantedPhoneNumberInfo != null)
                {
                    PhoneNumber.Value = RegexPatternChecker.GetDigitsFromString(wantedPhoneNumberInfo.Number);
                    // The extension is copied as stored, without digit extraction, and only when a
                    // work number exists.
                    Extension.Value = wantedPhoneNumberInfo.Extension;
                }
            }
            catch (Exception exception)
            {
                // Errors here are only logged, with no alert, so the form stays usable with
                // whatever fields were filled.
                App.Telemetry.Error(exception, GetType(), nameof(BindPhoneNumbers));
            }
        }

        public Enums.PhoneType GetPhoneTypeEnumFromLocationCode(string locationCode)
        {
            try
            {
                // Null or empty codes map straight to NONE without calling Enum.Parse.
                if (string.IsNullOrEmpty(locationCode))
                    return Enums.PhoneType.NONE;

                // Enum.Parse is case-sensitive here: "CELL" gives PhoneType.CELL, while "cell"
                // throws and the catch returns NONE. Numeric strings are also accepted by
                // Enum.Parse.
                return (PhoneType)Enum.Parse(typeof(PhoneType), locationCode);
            }
            catch (Exception exception)
            {
                App.Telemetry.Error(exception, GetType(), nameof(GetPhoneTypeEnumFromLocationCode));
                return Enums.PhoneType.NONE;
            }
        }

        /// <returns></returns>
        public async Task ExecuteNextCommand()
        {
            await OnDoneAsync();
        }

        public async Task ExecuteSaveForLaterCommand()
        {
            await OnDoneAsync(true);
        }

        /// <returns></returns>
        async private Task OnDoneAsync(bool IsSaveForLaterButtonClicked = false)
        {
            try
            {
                // IsAllFieldsValid also validates any empty phone field, so their error state is
                // current after this call.
                var isAllFieldsValid = IsAllFieldsValid();

                if (isAllFieldsValid)
                {
                    // At least one of the three numbers is required even when every field passes
                    // its own rules.
                    if (string.IsNullOrEmpty(HomeNumber.Value) &&
                    string.IsNullOrEmpty(MobileNumber.Value) &&
                    string.IsNullOrEmpty(PhoneNumber.Value))
                    {
                        await ShowAlertDialog(AppResources.PhoneNumberUpdateTipPopupText, AppResources.PhoneNumberUpdateTipPopupTitle);
                        // Turns submit off until the next edit recomputes it through
                        // UpdateStatusOfSubmitButton.
                        CanEnableSubmitButton = false;
                        return;
                    }

                    var profileInfo = GetProfileInfo();
                    // The record is stored before the account-additions call and before any branch
                    // runs, so each path sees the same data.
                    StartServiceManager.Instance.ResidentialInformation = profileInfo;
                    await App.Locator.StartServiceAccountAdditionsViewModel.SetPreferenceContactValuesAsync();
                    // Three outcomes: the normal flow opens the personal identifier page;
                    // save-for-later saves a draft; otherwise, in the stop-service flow, the
                    // record is also given to StopServiceManager and the mailing page opens.
                    if (IsStopWorkflow == false && IsSaveForLaterButtonClicked == false)
                    {
                        await this.navigationService.NavigateToAsync("StartServiceCreatePersonalIdentifierPage");
                    }
                    else if (IsSaveForLaterButtonClicked)
                    {
                        await SaveForLaterAsync();
                    }
                    else
                    {
                        StopServiceManager.StopServiceManagerInstance.ResidentialInformation = profileInfo;
                        await this.navigationService.NavigateToAsync("StartServiceMailingServiceNavigationPage", true);
                    }
                }
                else
                {
                    // On failure every field is validated so its message shows. The extension is
                    // checked only when it has text, so an empty optional extension shows no
                    // error.
                    email.Validate();
                    confirmEmail.Validate();
                    MobileNumber.Validate();
                    HomeNumber.Validate();
                    phoneNumber.Validate();
                    if (!string.IsNullOrEmpty(Extension.Value))
                    {
                        Extension.Validate();
                    }
                }
            }
            catch (Exception exception)
            {
                App.Telemetry.Error(exception, GetType(), nameof(OnDoneAsync));
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }

        public async Task SaveForLaterAsync()
        {
            IsActivityInProgress = true;
            // The draft handler is built from the same customer service, and the name of this
            // form's page is passed with the draft.
            var applicationDraftsHandler = ApplicationDraftsHandler.Instance(customerService);
            var result = await applicationDraftsHandler.SaveForLaterAsync("StartServiceLeasedServicesCustomerInformationPage");
            IsActivityInProgress = false;
            // Success goes to the manage-applications page; a false result only shows an alert and
            // leaves the form as it is.
            if (result == true)
            {
                // Navigate back to Manage Applications Page
                await this.navigationService.NavigateToAsync("ManageApplicationsPage", true);
            }
            else
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }

        /// <returns></returns>
        public ProfileInfoMicro GetProfileInfo()
        {
            // The confirmation email isn't stored, and Initials is saved as the middle name.
            var profileInfo = new ProfileInfoMicro
            {
                FirstName = FirstName,
                LastName = LastName,
                MiddleName = Initials,
                EmailAddress = email.Value,
            };

            // Only non-empty numbers are added, in the order cell, home, work, each labelled with
            // a resource string and passed through GetDigitsFromString; the extension travels only
            // with the work number.
            var phones = new List<PhoneNumberInfo>();
            if (!string.IsNullOrEmpty(MobileNumber.Value))
            {
                phones.Add(new PhoneNumberInfo
                {
                    type = AppResources.CellText,
                    number = RegexPatternChecker.GetDigitsFromString(MobileNumber.Value)
                });
            }

            if (!string.IsNullOrEmpty(HomeNumber.Value))
            {
                phones.Add(new PhoneNumberInfo
                {
                    type = AppResources.Home,
                    number = RegexPatternChecker.GetDigitsFromString(HomeNumber.Value)
                });
            }

            if (!string.IsNullOrEmpty(PhoneNumber.Value))
            {
                phones.Add(new PhoneNumberInfo
                {
                    type = AppResources.Work,
                    number = RegexPatternChecker.GetDigitsFromString(PhoneNumber.Value),
                    extension = Extension.Value
                });
            }

            profileInfo.Phones = phones;

            // The zip always goes into a new mailing address, as an empty string when none was
            // loaded.
            var mailingAddress = new AddressInfo();
            mailingAddress.postal_code = ZipCode;
            profileInfo.MailingAddress = mailingAddress;
            return profileInfo;
        }

        public void UpdateStatusOfSubmitButton()
        {
            // The flag is flipped only when it disagrees with the computed validity, so bindings
            // are notified only on a real change; IsAllFieldsValid still runs every time, with its
            // validation side effects.
            if (canEnableSubmitButton != IsAllFieldsValid())
                CanEnableSubmitButton = !canEnableSubmitButton;
        }

        public bool IsAllFieldsValid()
        {
            bool IsPhoneExtensionValid = false;  

            // Empty fields are validated here so their IsValid reflects the empty value; non-empty
            // fields keep the state from their last edit.
            if (string.IsNullOrEmpty(PhoneNumber.Value))
            {
                PhoneNumber.Validate();
            }

            if (string.IsNullOrEmpty(HomeNumber.Value))
            {
                HomeNumber.Validate();
            }

            if (string.IsNullOrEmpty(MobileNumber.Value))
            {
                MobileNumber.Validate();
            }

            //Valid for 'Phone' and 'Ext' fields
            if (phoneNumber.IsValid == true)
            {
                if (!string.IsNullOrEmpty(phoneNumber.Value) && phoneNumber.IsValid == true)
                {
                    if (!string.IsNullOrEmpty(Extension.Value))
                    {
                        if (Extension.IsValid == true)
                        {
                            IsPhoneExtensionValid = true;
                        }
                        else
                        {
                            IsPhoneExtensionValid = false;
                        }
                    }
                    else
                    {
                        IsPhoneExtensionValid = true;
                    }

                }
                else if (string.IsNullOrEmpty(PhoneNumber.Value) && string.IsNullOrEmpty(Extension.Value))
                {
                    IsPhoneExtensionValid = true;
                }
                else if (string.IsNullOrEmpty(PhoneNumber.Value) && !string.IsNullOrEmpty(Extension.Value))
                {
                    if (Extension.IsValid == true)
                    {
                        IsPhoneExtensionValid = true;
                    }
                    else
                    {
                        IsPhoneExtensionValid = false;
                    }
                }
            }

            // Every field must pass. IsValid is compared with true, and the extension flag stays
            // false whenever the work number is invalid.
            return (email.IsValid == true && confirmEmail.IsValid == true && PhoneNumber.IsValid == true && MobileNumber.IsValid == true &&
                HomeNumber.IsValid == true && IsPhoneExtensionValid);
        }
        #endregion
    }
}
