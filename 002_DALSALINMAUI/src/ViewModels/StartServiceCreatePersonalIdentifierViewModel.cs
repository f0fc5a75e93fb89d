/*
 * Runs one step of a start-service flow in which the customer either answers a challenge on a
 * personal identifier already on record or creates a new one, and then passes a premise check
 * before moving on. Each time the page appears, OnLoadInitalizerAsync either restores values held
 * in StartServiceManager.Instance or asks customerService for the identifier types on record, and
 * picks existing or create mode from the last entry. The Next and Save for Later commands both run
 * OnDoneAsync, which validates or creates the identifier and then calls
 * CheckPremiseEligibilityAndProceedAsync. The check's outcome either ends the workflow with a
 * dialog or reaches NavigateToStartDateAndRenewablesPageAsync, which saves a draft or opens the
 * next page depending on which command started the run. The StartServiceManager singleton carries
 * the identifier label, the number and the reconnection-fee flag across steps.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// StartServiceCreatePersonalIdentifierViewModel.
    /// </summary>
    /// <seealso cref="ExtendedViewModelBase" />
    public class StartServiceCreatePersonalIdentifierViewModel : ExtendedViewModelBase
    {
        #region Constructor
        /// <summary>
        /// The three services are kept for the service calls and the premise check below. The
        /// navigation and dialog services go to the base class, and this code uses them through
        /// navigationService and dialogService.
        /// </summary>
        public StartServiceCreatePersonalIdentifierViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, ICustomerService customerService, IHelper helper, IPremiseCheck premiseCheck) : base(navigationService, dialogService)
        {
            this.customerService = customerService;
            this.helper = helper;
            this.premiseCheck = premiseCheck;
            // RelayCommand takes a plain action, so each command wraps its async work in a lambda.
            // The two commands differ only in the flag they pass to OnDoneAsync.
            NextStartService = new RelayCommand(async () => await ExecuteNextStartServiceAsync());
            SaveForLaterCommand = new RelayCommand(async () => await ExecuteSaveForLaterAsync());
            // Bound to the entry's editing event. Validation rules are attached on the first edit,
            // and the Next button state is recomputed on each later edit.
            ValidatePersonalIdentifierChangedEditingCommand = new RelayCommand(OnPersonalIdentifierChanged);
            // Read once, at construction. If App.SitecoreContent is null at that moment, the
            // property stays null until something else sets it.
            SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
        }
        #endregion Constructor

        #region Bindable Commands
        //New Start Service
        public ICommand NextStartService { get; set; }
        public ICommand SaveForLaterCommand { get; set; }
        #endregion Bindable Commands
        #region Bindable Properties

        /// <summary>
        /// Gets or sets the person identifier type.
        /// </summary>
        /// <value>
        /// The person identifier type.
        /// </value>
        public List<string> PersonalIdentifierType
        {
            get => personalIdentifierType;
            set => SetProperty(ref personalIdentifierType, value);
        }

        /// <summary>
        /// Gets or sets the selected PersonalIdentifier.
        /// </summary>
        /// <value>
        /// The selected PersonalIdentifier.
        /// </value>
        public string SelectedPersonalIdentifier
        {
            get => selectedPersonalIdentifier;
            set => SetProperty(ref selectedPersonalIdentifier, value);
        }

        /// <summary>
        /// Gets or sets the personal identifier number.
        /// </summary>
        /// <value>
        /// The personal identifier number.
        /// </value>
        public ValidatableObject<string> PersonalIdentifierNumber
        {
            get => personalIdentifierNumber;
            set => SetProperty(ref personalIdentifierNumber, value);
        }

        /// <summary>
        /// Gets or sets the exisiting personal identifier type.
        /// </summary>
        /// <value>
        /// The exisiting personal identifier type.
        /// </value>
        public List<string> ExistingPersonalIdentifierType
        {
            // Filled from customerService. Only its last entry is read, both at load and in
            // OnDoneAsync, so the order the service returns decides which identifier is
            // challenged.
            get => exisitingPersonalIdentifierType;
            set => SetProperty(ref exisitingPersonalIdentifierType, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is for new person identification.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new person identification; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewPersonalIdentifier
        {
            get => isNewPersonalIdentifier;
            set => SetProperty(ref isNewPersonalIdentifier, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is existing person identification.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is existing person identification; otherwise, <c>false</c>.
        /// </value>
        public bool IsExisitngPersonalIdentifier
        {
            get => isExisitngPersonalIdentifier;
            set => SetProperty(ref isExisitngPersonalIdentifier, value);
        }

        /// <summary>
        /// Gets or sets the first existing person identification.
        /// </summary>
        /// <value>
        /// The first existing person identification.
        /// </value>
        public string FirstExistingPI
        {
            // Holds a display label, not an enum name. The same label is stored in
            // StartServiceManager and later mapped back by GetPersonalIdentifierEnum. A null value
            // after the load switch is what selects create mode.
            get => firstExistingPI;
            set => SetProperty(ref firstExistingPI, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can enable submit button.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can enable submit button; otherwise, <c>false</c>.
        /// </value>
        public bool CanEnableSubmitButton
        {
            // Kept in step with validation by UpdateStatusOfNextButton. EndWorkFlow and
            // ResetContent force it to false.
            get => canEnableSubmitButton;
            set => SetProperty(ref canEnableSubmitButton, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can hide back button.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can hide back button; otherwise, <c>false</c>.
        /// </value>
        public bool CanHideBackButton
        {
            // Set to true by EndWorkFlow once the workflow cannot go on. Only ResetContent sets it
            // back to false.
            get => canHideBackButton;
            set => SetProperty(ref canHideBackButton, value);
        }

        /// <summary>
        /// Gets or sets the pi challange failed count.
        /// </summary>
        /// <value>
        /// The pi challange failed count.
        /// </value>
        public int PIChallangeFailedCount { get; set; }

        public RelayCommand ValidatePersonalIdentifierChangedEditingCommand { get; set; }

        /// <summary>
        /// Set only in the reconnection-fee branch of the premise check, to the text shown in that
        /// dialog.
        /// </summary>
        public string ReconnectionFee { get; set; }
        public PartialStartServiceApplicationItem SitecoreContent
        {
            get
            {
                return sitecoreContent;
            }
            set
            {
                SetProperty(ref sitecoreContent, value);
            }
        }
        #endregion

        #region Data Members

        private ICustomerService customerService;

        private IHelper helper;

        private IPremiseCheck premiseCheck;

        private List<string> personalIdentifierType;

        private string selectedPersonalIdentifier;

        private ValidatableObject<string> personalIdentifierNumber;

        private List<string> exisitingPersonalIdentifierType;

        private bool isNewPersonalIdentifier;

        private bool isExisitngPersonalIdentifier;

        private string firstExistingPI;

        private bool canEnableSubmitButton;

        private bool canHideBackButton;

        /// <summary>
        /// Remembers which command started the current OnDoneAsync run.
        /// NavigateToStartDateAndRenewablesPageAsync reads it, possibly from a dialog callback that
        /// runs after OnDoneAsync has returned.
        /// </summary>
        private bool isSaveForLaterButtonClicked;

        private PartialStartServiceApplicationItem sitecoreContent;

        #endregion

        #region Methods

        /// <summary>
        /// Navigates to start date and renewables page asynchronous.
        /// </summary>
        private async Task NavigateToStartDateAndRenewablesPageAsync()
        {
            // Every continuing path of the premise check ends here. This one flag therefore
            // decides, for all of them, between saving a draft and moving to the start date page.
            if(isSaveForLaterButtonClicked)
            {
                await SaveForLaterAsync();
            }
            else
            {
                await navigationService.NavigateToAsync("StartServiceStartDateRenewablePage");
            }
        }

        /// <summary>
        /// Handles the GetPersonalIdentifiers methodfailure.
        /// </summary>
        private async Task HandleGetPersonalIdentifiersFailureAsync(string message)
        {
            // Empty button texts are passed. When the dialog's callback runs, the user is taken
            // back from this page, since the page cannot go on without the identifier types.
            await ShowAlertDialog(message,"","",() =>
            {
                navigationService.GoBackAsync();
            });
        }
        /// <summary>
        /// Displays the popup for disconnected services in storm mode asynchronous.
        /// </summary>
        /// <param name="disconnectedServiceType">Type of the disconnected service.</param>
        private async Task DisplayPopupForDisconnectedServicesInStormModeAsync(PremiseCheckFailureType disconnectedServiceType)
        {
            // All three storm-mode outcomes share this one message. Accepting continues the flow;
            // cancelling locks the page through EndWorkFlow.
            await ShowAlertDialog(AppResources.InStormModeDisconnectedServicesMessage,
                                    AppResources.StormModeDisconnectedServicesOkBtn,
                                    AppResources.PremiseCheckCancelBtn,
                                    Constants.AlertTitle,
                                    async (status)=>
                                    {
                                        if (status)
                                        {
                                            await NavigateToStartDateAndRenewablesPageAsync();
                                        }
                                        else
                                        {
                                            EndWorkFlow();
                                        }
                                    });
        }

        private async Task NavigateToManagePremisesScreenAsync()
        {
            // Casts to the concrete NavigationService to reach ClearSSTFlowStack. If the injected
            // service is of any other type, the cast throws InvalidCastException.
            await ((NavigationService)navigationService).ClearSSTFlowStack("ManageMyPremisesPage");
        }


        /// <summary>
        /// Determines whether application is resumed.
        /// </summary>
        /// <returns></returns>
        public bool IsApplicationResumed()
        {
            // An application counts as resumed only when StartServiceManager holds both the number
            // and the type. If either is null, the method falls through and treats the visit as
            // fresh.
            if (StartServiceManager.Instance?.PersonalIdentifierNumber != null)
            {
                if (StartServiceManager.Instance?.PersonalIdentifierType != null)
                {
                    // FirstExistingPI and SelectedPersonalIdentifier both get the stored label. As
                    // a result, OnDoneAsync maps that label back to an enum instead of reading the
                    // service list.
                    FirstExistingPI = StartServiceManager.Instance.PersonalIdentifierType;
                    PersonalIdentifierNumber = new ValidatableObject<string>();
                    PersonalIdentifierNumber.Value = StartServiceManager.Instance.PersonalIdentifierNumber;
                    SelectedPersonalIdentifier = StartServiceManager.Instance.PersonalIdentifierType;
                    // Runs after the value is set, so the Next button state is recomputed for the
                    // restored entry.
                    UpdateStatusOfNextButton();
                    return true;
                }
            }

            // On every load that is not a resume, a fresh object with no rules replaces any
            // earlier one, so text typed before the page reappears is dropped. Rules are added
            // later by OnPersonalIdentifierChanged.
            PersonalIdentifierNumber = new ValidatableObject<string>();
            return false;
        }

        /// <summary>
        /// Personals the identifier changed.
        /// </summary>
        public void OnPersonalIdentifierChanged()
        {
            // Rules are attached lazily, and only the regex rule is looked for. A fresh
            // ValidatableObject from ResetContent or IsApplicationResumed therefore gets its rules
            // again on the next edit.
            if (!IsPersonalIdentifierRegExValidationRuleAdded())
            {
                AddValidationRulesToPersonalIdentifier();
            }
            // Validate runs only after the rules exist, so the IsValid value read by
            // UpdateStatusOfNextButton reflects both rules.
            PersonalIdentifierNumber.Validate();
            UpdateStatusOfNextButton();
        }

        /// <summary>
        /// Adds the validation rules to personal identifier.
        /// </summary>
        public void AddValidationRulesToPersonalIdentifier()
        {
            // Clearing first means the list always ends with exactly these two rules, even if this
            // method is called twice.
            if (PersonalIdentifierNumber.Validations.Count > 0)
            {
                PersonalIdentifierNumber.Validations.Clear();
            }
            // The pattern accepts only letters, digits and slashes, and because of the star it
            // also accepts the empty string. For example, 09/30/1951 and AB1234 pass, while 123-45
            // fails on the hyphen. The empty case is left to the next rule.
            PersonalIdentifierNumber.Validations.Add(new RegexPatternMatchRule<string> { ValidationMessage = "Please check the format required for your answer.", RegexPatternTobeMatched = "^[A-Za-z0-9/]*$" });
            PersonalIdentifierNumber.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "You must enter a Personal Identifier" });
        }


        /// <summary>
        /// Determines whether [is personal identifier reg ex validation rule added].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is personal identifier reg ex validation rule added]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPersonalIdentifierRegExValidationRuleAdded()
        {
            // Matches the exact type RegexPatternMatchRule<string>, so a subclass of it would not
            // count. ToList copies the rules so that Find can be used.
            return PersonalIdentifierNumber.Validations.ToList().Find(q => q.GetType() == typeof(RegexPatternMatchRule<string>)) != null;
        }


        /// <summary>
        /// Updates the status of next button.
        /// </summary>
        public void UpdateStatusOfNextButton()
        {
            // The property flips only when it differs from the computed validity, so a change
            // notification is raised only on a real change. Example: false while the entry is
            // valid flips to true; true while it is still valid stays untouched.
            if (CanEnableSubmitButton != IsAllFieldsValid())
            {
                CanEnableSubmitButton = !CanEnableSubmitButton;
            }
        }

        /// <summary>
        /// Determines whether [is all fields valid].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is all fields valid]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAllFieldsValid()
        {
            // Only the identifier number is checked. The selected identifier type plays no part in
            // enabling the button.
            return PersonalIdentifierNumber.IsValid == true;
        }

        /// <summary>
        /// Called when [load initalizer asynchronous].
        /// </summary>
        public async Task OnLoadInitalizerAsync()
        {
            // The busy flag stays set through the service call and any dialog shown inside the
            // catches. It is cleared once, at the end.
            IsActivityInProgress = true;

            // Restored state takes priority. The service is asked only when nothing usable was
            // stored.
            if (!IsApplicationResumed())
            {
                try
                {
                    // The create-mode choices come from a constant list, not from what the service
                    // returns.
                    PersonalIdentifierType = Constants.PersonalIdentifierType;
                    ExistingPersonalIdentifierType = await GetPersonalIdentifierTypesAsync();

                    if (ExistingPersonalIdentifierType != null && ExistingPersonalIdentifierType.Count > 0)
                    {
                        try
                        {
                            // The last entry must be the exact name of a PersonalIdentifierType
                            // member; otherwise Enum.Parse throws, and the inner catch reports a
                            // generic error without leaving the page. Example: a list ending in
                            // ZDRLNO gives the label Driver's license number and existing mode.
                            switch ((PersonalIdentifierType)Enum.Parse(typeof(PersonalIdentifierType), ExistingPersonalIdentifierType.LastOrDefault()))
                            {
                                case Enums.PersonalIdentifierType.ZLAST4:
                                    // This label comes from resources, while the others are fixed
                                    // strings that GetPersonalIdentifierEnum recognises. If this
                                    // label is not recognised there, it still maps to ZLAST4,
                                    // which is the fallback.
                                    FirstExistingPI = AppResources.StartServicePIQuestion;
                                    break;
                                case Enums.PersonalIdentifierType.ZDOB:
                                    FirstExistingPI = "Date of birth format: MM/DD/YYYY (e.g.: 09/30/1951)";
                                    break;
                                case Enums.PersonalIdentifierType.ZDRLNO:
                                    FirstExistingPI = "Driver's license number";
                                    break;
                                case Enums.PersonalIdentifierType.ZMILID:
                                    FirstExistingPI = "Military ID number";
                                    break;
                                case Enums.PersonalIdentifierType.ZPASWD:
                                    FirstExistingPI = "Password number";
                                    break;
                                case Enums.PersonalIdentifierType.FS0002:
                                    FirstExistingPI = "Passport number";
                                    break;
                                // An enum member with no label here leaves FirstExistingPI null,
                                // which switches the page to create mode below.
                                default:
                                    FirstExistingPI = null;
                                    break;
                            }

                            if (FirstExistingPI != null)
                            {
                                IsExisitngPersonalIdentifier = true;
                                IsNewPersonalIdentifier = false;
                                Title = AppResources.StartServiceExistingPITitle;
                                // Stores the display label, not the enum name.
                                // SelectedPersonalIdentifier is left as it was, so on a fresh load
                                // OnDoneAsync usually takes the branch that parses the service
                                // list again.
                                StartServiceManager.Instance.PersonalIdentifierType = FirstExistingPI;
                            }
                            else
                            {
                                IsExisitngPersonalIdentifier = false;
                                IsNewPersonalIdentifier = true;
                                Title = AppResources.StartServiceCreatePITitle;
                                // A choice kept from an earlier visit is not overwritten. Only an
                                // empty selection gets the first entry of the constant list.
                                if (string.IsNullOrEmpty(SelectedPersonalIdentifier))
                                {
                                    SelectedPersonalIdentifier = PersonalIdentifierType.FirstOrDefault();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // This catch covers only a failed parse or mode setup, and unlike the
                            // outer catches it keeps the user on the page.
                            App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitalizerAsync));
                            IsActivityInProgress = false;
                            await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
                        }
                    }
                    else
                    {
                        // A null or empty list means nothing is on record, so the customer must
                        // create an identifier.
                        IsExisitngPersonalIdentifier = false;
                        IsNewPersonalIdentifier = true;
                        Title = AppResources.StartServiceCreatePITitle;
                        if (string.IsNullOrEmpty(SelectedPersonalIdentifier))
                        {
                            SelectedPersonalIdentifier = PersonalIdentifierType.FirstOrDefault();
                        }
                    }
                }
                catch (HttpRequestExceptionEx httpRequestException)
                {
                    // HttpRequestExceptionEx derives from Exception, so it must be caught before
                    // the general catch. Its server message is shown when present, and a generic
                    // one otherwise. Either way, the dialog leads back from the page.
                    await HandleGetPersonalIdentifiersFailureAsync(httpRequestException?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
                    App.Telemetry.Error(httpRequestException, GetType(), nameof(OnLoadInitalizerAsync));
                }
                catch (Exception ex)
                {
                    await HandleGetPersonalIdentifiersFailureAsync("We're sorry, something went wrong. Please try again.");
                    App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitalizerAsync));
                }
            }
            else
            {
                // Resumed state always opens in existing mode, even if the stored number was
                // created on this page earlier.
                IsExisitngPersonalIdentifier = true;
                IsNewPersonalIdentifier = false;
                Title = AppResources.StartServiceExistingPITitle;
                StartServiceManager.Instance.PersonalIdentifierType = SelectedPersonalIdentifier;
            }
            IsActivityInProgress = false;
        }


        /// <summary>
        /// Gets the person identifier types asynchronous.
        /// </summary>
        /// <returns></returns>
        public async Task<List<string>> GetPersonalIdentifierTypesAsync()
        {
            // Sets the property itself and also returns the list, so the caller's assignment sets
            // the same reference a second time.
            ExistingPersonalIdentifierType = await customerService.GetPersonaldentiferTypesAsync();
            return ExistingPersonalIdentifierType;
        }

        /// <summary>
        /// Gets the selected personal identifier enum.
        /// </summary>
        /// <param name="SelectedPersonalIdentifier">The selected personal identifier.</param>
        /// <returns></returns>
        public PersonalIdentifierType GetPersonalIdentifierEnum(string SelectedPersonalIdentifier)
        {
            // ZLAST4 is the fallback, so any label not matched below, including null, yields
            // ZLAST4.
            PersonalIdentifierType personalIdentifierType = Enums.PersonalIdentifierType.ZLAST4;
            switch (SelectedPersonalIdentifier)
            {
                case "Last four of Social Security number":
                    personalIdentifierType = Enums.PersonalIdentifierType.ZLAST4;
                    break;
                case "Passport number":
                    personalIdentifierType = Enums.PersonalIdentifierType.FS0002;
                    break;
                case "Password number":
                    personalIdentifierType = Enums.PersonalIdentifierType.ZPASWD;
                    break;
                // Three spellings of the date-of-birth label map to ZDOB, including the one
                // OnLoadInitalizerAsync assigns. A stored label from either mode therefore
                // resolves.
                case "Date of birth (MM/DD/YYYY)":
                case "Date of birth format: MM/DD/YYYY (e.g.: 09/30/1951)":
                case "Date of birth":
                    personalIdentifierType = Enums.PersonalIdentifierType.ZDOB;
                    break;
                case "Driver's license number":
                    personalIdentifierType = Enums.PersonalIdentifierType.ZDRLNO;
                    break;
                case "Military ID number":
                    personalIdentifierType = Enums.PersonalIdentifierType.ZMILID;
                    break;
            }
            // Side effect: every call stores the given label in StartServiceManager, even when it
            // fell through to the fallback. Callers that only need the enum still overwrite the
            // shared value.
            StartServiceManager.Instance.PersonalIdentifierType = SelectedPersonalIdentifier;
            return personalIdentifierType;
        }

        /// <summary>
        /// Executes the next start service asynchronous.
        /// </summary>
        public async Task ExecuteNextStartServiceAsync()
        {
            // Runs the full identifier and premise flow with the draft flag cleared, so a passing
            // check opens the next page.
            await OnDoneAsync(false);
        }

        /// <summary>
        /// Runs the same path as Next but sets the flag, so a passing premise check saves a draft
        /// instead of opening the next page.
        /// </summary>
        public async Task ExecuteSaveForLaterAsync()
        {
            await OnDoneAsync(true);
        }

        public async Task OnDoneAsync(bool IsSaveForLaterButtonClicked)
        {
            // The flag is recorded before any check, so even the early return on empty input
            // leaves it set until the next run.
            isSaveForLaterButtonClicked = IsSaveForLaterButtonClicked;
            try
            {
                IsActivityInProgress = true;
                // An empty entry is rejected before any service call and does not count as a
                // failed challenge.
                if (string.IsNullOrEmpty(PersonalIdentifierNumber.Value))
                {
                    IsActivityInProgress = false;
                    await ShowAlertDialog("A response is required for verification.", Constants.AlertTitle, Constants.DefaultTextForAlertButton, null);
                    return;
                }

                // In existing-identifier mode the entered value is stored before the service call,
                // so a later save-for-later keeps it even if validation fails.
                if (IsExisitngPersonalIdentifier)
                {
                    StartServiceManager.Instance.PersonalIdentifierNumber = PersonalIdentifierNumber.Value;
                }

                if (IsExisitngPersonalIdentifier)
                {
                    try
                    {
                        // ZDOB is only a starting value; one of the two branches below always
                        // replaces it.
                        PersonalIdentifierType personalIdentifierType = Enums.PersonalIdentifierType.ZDOB;
                        if (!string.IsNullOrEmpty(SelectedPersonalIdentifier))
                        {
                            personalIdentifierType = GetPersonalIdentifierEnum(SelectedPersonalIdentifier);
                        }
                        else
                        {
                            // If the list is empty, LastOrDefault gives null and Enum.Parse
                            // throws; the catch below shows the generic error. This path reads the
                            // last list entry, as the load step does.
                            personalIdentifierType = Enum.Parse<PersonalIdentifierType>(ExistingPersonalIdentifierType.LastOrDefault());
                        }

                        // The number is sent exactly as typed. A false result counts as a failed
                        // challenge, while an exception goes to the catches below without changing
                        // the count.
                        bool isValid = await customerService.ValidatePersonalIdentifierAsync(personalIdentifierType, PersonalIdentifierNumber.Value);



                        if (!isValid)
                        {
                            // The count lives as long as this view model and is reset only by
                            // ResetContent. Example: the first wrong answer shows the retry
                            // message; the second locks the page and offers the way back to the
                            // premises screen.
                            PIChallangeFailedCount = PIChallangeFailedCount + 1;
                            if (PIChallangeFailedCount == 1)
                            {
                                await ShowAlertDialog(AppResources.PIChallengeFirstTimeFailureMessage, Constants.AlertTitle, Constants.DefaultTextForAlertButton, null);
                            }
                            else
                            {
                                EndWorkFlow();
                                // EndWorkFlow runs before the dialog, so Next is already disabled
                                // while the error is shown. Closing the dialog clears the flow
                                // stack down to the premises page.
                                await dialogService.ShowError(AppResources.PIChallengeSecondTimeFailureMessage, Constants.AlertTitle, Constants.DefaultTextForAlertButton, async () => await NavigateToManagePremisesScreenAsync());
                            }
                        }
                        else
                        {
                            await CheckPremiseEligibilityAndProceedAsync();
                        }
                    }
                    catch (HttpRequestExceptionEx hEx)
                    {
                        // The server's error detail is shown when present. This catch does not
                        // send the failure to telemetry.
                        await ShowAlertDialog(hEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", "", "", null);
                    }
                    catch (Exception ex)
                    {
                        App.Telemetry.Error(ex, GetType(), nameof(OnDoneAsync));
                        await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
                    }
                }
                else
                {
                    try
                    {
                        // The date sent is the device's current local date, formatted as a
                        // four-digit year, month and day separated by hyphens. The enum lookup
                        // also stores the selected label in StartServiceManager.
                        PersonalIdentiferResponse response = await customerService.CreatePersonalIdentifierAsync(GetPersonalIdentifierEnum(SelectedPersonalIdentifier), PersonalIdentifierNumber.Value, DateTime.Now.ToString("yyyy-MM-dd"));

                        // Success requires a response with a non-null bpIdType. Only then is the
                        // number stored; existing mode, by contrast, stores it before the call.
                        if (response != null && response.bpIdType != null)
                        {
                            StartServiceManager.Instance.PersonalIdentifierNumber = PersonalIdentifierNumber.Value;
                            await CheckPremiseEligibilityAndProceedAsync();
                        }
                        else
                        {
                            // A response without bpIdType may still carry errorMessage, which is
                            // shown in place of the generic text.
                            await ShowAlertDialog(response?.errorMessage ?? "We're sorry, something went wrong. Please try again.", "", "", null);
                        }
                    }
                    catch (HttpRequestExceptionEx hEx)
                    {
                        await ShowAlertDialog(hEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", "", "", null);
                    }
                    catch (Exception ex)
                    {
                        await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
                        App.Telemetry.Error(ex, GetType(), nameof(OnDoneAsync));
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner blocks, such as reading Value when
                // PersonalIdentifierNumber was never created.
                App.Telemetry.Error(ex, GetType(), nameof(OnDoneAsync));
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
            }

            // Reached after every path except the early return for empty input, which clears the
            // flag itself.
            IsActivityInProgress = false;
        }

        public async Task SaveForLaterAsync()
        {
            IsActivityInProgress = true;
            // Passes this page's route name and customerService to the drafts handler and waits
            // for a yes or no result.
            var isSaved = await ApplicationDraftsHandler.Instance(customerService).SaveForLaterAsync("StartServiceCreatePersonalIdentifierPage");
            IsActivityInProgress = false;
            // Only a successful save leaves the flow. On failure, the user stays on this page and
            // sees a generic message.
            if (isSaved)
            {
                await navigationService.NavigateToAsync("ManageApplicationsPage", true);
            }
            else
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "", null);
            }
        }

        /// <summary>
        /// Checks the premise eligibility and proceed asynchronous.
        /// </summary>
        public async Task CheckPremiseEligibilityAndProceedAsync()
        {
            // Reset first so that a true value from an earlier check does not carry into this one.
            // Only the electric reconnection branches set it again.
            StartServiceManager.Instance.IsElectricReconnectingWithFee = false;

            // Keeps only the premise installations whose id also appears among the active
            // installations. For example, ids 1, 2 and 3 on the premise with only 2 active leave
            // just installation 2.
            var installations = StartServiceManager.Instance.PremiseDetails.Installations
                                .FindAll(q => StartServiceManager.Instance.ActiveInstallations
                                .Any(p => p.InstallationId == q.InstallationId));

            // Storm mode counts as on only when the field equals X exactly. Any other value,
            // including null, means off.
            bool IsStormMode = StartServiceManager.Instance.PremiseDetails.StormModeAct == "X";

            // Each outcome does one of three things: locks the page with a message, asks the user
            // whether to continue, or continues straight to
            // NavigateToStartDateAndRenewablesPageAsync.
            switch (premiseCheck.PerformPremiseCheck(installations, IsStormMode))
            {
                case PremiseCheckFailureType.FraudExists:
                    // Fraud, dual-fuel disconnect and disconnection at source each end the
                    // workflow before showing their message, with no option to continue.
                    EndWorkFlow();
                    await ShowAlertDialog(AppResources.FraudExistsAtPremiseForStartServiceMessage,
                                                Constants.AlertTitle,
                                                Constants.DefaultTextForAlertButton,
                                                null);
                    break;
                case PremiseCheckFailureType.StormMode_DualFuelDisconnect:
                    await DisplayPopupForDisconnectedServicesInStormModeAsync(PremiseCheckFailureType.StormMode_DualFuelDisconnect);
                    break;
                case PremiseCheckFailureType.StormMode_GasDisconnect:
                    await DisplayPopupForDisconnectedServicesInStormModeAsync(PremiseCheckFailureType.StormMode_GasDisconnect);
                    break;
                case PremiseCheckFailureType.StormMode_ElectricDisconnect:
                    await DisplayPopupForDisconnectedServicesInStormModeAsync(PremiseCheckFailureType.StormMode_ElectricDisconnect);
                    break;
                case PremiseCheckFailureType.DualFuelDisconnect:
                    EndWorkFlow();
                    await ShowAlertDialog(AppResources.PremiseCheckDualFuelDisconnectMessage, "", "", null);
                    break;
                case PremiseCheckFailureType.DisconnectedAtSource:
                    EndWorkFlow();
                    await ShowAlertDialog(AppResources.ServiceDisconnectedAtSourceContent, "", "", null);
                    break;
                case PremiseCheckFailureType.GasDisconnect:
                    // A gas-only disconnect lets the user acknowledge and continue, or cancel and
                    // lock the page.
                    await ShowAlertDialog(AppResources.OnlyGasServiceDisconnectedContent,
                                            AppResources.PremiseCheckAcknowledgeAndContinueButton,
                                            AppResources.PremiseCheckCancelBtn,
                                            Constants.AlertTitle,
                                            async (status) =>
                                            {
                                                if (status)
                                                {
                                                    await NavigateToStartDateAndRenewablesPageAsync();
                                                }
                                                else
                                                {
                                                    EndWorkFlow();
                                                }
                                            });
                    break;
                case PremiseCheckFailureType.PremiseIneligible:
                case PremiseCheckFailureType.ElectricDunnDisconnLessThanFiveBussDaysDiffBP:
                case PremiseCheckFailureType.ElectricDunnDisconnSameBP:
                    {
                        // These three outcomes share the start-service ineligibility message and
                        // end the workflow.
                        EndWorkFlow();
                        await ShowAlertDialog(AppResources.PremiseIneligibleMessageForStartService,
                                                    Constants.AlertTitle,
                                                    Constants.DefaultTextForAlertButton,
                                                    null);
                        break;
                    }
                case PremiseCheckFailureType.ElectricDisconnect:
                case PremiseCheckFailureType.ElectricDunnDisconnMoreThanFiveBussDaysDiffBP:
                    {
                        // Only a non-null fee above zero shows the fee dialog. A null or zero fee
                        // continues without a dialog, though it still marks the reconnection.
                        if (StartServiceManager.Instance.PremiseDetails.ReconnectFee is not null and > 0m)
                        {
                            // The dollar sign is literal text before the placeholder, so a fee of
                            // 25 becomes $25.00 in the message; the 0.00 format always gives two
                            // decimals.
                            ReconnectionFee = "Electric service at this location has been disconnected. A ${reconnectFee} fee for reconnection will be added to your first invoice."
                                .Replace("{reconnectFee}", ((decimal)StartServiceManager.Instance.PremiseDetails.ReconnectFee).ToString("0.00"));
                            await ShowAlertDialog(ReconnectionFee,
                                            AppResources.PremiseCheckAcknowledgeAndContinueButton,
                                            AppResources.PremiseCheckCancelBtn,
                                            Constants.AlertTitleRCD,
                                            async (status) =>
                                            {
                                                if (status)
                                                {
                                                    // The fee flag is set only on acceptance. Cancelling
                                                    // leaves it false, as set by the reset at the top.
                                                    StartServiceManager.Instance.IsElectricReconnectingWithFee = true;
                                                    await NavigateToStartDateAndRenewablesPageAsync();
                                                }
                                                else
                                                {
                                                    EndWorkFlow();
                                                }
                                            });
                        }
                        else
                        {
                            StartServiceManager.Instance.IsElectricReconnectingWithFee = true;
                            await NavigateToStartDateAndRenewablesPageAsync();
                        }
                        break;
                    }
                case PremiseCheckFailureType.None:
                    // The next page's view model is reset only on this clean outcome. The other
                    // continuing paths navigate without resetting it.
                    App.Locator.StartServiceStartDateRenewableViewModel.ResetContent();
                    await NavigateToStartDateAndRenewablesPageAsync();
                    break;
            }
        }




        /// <summary>
        /// Ends the work flow.
        /// </summary>
        private void EndWorkFlow()
        {
            // Called when the flow cannot continue: it disables Next and flags the back button to
            // be hidden. Only ResetContent undoes both.
            CanEnableSubmitButton = false;
            CanHideBackButton = true;
        }

        public override async Task OnAppearingAsync()
        {
            // The base appearing logic runs first, then the load step. The load step runs on every
            // appearance and may call the service again.
            await base.OnAppearingAsync();
            await OnLoadInitalizerAsync();
        }

        /// <summary>
        /// Resets the content of the view model.
        /// </summary>
        public void ResetContent()
        {
            // Returns the page to a first-visit state: the failure count is cleared, the number is
            // a fresh object with no rules, and the selection is empty so the next load picks the
            // first identifier type again.
            PersonalIdentifierNumber = new ValidatableObject<string>();
            CanHideBackButton = false;
            PIChallangeFailedCount = 0;
            CanEnableSubmitButton = false;
            SelectedPersonalIdentifier = string.Empty;
        }
        #endregion Methods
    }
}
