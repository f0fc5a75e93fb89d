/*
 * Validates a new account's credentials step and submits it. Each input is held in its own
 * validatable object, and the view fires a command whenever that input changes or finishes
 * editing; the handler re-validates the field and then recomputes the submit flag from all fields
 * together. Rules are attached only by ResetContents and the Add methods, so those must run before
 * edits are validated. On submit, the trimmed values are copied into AccountInfo and the profile
 * is created through the customer service. The code then signs in, stores the phone number and
 * navigates to the confirmation page.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using DALSALIN.MAUI.Validations.CreateAccount;
using DALSALIN.MAUI.Validations.Helpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DALSALIN.MAUI.Resx;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.ApplicationModel.Communication;

namespace DALSALIN.MAUI.ViewModels;

/// <summary>
/// Field state lives in ValidatableObject instances that the view binds to. ResetContents swaps in
/// new instances with their rules, so the view must read them through the properties rather than
/// cache them.
/// </summary>
public class CreateAccountCredentialsViewModel : ExtendedViewModelBase, ICreateAccountCredentialsViewModel
{
    #region Instance variables

    // Local instance variables
    private ValidatableObjectForHintFields<string> userName = new ValidatableObjectForHintFields<string>(new List<string> { "At least 6 characters are required" });
    /// <summary>
    /// The hint list given here differs from the one ResetPasswordFields passes, so which hint text
    /// the view shows depends on whether a reset has run.
    /// </summary>
    private ValidatableObjectForHintFields<string> password = new ValidatableObjectForHintFields<string>(new List<string> { Constants.PasswordRangeValidationErrorMessage });
    /// <summary>
    /// Starts with no rules, and the same holds for every field below. Until
    /// AddValidationRuleToConfirmPassword runs, the cast in OnPasswordEditCompleted has no
    /// ConfirmFieldValidationRule to find.
    /// </summary>
    private ValidatableObject<string> confirmPassword = new ValidatableObject<string>();
    private ValidatableObject<string> email = new ValidatableObject<string>();
    private ValidatableObject<string> confirmEmail = new ValidatableObject<string>();
    private ValidatableObject<string> phoneNumber = new ValidatableObject<string>();
    /// <summary>
    /// Filled once in the constructor. GetPhoneType maps the position of the selected entry in this
    /// list, so the list's order decides the enum value sent to the server.
    /// </summary>
    private List<string> phoneTypesList;
    private ValidatableObject<string> selectedPhoneType = new ValidatableObject<string>();
    private IHelper helper;
    /// <summary>
    /// Starts false, so the IsTrueRule added later fails until the user toggles the box on.
    /// </summary>
    private ValidatableObject<bool> _isTermsAndConditionsAccepted = new ValidatableObject<bool> { Value = false };
    /// <summary>
    /// Mirrors IsAllFieldsValid. It changes only through UpdateStatusOfSubmitButton, which writes
    /// it via the property so a change notification can go out.
    /// </summary>
    private bool canEnableSubmitButton = false;
    private IAccountService accountService;
    private ICustomerService customerService;
    /// <summary>
    /// Null means the flow was started without a return target. Both navigation methods branch on
    /// this to pick the confirmation payload and the sign-in target.
    /// </summary>
    private string destinationPage;

    #endregion

    #region constructor



    /// <summary>
    /// The authentication service is stored in a member declared by the base class and is used
    /// later by UpdatePhoneNumbers. Commands are created here, but no validation rules are
    /// attached; ResetContents does that.
    /// </summary>
    public CreateAccountCredentialsViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService, IAuthenticationService authenticationService, IHelper helper, ICustomerService customerService) 
             :base(navigationService, dialogService)     
    {
        this.accountService = accountService;
        this.customerService = customerService;
        this.authenticationService = authenticationService;
        this.helper = helper;        
        PhoneTypesList = StaticContentLoader.LoadPhoneNumberTypes();
        initilizeCommands();   
    }

    #endregion

    #region Properties    

    //Getters and Setters
    public ValidatableObjectForHintFields<string> UserName
    {
        get { return userName; }
        set
        {
            SetProperty(ref userName, value);
        }
    }

    /// <summary>
    /// Each of these setters goes through SetProperty from the base class, so replacing a whole
    /// field object in ResetContents goes through the same setter as any other assignment.
    /// </summary>
    public ValidatableObjectForHintFields<string> Password
    {
        get { return password; }
        set
        {
            SetProperty(ref password, value);
        }
    }

    public ValidatableObject<string> ConfirmPassword
    {
        get { return confirmPassword; }
        set
        {
            SetProperty(ref confirmPassword, value);            
        }
    }


    public ValidatableObject<string> Email
    {
        get { return email; }
        set
        {
            SetProperty(ref email, value);           
        }
    }


    public ValidatableObject<string> ConfirmEmail
    {
        get { return confirmEmail; }
        set
        {
            SetProperty(ref confirmEmail, value);
        }
    }

    public ValidatableObject<string> PhoneNumber
    {
        get { return phoneNumber; }
        set
        {
            SetProperty(ref phoneNumber, value);
        }
    }

    public List<string> PhoneTypesList
    {
        get { return phoneTypesList; }
        set
        {
            SetProperty(ref phoneTypesList, value);            
        }
    }
    public ValidatableObject<string> SelectedPhoneType
    {
        get { return selectedPhoneType; }
        set
        {
            SetProperty(ref selectedPhoneType, value);
        }
    }

    public ValidatableObject<bool> IsTermsAndConditionsAccepted
    {
        get { return _isTermsAndConditionsAccepted; }
        set
        {
            SetProperty(ref _isTermsAndConditionsAccepted, value);
        }
    }

    public bool CanEnableSubmitButton
    {
        get { return canEnableSubmitButton; }
        set
        {
            SetProperty(ref canEnableSubmitButton, value);
        }
    }
    public string DestinationPage
    {
        get { return destinationPage; }
        set
        {
            SetProperty(ref destinationPage, value);
        }
    }

    /// <summary>
    /// Must be assigned by the caller before submit. OnSubmit writes into it rather than creating
    /// it, and the navigation methods pass it on.
    /// </summary>
    public CreateAccountInfo AccountInfo { get; set; }

    public ICommand SubmitCommand { get; set; }

    public ICommand TapTermsAndConditionText { get; set; }

    public ICommand ValidateUserNameEditingCommand { get; set; }

    public ICommand ValidateUserNameEditingCompletedCommand { get; set; }

    public ICommand ValidatePasswordEditingCommand { get; set; }   

    public ICommand ValidatePasswordEditingCompletedCommand { get; set; }

    public ICommand ValidateConfirmPasswordCommand { get; set; }    

    public ICommand ValidateEmailEditingCommand { get; set; }   

    public ICommand ValidateEmailEditingCompletedCommand { get; set; }

    public ICommand ValidateConfirmEmailCommand { get; set; }

    public ICommand ValidatePhoneNumberCommand { get; set; }

    public ICommand ValidatePhoneTypeCommand { get; set; }

    public ICommand TermsAcceptedToggledCommand { get; set; }

    #endregion
    #region Methods     

   
    /// <summary>
    /// Each command wraps one handler. The editing commands validate a single field and then
    /// refresh the submit flag, so every input path ends in UpdateStatusOfSubmitButton.
    /// </summary>
    private void initilizeCommands()
    {
        SubmitCommand = new Command(() => OnSubmit());
        TapTermsAndConditionText = new Command(async () => await OnTapTermsAndConditionTextAsync());
        ValidateUserNameEditingCommand = new Command(() => OnUserNameEditing());
        ValidateUserNameEditingCompletedCommand = new Command(() => OnUserNameEditCompleted());
        ValidatePasswordEditingCommand = new Command(() => OnPasswordEditing());
        ValidatePasswordEditingCompletedCommand = new Command(() => OnPasswordEditCompleted());
        ValidateConfirmPasswordCommand = new Command(() => OnConfirmPasswordEditing());
        ValidateEmailEditingCommand = new Command(() => OnEmailEditing());
        ValidateEmailEditingCompletedCommand = new Command(() => OnEmailEditCompleted());
        ValidateConfirmEmailCommand = new Command(() => OnConfirmEmailEditing());
        ValidatePhoneNumberCommand = new Command(() => OnPhoneNumberEditing());
        ValidatePhoneTypeCommand = new Command(() => OnPhoneTypeSelected());
        TermsAcceptedToggledCommand = new Command(() => OnTermsAcceptedToggled());
    }

    //Adds validation rules to user name field
    public void AddValidationRulesToUserName()
    {
        AddIsNullOrEmptyRule(userName, Constants.UserNameRequiredMessage);
        // The lookahead limits the whole value to 6 to 50 characters, and the class allows only
        // letters, digits and #%$^&@!_.-. For example, "john.doe" matches, "john doe" fails on the
        // space, and "abc" fails on length.
        AddRegexPatternMatchRule(userName, Constants.UserNameValidationErrorMessage, @"^(?=.{6,50}$)([A-Za-z0-9#%$^&@!_.-]+)$");
    }

    //Checks if minimum character length validation rule is already added for User name field
    public bool IsUserNameLengthValidationRuleAdded()
    {
        // Matches on the exact runtime type, so a subclass of the rule would not count. This check
        // keeps the length rule from being added twice.
        var isMinimumLengthValidationRuleAdded = userName.Validations.ToList().Find(q => q.GetType() == typeof(MinimumLengthValidationRule<string>)) != null;
        return isMinimumLengthValidationRuleAdded;
    }

    //Adds a validation rule with 6 minimimum characters to User name field
    public void AddUserNameLengthValidationRule()
    {
        // Added lazily by the editing handlers instead of up front. The short-length message
        // therefore appears only once the user has reached the minimum or left the field.
        userName.Validations.Add(new MinimumLengthValidationRule<string> { MinimumLength = Constants.UserNameMinimumLength, ValidationMessage = Constants.UserNameMinimumLengthValidationErrorMessage });
    }

    //Adds validation rule to given instance of password field
    public void AddValidationRulesToPassword()
    {
        AddIsNullOrEmptyRule(password, Constants.PasswordRequiredMessage);
        // The range rule is added here already. The lazy path in OnPasswordEditing only adds it
        // when IsPasswordRangeValidationRuleAdded finds none, so after a reset there is no
        // duplicate.
        AddRangeValidationRule(password, Constants.PasswordMinimumLength, Constants.PasswordMaxLength, Constants.PasswordRangeValidationErrorMessage);
    }

    //Checks if minimum character length validation rule is already added to password field
    public bool IsPasswordRangeValidationRuleAdded()
    {
        var isRangeValidationRuleAdded = password.Validations.ToList().Find(q => q.GetType() == typeof(RangeValidationRule<string>)) != null;
        return isRangeValidationRuleAdded;
    }

    //Adds validation rule for range to password field
    public void AddPasswordRangeValidationRule()
    {
        AddRangeValidationRule(password, Constants.PasswordMinimumLength, Constants.PasswordMaxLength, Constants.PasswordRangeValidationErrorMessage);
    }

    //Adds validation rule to match confirm password field   
    public void AddValidationRuleToConfirmPassword()
    {
        AddIsNullOrEmptyRule(confirmPassword, Constants.ConfirmPasswordRequiredMessage);
        // ReferenceFieldValue is copied from password.Value at this moment, which after a reset is
        // the new empty field's value. It is refreshed only when OnPasswordEditCompleted finds the
        // password valid.
        confirmPassword.Validations.Add(new ConfirmFieldValidationRule<string> { ValidationMessage = Constants.ConfirmPasswordValidationErrorMessage, ReferenceFieldValue = password.Value });
    }

    //Adds validation rules to email field
    public void AddValidationRulesToEmail()
    {
        AddIsNullOrEmptyRule(email, Constants.EmailRequiredMessage);
        AddRegexPatternMatchRule(email, Constants.EmailValidationErrorMessage, @"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$");
    }


    //Adds a validation rule to match email field
    public void AddValidationRuleToConfirmEmail()
    {
        AddIsNullOrEmptyRule(confirmEmail, Constants.EmailRequiredMessage);
        // The reference email is copied now and then updated only by OnEmailEditCompleted when the
        // email is valid. Until then the comparison uses the value the email held when this rule
        // was added.
        confirmEmail.Validations.Add(new ConfirmEmailValidationRule<string> { ValidationMessage = Constants.ConfirmEmailValidationErrorMessage, ReferenceFieldValue = email.Value });
    }

    //Adds validation rules to phonenumber field    
    public void AddValidationRulesToPhoneNumber()
    {
        AddIsNullOrEmptyRule(phoneNumber, Constants.PhoneNumberRequiredMessage);        
        phoneNumber.Validations.Add(new PhoneNumberValidatonRule<string> { PhoneNumberLength = Constants.PhoneNumberLength, ValidationMessage = Constants.PhoneNumberValidationErrorMessage });
    }

    //Adds validation rule to phone type
    public void AddValidationRulesToPhoneType()
    {       
        AddIsNullOrEmptyRule(selectedPhoneType, Constants.PhoneTypeRequiredMessage);        
    }

    //Adds validation rule to terms and conditions check box
    public void AddValidationRulesToTermsAndConditionsAccepted()
    {
        // The same text is shown again by OnSubmit as an alert when the box is unticked.
        AddIsTrueRule(IsTermsAndConditionsAccepted, "You must accept the Terms and Conditions to proceed.");
    }

    //Adds IsNotNUllOrEmpty rule to give field 
    public void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
    {
        fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = validationMessage });
    }

    //Adds isTrue rule to given bool field
    public void AddIsTrueRule(ValidatableObject<bool> fieldToBeValidated, string validationMessage)
    {
        fieldToBeValidated.Validations.Add(new IsTrueRule<bool> { ValidationMessage = validationMessage });
    }

    //Adds Regex rule check on field to be validated
    public void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string regexPatternToBeMatched)
    {
        fieldToBeValidated.Validations.Add(new RegexPatternMatchRule<string> { ValidationMessage = validationMessage, RegexPatternTobeMatched = regexPatternToBeMatched });
    }

    //Adds Range rule check on field to be validated
    public void AddRangeValidationRule<T>(ValidatableObject<T> fieldTobeValidated, int minimumLength, int maximumLength, string validationMessage)
    {
        // Generic so it can serve any field type, but RangeValidationRule<T> is the type
        // IsPasswordRangeValidationRuleAdded searches for. A rule added for the password with
        // another T would not be detected.
        fieldTobeValidated.Validations.Add(new RangeValidationRule<T> { MinimumLength = minimumLength, MaxLength = maximumLength, ValidationMessage = validationMessage });
    }

    // Enables user name length validation once 6 characters are entered
    public void OnUserNameEditing()
    {
        // Uses equality rather than >=, so the rule is added at the exact keystroke that reaches
        // the minimum. With a minimum of 6, typing "abcde" adds nothing and the sixth character
        // adds the rule; after that, the added check stops repeats.
        if (userName.Value.Length == Constants.UserNameMinimumLength && !IsUserNameLengthValidationRuleAdded())
        {
            AddUserNameLengthValidationRule();
        }
        userName.Validate();
        UpdateStatusOfSubmitButton();
    }

    public void OnUserNameEditCompleted()
    {
        // Leaving the field always arms the length rule, even when fewer characters were typed. A
        // short name is therefore reported on completion, not while typing.
        if (!IsUserNameLengthValidationRuleAdded())
        {
            AddUserNameLengthValidationRule();
        }
        userName.Validate();
        UpdateStatusOfSubmitButton();
    }

    // Enables password range validation once 8 characters are entered
    public void OnPasswordEditing()
    {
        // Returns before the submit flag is refreshed, so a null value leaves the button state as
        // it was.
        if (password.Value == null)
            return;

        // Same trigger as the user name: the range rule is added only when the length equals the
        // minimum exactly, and afterwards only validation runs.
        if (password.Value.Length == Constants.PasswordMinimumLength && !IsPasswordRangeValidationRuleAdded())
        {
            AddPasswordRangeValidationRule();
        }
        password.Validate();
        UpdateStatusOfSubmitButton();
    }

    public void OnPasswordEditCompleted()
    {
        if (!IsPasswordRangeValidationRuleAdded())
        {
            AddPasswordRangeValidationRule();
        }
       
        password.Validate();
        //Updates confirmpassword field if password is validated correctly
        if (password.IsValid == true)
        {
            ((ConfirmFieldValidationRule<string>)confirmPassword.Validations.FirstOrDefault(q => q.GetType() == typeof(ConfirmFieldValidationRule<string>))).ReferenceFieldValue = Password.Value;
            confirmPassword.Validate();
        }

        UpdateStatusOfSubmitButton();
    }

    public void OnConfirmPasswordEditing()
    {
        if (confirmPassword.Value == null)
            return;

        confirmPassword.Validate();
        UpdateStatusOfSubmitButton();        
    }

    public void OnEmailEditing()
    {
        if (email.Value == null)
            return;

        email.Value = email.Value.Trim();
        email.Validate();
        UpdateStatusOfSubmitButton();    
    }

    public void OnEmailEditCompleted()
    {        
        //Updates confirm email field if email is validated correctly
        if (email.IsValid == true)
        {
            ((ConfirmEmailValidationRule<string>)confirmEmail.Validations.FirstOrDefault(q => q.GetType() == typeof(ConfirmEmailValidationRule<string>))).ReferenceFieldValue = email.Value;
            confirmEmail.Validate();
        }

        UpdateStatusOfSubmitButton();
    }

    public void OnConfirmEmailEditing()
    {
        if (confirmEmail.Value == null)
            return;

        confirmEmail.Validate();
        UpdateStatusOfSubmitButton();
    }

    public void OnPhoneNumberEditing()
    {
        if (phoneNumber.Value == null)
            return;

        phoneNumber.Validate();
        UpdateStatusOfSubmitButton();
    }

    public void OnPhoneTypeSelected()
    {
        // Checks the field object, not its value. An empty selection still reaches Validate, where
        // the not-empty rule reports it.
        if (selectedPhoneType == null)
            return;

        selectedPhoneType.Validate();
        UpdateStatusOfSubmitButton();
    }

    public void OnTermsAcceptedToggled()
    {
        // Validation here drives IsValid, which IsAllFieldsValid reads. OnSubmit additionally
        // checks Value directly before sending anything.
        IsTermsAndConditionsAccepted.Validate();
        UpdateStatusOfSubmitButton();

    }

    public async Task OnTapTermsAndConditionTextAsync()
    {
        // Errors opening the page are only logged, and the user sees no alert.
        try
        {
            await helper.OpenUrlAsync("https://utility.example/Pages/privacy.aspx");
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(OnTapTermsAndConditionTextAsync));
        }
    }

    /**
     * Submit's button click event.  If all field validations are passed, send user data to server. 
     * If any field validation fails,highligh the relevant UI field with error message. 
     * 
     */
    public async void OnSubmit()
    {
        // Uses the IsValid state left by the last validations and does not re-run them. Fields
        // never edited are only validated in the else branch.
        if (IsAllFieldsValid())
        {
            // Validate if Terms and Conditions are accepted
            if (!IsTermsAndConditionsAccepted.Value)
            {
                await ShowAlertDialog("You must accept the Terms and Conditions to proceed.");
                return;
            }

            // The user name is trimmed at the end and lower-cased, so "JohnDoe " is sent as
            // "johndoe". The same lower-cased value is later used for sign-in in
            // UpdatePhoneNumbers.
            AccountInfo.UserName = userName.Value.TrimEnd().ToLower();
            AccountInfo.Password = password.Value.TrimEnd();
            AccountInfo.EmailID = email.Value.TrimEnd();            
            AccountInfo.PhoneNumber = RegexPatternChecker.GetDigitsFromString(phoneNumber.Value.TrimEnd());
            AccountInfo.PhoneType = GetPhoneType();
            // Set before the server call. SendAccountDetailsToServer clears it on every path out.
            IsActivityInProgress = true;
            await SendAccountDetailsToServer();
        }
        else
        {
            // Validate all fields, to display error messages
            userName.Validate();
            password.Validate();
            confirmPassword.Validate();
            email.Validate();
            confirmEmail.Validate();
            phoneNumber.Validate();
            selectedPhoneType.Validate();
        }
    }


    /**
  * This method sends the account details to the server using the CreateProfile service call. 
  * If any error occurs the error message is displayed on a popup dialog box
  * Upon successful creation of the profile, it updates the phone number and navigates to the confirmation page
  */
    public async Task SendAccountDetailsToServer()
    {
        bool isAccountCreatedSuccessfully = false;       

        try
        {
            // With no network, the alert is shown and the flow falls through to clear the activity
            // flag. No server call is made.
            if (NetworkHelper.hasNetworkAccess())
            {
                isAccountCreatedSuccessfully = await customerService.CreateProfileAsync(AccountInfo);
                if (isAccountCreatedSuccessfully)
                {
                    // The phone update runs only after the profile exists, because it needs to
                    // sign in with the new credentials. UpdatePhoneNumbers catches its own
                    // failures, so navigation still happens.
                    await UpdatePhoneNumbers();
                    await NavigateToNextScreenAsync();
                }
                else
                {
                    await ShowAlertDialog("Account creation failed. Please verify your data and try again");
                }
            }
            else
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter, null);
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(SendAccountDetailsToServer));
            // Code 7501 shows the account-already-exists content with a button that runs
            // NavigateToSigninAsync. The early return skips the final reset, so the activity flag
            // is cleared here.
            if (ex?.ErrorDetails?.Code == 7501)
            {
                await ShowAlertDialog(Constants.AccountAlreadyExistsContent, Constants.UserAlert, AppResources.ExistingUserSignInParameter, async () => await NavigateToSigninAsync());
                IsActivityInProgress = false;
                return;
            }
            // Code 409 is reported with the user-name-exists content. It also returns early and so
            // clears the activity flag itself.
            if (ex?.ErrorDetails?.Code == 409)
            {
                await ShowAlertDialog(Constants.UserNameAlreadyExistsContent);
                IsActivityInProgress = false;
                return;
            }
            // Any other error code shows the server's message when one is present, otherwise a
            // generic text.
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
        }
        catch (Exception ex)
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, GetType(), nameof(SendAccountDetailsToServer));
        }
        IsActivityInProgress = false;
    }

    /**
     * This method navigates user to the confirmation page.
     * If a destination page is set, it is passed on with the account details.
     */
    public async Task NavigateToNextScreenAsync()
    {
        // With a destination, the whole AccountInfo travels on with that page stored in it.
        // Without one, only NameAsPerBill is passed.
        if (DestinationPage != null)
        {
            AccountInfo.DestinationNavigationPage = DestinationPage;
            await navigationService.NavigateToAsync("CreateAccountConfirmationPage", AccountInfo);
        }
        else
        {
            await navigationService.NavigateToAsync("CreateAccountConfirmationPage", AccountInfo.NameAsPerBill);
        }
    }

    /// <summary>
    /// Navigate to previous page from where Create account page was launched
    /// </summary>
    public async Task NavigateToSigninAsync()
    {
        if (DestinationPage != null)
        {
            // Passes true along with the destination page, while the sign-in fallback passes no
            // parameter.
            await navigationService.NavigateToAsync(DestinationPage, true);
        }
        else
        {
            await navigationService.NavigateToAsync("SignInPage");
        }
    }

    /// <summary>
    /// Authenticate the user and update the phone number
    /// Update the phone number by calling the AddUpdatePhone service api
    /// </summary>
    public async Task UpdatePhoneNumbers()
    {
        try
        {
            // Writes the user name and phone details to Settings before sign-in, with the flag
            // reset to false. If any later step fails, these stored values remain.
            Settings.IsPhoneNumberUpdatedInCreateAccount = false;
            Settings.CreateAccountUserName = AccountInfo.UserName;
            Settings.CreateAccountPhoneNumber = AccountInfo.PhoneNumber;
            Settings.CreateAccountPhoneType = AccountInfo.PhoneType.ToString();
            // Signs in with the lower-cased user name and trimmed password just sent to the
            // server. An empty token skips the phone update and leaves the flag false.
            var accessToken = await authenticationService.SimpleSignIn(AccountInfo.UserName, AccountInfo.Password);
            if (!string.IsNullOrEmpty(accessToken))
            {
                // The helper's result is turned into a string and parsed as a bool. A true result
                // becomes "True" and parses as true, while a null result becomes an empty string
                // that fails to parse and leaves the flag false.
                if (bool.TryParse(Convert.ToString(await helper.UpdateCreateAccountPhoneNumber(AccountInfo.PhoneNumber, AccountInfo.PhoneType.ToString(), accessToken)), out bool status))
                {
                    Settings.IsPhoneNumberUpdatedInCreateAccount = status;
                    if (Settings.IsPhoneNumberUpdatedInCreateAccount)
                    {
                        // The stored user name is cleared only after a confirmed update. The phone
                        // number and type stay in Settings.
                        Settings.CreateAccountUserName = string.Empty;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(UpdatePhoneNumbers));
        }
    }


    //Returns phone type on the basis of phone type selected from the list
    private PhoneType GetPhoneType()
    {
        var phoneType = PhoneType.NONE;
        try
        {
            // Maps the position of the selected entry in the list: 0 is HOME, 1 is CELL, 2 is
            // WORK. A value not found gives -1, and any other index falls through to NONE.
            switch (PhoneTypesList.IndexOf(selectedPhoneType.Value))
            {
                case 0:
                    phoneType = PhoneType.HOME;
                    break;
                case 1:
                    phoneType = PhoneType.CELL;
                    break;
                case 2:
                    phoneType = PhoneType.WORK;
                    break;
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(GetPhoneType));
        }
        return phoneType;
    }

    //Checks if all fields are valid then returns true else false
    public bool IsAllFieldsValid()
    {
        // The comparisons with true mean a field whose IsValid is not true counts as invalid. This
        // includes every field, the terms box among them.
        return IsTermsAndConditionsAccepted.IsValid == true &&
                    userName.IsValid == true &&
                    password.IsValid == true &&
                    confirmPassword.IsValid == true &&
                    email.IsValid == true &&
                    confirmEmail.IsValid == true &&
                    phoneNumber.IsValid == true &&
                    selectedPhoneType.IsValid == true;
    }

    // Updates the active status of submit button on every field edit complete whether it is valid or not
    public void UpdateStatusOfSubmitButton()
    {
        // Writes the property only when the computed state differs, so a change notification goes
        // out only on an actual change.
        if (canEnableSubmitButton != IsAllFieldsValid())
        {
            CanEnableSubmitButton = !canEnableSubmitButton;
        }
    }

    public void ResetContents()
    {
        // Each field is replaced with a new object, and its rules are attached right after. A
        // field left without its Add call would accept any value.
        UserName = new ValidatableObjectForHintFields<string>(new List<string> { "At least 6 characters are required" });
        AddValidationRulesToUserName();
        ResetPasswordFields();        
        Email = new ValidatableObject<string>();
        AddValidationRulesToEmail();
        ConfirmEmail = new ValidatableObject<string>();
        AddValidationRuleToConfirmEmail();
        PhoneNumber = new ValidatableObject<string>();
        AddValidationRulesToPhoneNumber();
        SelectedPhoneType = new ValidatableObject<string>();
        AddValidationRulesToPhoneType();
        // Created without the explicit false initializer, but a bool's default is false, so the
        // checkbox starts unticked as before.
        IsTermsAndConditionsAccepted = new ValidatableObject<bool>();
        AddValidationRulesToTermsAndConditionsAccepted();
    }

    public void ResetPasswordFields()
    {
        Password = new ValidatableObjectForHintFields<string>(new List<string> { Constants.PasswordValidationErrorMessage });
        AddValidationRulesToPassword();
        ConfirmPassword = new ValidatableObject<string>();
        // Must follow the password replacement: the confirm rule copies password.Value at this
        // point, so the order keeps it tied to the new password field.
        AddValidationRuleToConfirmPassword();
        // Recomputes the submit flag after the password pair is replaced, so the button reflects
        // the reset fields.
        UpdateStatusOfSubmitButton();
    }
    #endregion
}
