using DALSALIN.MAUI.Services.DTO.Request;
namespace DALSALIN.MAUI.ViewModels
{
    #region Usings

    using DALSALIN.MAUI.Interfaces;
    using DALSALIN.MAUI.Models;
    using DALSALIN.MAUI.Services;
    using DALSALIN.MAUI.Utilities;
    using DALSALIN.MAUI.Validations;
    using DALSALIN.MAUI.Validations.Common;
    using System.Collections.ObjectModel;
    using System.Windows.Input;

    #endregion

    /// <summary>
    /// Hosts all the data related to CreateAccountIdentityPage
    /// </summary>
    public class CreateAccountIdentityVM : ExtendedViewModelBase
    {
        #region private variables
        /// <summary>
        /// variable holding account service
        /// </summary>
        private IAccountService accountService;

        /// <summary>
        /// variable holding authenticatedService
        /// </summary>
        private IAuthenticationService authenticatedService;

        /// <summary>
        /// Variable holding IHelper
        /// </summary>
        private IHelper helper;

        /// <summary>
        /// Variable holding can enable next button
        /// </summary>
        private bool canEnableNextButton;

        /// <summary>
        /// Variable holding destination page
        /// </summary>
        private string? destinationPage;

        /// <summary>
        /// Variable holding update security model
        /// </summary>
        private ObservableCollection<SecurityQuestionResponses> updateSecurityModels = new ObservableCollection<SecurityQuestionResponses>();

        /// <summary>
        /// Variable holding security questions
        /// </summary>
        public List<CreateAccountLegacySecurityQuestionInfo> securityQuestions = new List<CreateAccountLegacySecurityQuestionInfo>();

        /// <summary>
        /// Variable holding security questions descriptions
        /// </summary>
        private ObservableCollection<string> securityQuestionsDescription = new ObservableCollection<string>();

        /// <summary>
        /// Variable holding security questions one answer
        /// </summary>
        private ValidatableObject<string> securityQuestionAnswer = new ValidatableObject<string>();

        /// <summary>
        /// Variable holding selected security questions one answer
        /// </summary>
        private ValidatableObject<string> selectedSecurityQuestion = new ValidatableObject<string>();

        /// <summary>
        /// Variable holding security questions two answer
        /// </summary>
        private ValidatableObject<string> securityQuestionTwoAnswer = new ValidatableObject<string>();

        /// <summary>
        /// Variable holding selected security questions two answer
        /// </summary>
        private ValidatableObject<string> selectedSecurityQuestionTwo = new ValidatableObject<string>();

        /// <summary>
        /// Variable holding security questions three answer
        /// </summary>
        private ValidatableObject<string> securityQuestionThreeAnswer = new ValidatableObject<string>();

        /// <summary>
        /// Variable holding selected security questions three answer
        /// </summary>
        private ValidatableObject<string> selectedSecurityQuestionThree = new ValidatableObject<string>();

        /// <summary>
        /// Variable holding security questions four answer
        /// </summary>
        private ValidatableObject<string> securityQuestionFourAnswer = new ValidatableObject<string>();

        /// <summary>
        /// Variable holding selected security questions four answer
        /// </summary>
        private ValidatableObject<string> selectedSecurityQuestionFour = new ValidatableObject<string>();
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DALSALIN.MAUI.ViewModels.CreateAccountIdentityVM" /> class.
        /// </summary>
        /// <param name="navigationService">If non-nullable, navigation service.</param>
        /// <param name="dialogService">If non-nullable, dialog service.</param>
        /// <param name="accountService">If non-nullable, account service.</param>
        /// <param name="authenticatedService">If non-nullable, authenticated service.</param>
        /// <param name="helper">If non-nullable, helper.</param>
        public CreateAccountIdentityVM(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService,
                                     IAuthenticationService authenticatedService, IHelper helper) : base(navigationService, dialogService)
        {
            this.accountService = accountService;
            this.authenticatedService = authenticatedService;
            this.helper = helper;
            this.ValidateAnswerCommand = new Command(this.OnAnswerEditing);
            this.ValidateAnswerTwoCommand = new Command(this.OnAnswerTwoEditing);
            this.ValidateAnswerThreeCommand = new Command(this.OnAnswerThreeEditing);
            this.ValidateAnswerFourCommand = new Command(this.OnAnswerFourEditing);
            this.ValidateAnswerEditingCompletedCommand = new Command(this.OnAnswerEditingCompleted);
            this.ValidateAnswerTwoEditingCompletedCommand = new Command(this.OnAnswerTwoEditingCompleted);
            this.ValidateAnswerThreeEditingCompletedCommand = new Command(this.OnAnswerThreeEditingCompleted);
            this.ValidateAnswerFourEditingCompletedCommand = new Command(this.OnAnswerFourEditingCompleted);
            // The async method is wrapped in a lambda so the Command can start it. Exceptions are
            // handled inside OnNextClickedAsync.
            this.NextCommand = new Command(async () => { await OnNextClickedAsync(); });
            this.ValidateSecurityQuestionSelection = new Command(this.OnSecurityQuestionSelected);
            this.ValidateSecurityQuestionTwoSelection = new Command(this.OnSecurityQuestionSelectedTwo);
            this.ValidateSecurityQuestionThreeSelection = new Command(this.OnSecurityQuestionSelectedThree);
            this.ValidateSecurityQuestionFourSelection = new Command(this.OnSecurityQuestionSelectedFour);
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the security.
        /// </summary>
        /// <value>The security.</value>
        public CreateAccountInfo AccountInfo { get; set; }

        /// <summary>
        /// Gets or sets the security questions.
        /// </summary>
        /// <value>The security question.</value>
        public ObservableCollection<string> SecurityQuestions
        {
            get { return this.securityQuestionsDescription; }
            set { SetProperty(ref this.securityQuestionsDescription, value); }
        }

        /// <summary>
        /// Gets or sets the Update in security model.
        /// </summary>
        /// <value>The security.</value>
        public ObservableCollection<SecurityQuestionResponses> UpdateSecurityModels
        {
            get { return this.updateSecurityModels; }
            set { SetProperty(ref this.updateSecurityModels, value); }
        }

        /// <summary>
        /// Gets or sets the selected security answer.
        /// </summary>
        /// <value>The selected security answer.</value>
        public ValidatableObject<string> SelectedSecurityQuestion
        {
            get { return this.selectedSecurityQuestion; }
            set { SetProperty(ref this.selectedSecurityQuestion, value); }
        }

        /// <summary>
        /// Gets or sets the security question answer.
        /// </summary>
        /// <value>The security question answer.</value>
        public ValidatableObject<string> SecurityQuestionAnswer
        {
            get { return this.securityQuestionAnswer; }
            set { SetProperty(ref this.securityQuestionAnswer, value); }
        }

        /// <summary>
        /// Gets or sets the selected security answer two.
        /// </summary>
        /// <value>The selected security answer two.</value>
        public ValidatableObject<string> SelectedSecurityQuestionTwo
        {
            get { return this.selectedSecurityQuestionTwo; }
            set { SetProperty(ref this.selectedSecurityQuestionTwo, value); }
        }

        /// <summary>
        /// Gets or sets the security question answer two.
        /// </summary>
        /// <value>The security question answer two.</value>
        public ValidatableObject<string> SecurityQuestionTwoAnswer
        {
            get { return this.securityQuestionTwoAnswer; }
            set { SetProperty(ref this.securityQuestionTwoAnswer, value); }
        }

        /// <summary>
        /// Gets or sets the selected security answer three.
        /// </summary>
        /// <value>The selected security answer three.</value>
        public ValidatableObject<string> SelectedSecurityQuestionThree
        {
            get { return this.selectedSecurityQuestionThree; }
            set { SetProperty(ref this.selectedSecurityQuestionThree, value); }
        }

        /// <summary>
        /// Gets or sets the security question answer three.
        /// </summary>
        /// <value>The security question answer three.</value>
        public ValidatableObject<string> SecurityQuestionThreeAnswer
        {
            get { return this.securityQuestionThreeAnswer; }
            set { SetProperty(ref this.securityQuestionThreeAnswer, value); }
        }

        /// <summary>
        /// Gets or sets the selected security answer four.
        /// </summary>
        /// <value>The selected security answer four.</value>
        public ValidatableObject<string> SelectedSecurityQuestionFour
        {
            get { return this.selectedSecurityQuestionFour; }
            set { SetProperty(ref this.selectedSecurityQuestionFour, value); }
        }

        /// <summary>
        /// Gets or sets the security question answer four.
        /// </summary>
        /// <value>The security question answer four.</value>
        public ValidatableObject<string> SecurityQuestionFourAnswer
        {
            get { return this.securityQuestionFourAnswer; }
            set { SetProperty(ref this.securityQuestionFourAnswer, value); }
        }

        /// <summary>
        /// Gets or sets the destination page.
        /// </summary>
        /// <value>The destination page.</value>
        public string DestinationPage
        {
            get { return this.destinationPage; }
            set { SetProperty(ref this.destinationPage, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can enable next button.
        /// </summary>
        /// <value><c>true</c> if this instance can enable next button; otherwise, <c>false</c>.</value>
        public bool CanEnableNextButton
        {
            get { return this.canEnableNextButton; }
            set
            {
                SetProperty(ref this.canEnableNextButton, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is tapped.
        /// </summary>
        /// <value><c>true</c> if this instance is tapped; otherwise, <c>false</c>.</value>
        public bool IsTapped { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Gets or sets the validate answer two command.
        /// </summary>
        /// <value>The validate answer two command.</value>
        public ICommand ValidateAnswerTwoCommand { get; set; }

        /// <summary>
        /// Gets or sets the validate answer three command.
        /// </summary>
        /// <value>The validate answer three command.</value>
        public ICommand ValidateAnswerThreeCommand { get; set; }

        /// <summary>
        /// Gets or sets the validate answer four command.
        /// </summary>
        /// <value>The validate answer four command.</value>
        public ICommand ValidateAnswerFourCommand { get; set; }

        /// <summary>
        /// Gets or sets the validate answer command.
        /// </summary>
        /// <value>The validate answer command.</value>
        public ICommand ValidateAnswerCommand { get; set; }

        /// <summary>
        /// Gets or sets the validate answer editing completed command.
        /// </summary>
        /// <value>The validate answer editing completed command.</value>
        public ICommand ValidateAnswerEditingCompletedCommand { get; set; }

        /// <summary>
        /// Gets or sets the validate answer two editing completed command.
        /// </summary>
        /// <value>The validate answer two editing completed command.</value>
        public ICommand ValidateAnswerTwoEditingCompletedCommand { get; set; }

        /// <summary>
        /// Gets or sets the validate answer three editing completed command.
        /// </summary>
        /// <value>The validate answer three editing completed command.</value>
        public ICommand ValidateAnswerThreeEditingCompletedCommand { get; set; }

        /// <summary>
        /// Gets or sets the validate answer four editing completed command.
        /// </summary>
        /// <value>The validate answer four editing completed command.</value>
        public ICommand ValidateAnswerFourEditingCompletedCommand { get; set; }

        /// <summary>
        /// Gets or sets the validate security question selection.
        /// </summary>
        /// <value>The validate security question selection.</value>
        public ICommand ValidateSecurityQuestionSelection { get; set; }

        /// <summary>
        /// Gets or sets the validate security question two selection.
        /// </summary>
        /// <value>The validate security question two selection.</value>
        public ICommand ValidateSecurityQuestionTwoSelection { get; set; }

        /// <summary>
        /// Gets or sets the validate security question three selection.
        /// </summary>
        /// <value>The validate security question three selection.</value>
        public ICommand ValidateSecurityQuestionThreeSelection { get; set; }

        /// <summary>
        /// Gets or sets the validate security question four selection.
        /// </summary>
        /// <value>The validate security question four selection.</value>
        public ICommand ValidateSecurityQuestionFourSelection { get; set; }

        /// <summary>
        /// Gets or sets the next command.
        /// </summary>
        /// <value>The next command.</value>
        public ICommand NextCommand { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the contents.
        /// </summary>
        public void ResetContents()
        {
            // Answer objects are replaced rather than cleared. This drops their old values and
            // rules, so rules have to be added again below.
            this.SecurityQuestionAnswer = new ValidatableObject<string>();
            this.SecurityQuestionTwoAnswer = new ValidatableObject<string>();
            this.SecurityQuestionThreeAnswer = new ValidatableObject<string>();
            this.SecurityQuestionFourAnswer = new ValidatableObject<string>();
            this.SelectedSecurityQuestion = new ValidatableObject<string>();
            // This must come after the four answer fields are replaced, because the rules attach
            // to whatever objects the fields hold at this moment.
            this.AddValidationRulesToAnswerFields();
            this.SelectedSecurityQuestion = new ValidatableObject<string>();
            // The new question objects start with only the required-selection rule. The duplicate
            // rule is added the next time a selection handler runs.
            this.AddValidationRuleToSecurityQuestion(this.selectedSecurityQuestion);
            this.SelectedSecurityQuestionTwo = new ValidatableObject<string>();
            this.AddValidationRuleToSecurityQuestion(this.selectedSecurityQuestionTwo);
            this.SelectedSecurityQuestionThree = new ValidatableObject<string>();
            this.AddValidationRuleToSecurityQuestion(this.selectedSecurityQuestionThree);
            this.SelectedSecurityQuestionFour = new ValidatableObject<string>();
            this.AddValidationRuleToSecurityQuestion(this.selectedSecurityQuestionFour);
            // This recomputes the button after the reset, so Next turns off while the fresh fields
            // are unvalidated.
            this.UpdateNextButtonStatus();
        }

        /// <summary>
        /// Adds the validation rule to security question.
        /// </summary>
        /// <param name="securityQuestion">Security question.</param>
        public void AddValidationRuleToSecurityQuestion(ValidatableObject<string> securityQuestion)
        {
            this.AddIsNullOrEmptyRule(securityQuestion, Constants.SecurityQuestionValidationMessage);
        }

        /// <summary>
        /// Adds a not-null-or-empty rule to the specified field.
        /// </summary>
        /// <param name="fieldToBeValidated">Field to be validated.</param>
        /// <param name="validationMessage">Validation message.</param>
        public void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
        {
            // An empty or null value fails this rule, which is what marks an unselected question
            // or an empty answer as invalid.
            fieldToBeValidated.Validations.Add(new Validations.Common.IsNotNullOrEmptyRule<string> { ValidationMessage = validationMessage });
        }

        /// <summary>
        /// Called when security question selected.
        /// </summary>
        public void OnSecurityQuestionSelected()
        {
            // IsTapped is shared by the four selection handlers and the Next command. A selection
            // change raised while another handler is running is dropped here, so the
            // cross-validation below never runs nested.
            if (IsTapped)
            {
                return;
            }

            try
            {
                this.IsTapped = true;
                if (this.selectedSecurityQuestion == null)
                {
                    return;
                }

                // Changing one question can create or remove a duplicate in any of the other
                // three. All four are rebuilt and rechecked, not just the one that changed. For
                // example, if one and two were both set to the same question and one now changes,
                // two must be rechecked to clear its error.
                this.ValidateSecuirtyQuestionOne();
                this.ValidateSecuirtyQuestionFour();
                this.ValidateSecuirtyQuestionThree();
                this.ValidateSecuirtyQuestionTwo();
                // The typed answer belonged to the previously chosen question, so it is emptied
                // when the question changes.
                this.SecurityQuestionAnswer.Value = string.Empty;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnSecurityQuestionSelected));
            }
            finally
            {
                // This runs on the early null return as well, so the flag can never stay set and
                // block later selections.
                IsTapped = false;
            }
        }

        /// <summary>
        /// Called when security question selected two.
        /// </summary>
        public void OnSecurityQuestionSelectedTwo()
        {
            if (IsTapped)
            {
                return;
            }

            try
            {
                this.IsTapped = true;
                if (this.selectedSecurityQuestionTwo == null)
                {
                    return;
                }

                // Every question is rechecked here for the same reason as in the handler for
                // question one.
                this.ValidateSecuirtyQuestionTwo();
                this.ValidateSecuirtyQuestionFour();
                this.ValidateSecuirtyQuestionThree();
                this.ValidateSecuirtyQuestionOne();
                this.SecurityQuestionTwoAnswer.Value = string.Empty;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnSecurityQuestionSelectedTwo));
            }
            finally
            {
                IsTapped = false;
            }
        }

        /// <summary>
        /// Called when security question selected three.
        /// </summary>
        public void OnSecurityQuestionSelectedThree()
        {
            if (IsTapped)
            {
                return;
            }

            try
            {
                this.IsTapped = true;
                if (this.selectedSecurityQuestionThree == null)
                {
                    return;
                }

                // All four are rebuilt so a duplicate that was created or resolved elsewhere is
                // reflected in the other pickers.
                this.ValidateSecuirtyQuestionFour();
                this.ValidateSecuirtyQuestionThree();
                this.ValidateSecuirtyQuestionTwo();
                this.ValidateSecuirtyQuestionOne();
                this.SecurityQuestionThreeAnswer.Value = string.Empty;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnSecurityQuestionSelectedThree));
            }
            finally
            {
                IsTapped = false;
            }
        }

        /// <summary>
        /// Called when security question selected four.
        /// </summary>
        public void OnSecurityQuestionSelectedFour()
        {
            if (IsTapped)
            {
                return;
            }

            try
            {
                this.IsTapped = true;
                if (this.selectedSecurityQuestionFour == null)
                {
                    return;
                }

                // All four questions are rechecked after this picker changes, because a duplicate
                // involving it shows on the other pickers too.
                this.ValidateSecuirtyQuestionFour();
                this.ValidateSecuirtyQuestionThree();
                this.ValidateSecuirtyQuestionTwo();
                this.ValidateSecuirtyQuestionOne();
                this.ValidateSecuirtyQuestionOne();
                this.SecurityQuestionFourAnswer.Value = string.Empty;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnSecurityQuestionSelectedFour));
            }
            finally
            {
                IsTapped = false;
            }
        }

        /// <summary>
        /// Loads the security questions.
        /// </summary>
        public async void LoadSecurityQuestions()
        {
            try
            {
                IsActivityInProgress = true;
                // The two collections are filled in step, so a description at index i belongs to
                // the question info at the same index.
                this.SecurityQuestions.Clear();
                this.securityQuestions.Clear();
                var securityQuestionsResult = await this.FetchSecurityQuestions();
                // A null result, a null list and an empty list are all treated as a failure. In
                // each case the error dialog is shown and the page navigates back.
                if (securityQuestionsResult?.SecurityQuestions?.Count > 0)
                {
                    foreach (var questionInfo in securityQuestionsResult.SecurityQuestions)
                    {
                        this.SecurityQuestions.Add(questionInfo.Description);
                        this.securityQuestions.Add(questionInfo);
                    }
                }
                else
                {
                    // The dialog callback navigates back, because this step cannot continue
                    // without questions to choose from.
                    await this.dialogService.ShowError("We had a problem loading the security questions. Please try again.", Constants.AlertTitle, Resx.AppResources.OKParameter, () => { this.navigationService.GoBackAsync(); });
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(LoadSecurityQuestions));
            }

            // This sits outside the try, so the activity indicator is cleared whether loading
            // succeeded, failed or threw.
            IsActivityInProgress = false;
        }

        /// <summary>
        /// Fetchs the security questions.
        /// </summary>
        /// <returns>The security questions.</returns>
        public async Task<SecurityQuestionsLegacyResponse> FetchSecurityQuestions()
        {
            try
            {
                // When there is no network, the connectivity alert is shown and null is returned.
                // The caller then also shows its load-failure dialog.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await this.ShowAlertDialog(Resx.AppResources.InternetConnectivity, Resx.AppResources.Alert, Resx.AppResources.OKParameter, null);
                    return null;
                }
                else
                {
                    var result = await this.authenticatedService.GetSecurityQuestionsAsync();
                    return result;
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                // A request failure shows its message here and then falls through to return null.
                await this.ShowAlertDialog(ex.Message, "", "", null);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(FetchSecurityQuestions));
            }
            // Every failure path ends here with null, which the caller treats as a load failure.
            return null;
        }

        /// <summary>
        /// Called when answer editing.
        /// </summary>
        public void OnAnswerEditing()
        {
            // Value stays null until the field is first edited. Skipping it avoids showing a
            // required-field error before any input.
            if (this.securityQuestionAnswer.Value == null)
            {
                return;
            }

            // While the user is typing, the raw text is validated without trimming, and the length
            // rule does its own trimming.
            this.securityQuestionAnswer.Validate();
            this.UpdateNextButtonStatus();
        }

        /// <summary>
        /// Called when answer editing completed.
        /// </summary>
        public void OnAnswerEditingCompleted()
        {
            if (this.securityQuestionAnswer.Value == null)
            {
                return;
            }

            // Leading and trailing whitespace is stripped only when editing finishes, so the
            // stored answer matches what the length rule measured.
            this.securityQuestionAnswer.Value = this.securityQuestionAnswer.Value.TrimStart();
            this.securityQuestionAnswer.Value = this.securityQuestionAnswer.Value.TrimEnd();
            this.securityQuestionAnswer.Validate();
            this.UpdateNextButtonStatus();
        }

        /// <summary>
        /// Called when answer two editing.
        /// </summary>
        public void OnAnswerTwoEditing()
        {
            if (this.securityQuestionTwoAnswer.Value == null)
            {
                return;
            }

            this.securityQuestionTwoAnswer.Validate();
            this.UpdateNextButtonStatus();
        }

        /// <summary>
        /// Called when the answer two editing completed.
        /// </summary>
        public void OnAnswerTwoEditingCompleted()
        {
            if (this.securityQuestionTwoAnswer.Value == null)
            {
                return;
            }

            // The answer is trimmed on completion, as in the handler for answer one.
            this.securityQuestionTwoAnswer.Value = this.securityQuestionTwoAnswer.Value.TrimStart();
            this.securityQuestionTwoAnswer.Value = this.securityQuestionTwoAnswer.Value.TrimEnd();
            this.securityQuestionTwoAnswer.Validate();
            this.UpdateNextButtonStatus();
        }

        /// <summary>
        /// Called when answer three editing.
        /// </summary>
        public void OnAnswerThreeEditing()
        {
            if (this.securityQuestionThreeAnswer.Value == null)
            {
                return;
            }

            this.securityQuestionThreeAnswer.Validate();
            this.UpdateNextButtonStatus();
        }

        /// <summary>
        /// Called when answer three editing completed.
        /// </summary>
        public void OnAnswerThreeEditingCompleted()
        {
            if (this.securityQuestionThreeAnswer.Value == null)
            {
                return;
            }

            // The answer is trimmed on completion, as in the handler for answer one.
            this.securityQuestionThreeAnswer.Value = this.securityQuestionThreeAnswer.Value.TrimStart();
            this.securityQuestionThreeAnswer.Value = this.securityQuestionThreeAnswer.Value.TrimEnd();
            this.securityQuestionThreeAnswer.Validate();
            this.UpdateNextButtonStatus();
        }

        /// <summary>
        /// Called when answer four editing.
        /// </summary>
        public void OnAnswerFourEditing()
        {
            if (this.securityQuestionFourAnswer.Value == null)
            {
                return;
            }

            this.securityQuestionFourAnswer.Validate();
            this.UpdateNextButtonStatus();
        }

        /// <summary>
        /// Called when answer four editing completed.
        /// </summary>
        public void OnAnswerFourEditingCompleted()
        {
            if (this.securityQuestionFourAnswer.Value == null)
            {
                return;
            }

            // The answer is trimmed on completion, as in the handler for answer one.
            this.securityQuestionFourAnswer.Value = this.securityQuestionFourAnswer.Value.TrimStart();
            this.securityQuestionFourAnswer.Value = this.securityQuestionFourAnswer.Value.TrimEnd();
            this.securityQuestionFourAnswer.Validate();
            this.UpdateNextButtonStatus();
        }

        /// <summary>
        /// Adds the validation rules to answer fields.
        /// </summary>
        public void AddValidationRulesToAnswerFields()
        {
            // Each answer gets a required rule and a trimmed length rule. Both are added to the
            // current ValidatableObject instances, so this must run after those fields are
            // assigned.
            this.helper.AddIsNullOrEmptyRule(this.securityQuestionAnswer, Constants.SecurityQuestionAnswerRequiredValidationMessage);
            // The length check counts the trimmed text and allows 5 to 50 characters. For example,
            // "  ab  " trims to 2 characters and fails, while " abcde " trims to 5 and passes.
            this.helper.AddRangeValidationWithTrimRule(this.securityQuestionAnswer, Constants.AnswerMinimumLength, Constants.AnswerMaxLength, Constants.SelectedAnsweValidationErrorMessage);
            this.helper.AddIsNullOrEmptyRule(this.securityQuestionTwoAnswer, Constants.SecurityQuestionAnswerRequiredValidationMessage);
            this.helper.AddRangeValidationWithTrimRule(this.securityQuestionTwoAnswer, Constants.AnswerMinimumLength, Constants.AnswerMaxLength, Constants.SelectedAnsweValidationErrorMessage);
            this.helper.AddIsNullOrEmptyRule(this.securityQuestionThreeAnswer, Constants.SecurityQuestionAnswerRequiredValidationMessage);
            this.helper.AddRangeValidationWithTrimRule(this.securityQuestionThreeAnswer, Constants.AnswerMinimumLength, Constants.AnswerMaxLength, Constants.SelectedAnsweValidationErrorMessage);
            this.helper.AddIsNullOrEmptyRule(this.securityQuestionFourAnswer, Constants.SecurityQuestionAnswerRequiredValidationMessage);
            this.helper.AddRangeValidationWithTrimRule(this.securityQuestionFourAnswer, Constants.AnswerMinimumLength, Constants.AnswerMaxLength, Constants.SelectedAnsweValidationErrorMessage);
        }

        /// <summary>
        /// Adds the white space rules to answer.
        /// </summary>
        public void AddWhiteSpaceRulesToAnswer()
        {
            this.AddRegexPatternMatchRule(this.securityQuestionAnswer, "Cannot begin with whitespace", " ^[\\S]+");
        }

        /// <summary>
        /// Adds the security question one validation.
        /// </summary>
        public void AddSecurityQuestionOneValidationRule()
        {
            // The values of the other three questions are captured now. A later change to them is
            // seen only after this rule is rebuilt. All four duplicate rules use the same message.
            this.SelectedSecurityQuestion.Validations.Add(new Validations.Common.SecurityQuestionValidationRule<string> { ValidationMessage = Constants.ConfirmSecurityQuestionOneValidationErrorMessage, ValidatableQuestions = new List<string> { this.SelectedSecurityQuestionTwo?.Value, this.SelectedSecurityQuestionThree?.Value, this.SelectedSecurityQuestionFour?.Value } });
        }

        /// <summary>
        /// Adds the security question two validation.
        /// </summary>
        public void AddSecurityQuestionTwoValidationRule()
        {
            this.SelectedSecurityQuestionTwo.Validations.Add(new Validations.Common.SecurityQuestionValidationRule<string> { ValidationMessage = Constants.ConfirmSecurityQuestionOneValidationErrorMessage, ValidatableQuestions = new List<string> { this.SelectedSecurityQuestion?.Value, this.SelectedSecurityQuestionThree?.Value, this.SelectedSecurityQuestionFour?.Value } });
        }

        /// <summary>
        /// Adds the security question three validation.
        /// </summary>
        public void AddSecurityQuestionThreeValidationRule()
        {
            this.SelectedSecurityQuestionThree.Validations.Add(new Validations.Common.SecurityQuestionValidationRule<string> { ValidationMessage = Constants.ConfirmSecurityQuestionOneValidationErrorMessage, ValidatableQuestions = new List<string> { this.SelectedSecurityQuestion?.Value, this.SelectedSecurityQuestionTwo?.Value, this.SelectedSecurityQuestionFour?.Value } });
        }

        /// <summary>
        /// Adds the security question four validation.
        /// </summary>
        public void AddSecurityQuestionFourValidationRule()
        {
            this.SelectedSecurityQuestionFour.Validations.Add(new Validations.Common.SecurityQuestionValidationRule<string> { ValidationMessage = Constants.ConfirmSecurityQuestionOneValidationErrorMessage, ValidatableQuestions = new List<string> { this.SelectedSecurityQuestion?.Value, this.SelectedSecurityQuestionThree?.Value, this.SelectedSecurityQuestionTwo?.Value } });
        }

        /// <summary>
        /// Validates the securty question one.
        /// </summary>
        public void ValidateSecuirtyQuestionOne()
        {
            // The duplicate rule copies the other three questions' values when it is created. So
            // the rule list is cleared and rebuilt on every check; a rule kept from an earlier
            // call would compare against stale selections.
            this.SelectedSecurityQuestion.Validations.Clear();
            // The required-selection rule is re-added first because the Clear above also removed
            // it.
            this.AddValidationRuleToSecurityQuestion(this.SelectedSecurityQuestion);
            this.AddSecurityQuestionOneValidationRule();
            // A picker that has never been chosen keeps a null Value and is not validated, so no
            // error shows on it before the user touches it.
            if (this.SelectedSecurityQuestion.Value != null)
            {
                this.SelectedSecurityQuestion.Validate();
            }
        }

        /// <summary>
        /// Validates the securty question two.
        /// </summary>
        public void ValidateSecuirtyQuestionTwo()
        {
            this.SelectedSecurityQuestionTwo.Validations.Clear();
            this.AddValidationRuleToSecurityQuestion(this.SelectedSecurityQuestionTwo);
            this.AddSecurityQuestionTwoValidationRule();
            if (this.SelectedSecurityQuestionTwo.Value != null)
            {
                this.SelectedSecurityQuestionTwo.Validate();
            }
        }

        /// <summary>
        /// Validates the securty question three.
        /// </summary>
        public void ValidateSecuirtyQuestionThree()
        {
            this.SelectedSecurityQuestionThree.Validations.Clear();
            this.AddValidationRuleToSecurityQuestion(this.SelectedSecurityQuestionThree);
            this.AddSecurityQuestionThreeValidationRule();
            if (this.SelectedSecurityQuestionThree.Value != null)
            {
                this.SelectedSecurityQuestionThree.Validate();
            }
        }

        /// <summary>
        /// Validates the securty question four.
        /// </summary>
        public void ValidateSecuirtyQuestionFour()
        {
            this.SelectedSecurityQuestionFour.Validations.Clear();
            this.AddValidationRuleToSecurityQuestion(this.SelectedSecurityQuestionFour);
            this.AddSecurityQuestionFourValidationRule();
            if (this.SelectedSecurityQuestionFour.Value != null)
            {
                this.SelectedSecurityQuestionFour.Validate();
            }
        }

        /// <summary>
        /// Adds the regex pattern match rule.
        /// </summary>
        /// <param name="fieldToBeValidated">Field to be validated.</param>
        /// <param name="validationMessage">Validation message.</param>
        /// <param name="regexPatternToBeMatched">Regex pattern to be matched.</param>
        public void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string regexPatternToBeMatched)
        {
            fieldToBeValidated.Validations.Add(new Validations.Common.RegexPatternMatchRule<string> { ValidationMessage = validationMessage, RegexPatternTobeMatched = regexPatternToBeMatched });
        }

        /// <summary>
        /// Determines whether this instance is all fields valid.
        /// </summary>
        /// <returns>True if this instance is all fields valid; otherwise, false.</returns>
        public bool IsAllFieldsValid()
        {
            // Next is allowed only when all eight fields pass, that is, four questions and four
            // answers. One invalid or never-validated field keeps the button disabled.
            return
            this.selectedSecurityQuestion.IsValid == true
            && this.securityQuestionAnswer.IsValid == true
            && this.selectedSecurityQuestionTwo.IsValid == true
            && this.securityQuestionTwoAnswer.IsValid == true
            && this.selectedSecurityQuestionThree.IsValid == true
            && this.securityQuestionThreeAnswer.IsValid == true
            && this.selectedSecurityQuestionFour.IsValid == true
            && this.securityQuestionFourAnswer.IsValid == true;
        }

        /// <summary>
        /// Updates the next button status.
        /// </summary>
        public void UpdateNextButtonStatus()
        {
            // The property is toggled only when it differs from the computed state. The net effect
            // is CanEnableNextButton == IsAllFieldsValid(), and SetProperty is reached only on
            // real transitions.
            if (this.canEnableNextButton != this.IsAllFieldsValid())
            {
                this.CanEnableNextButton = !this.canEnableNextButton;
            }
        }

        /// <summary>
        /// executes the next clicked action
        /// </summary>
        public async Task OnNextClickedAsync()
        {
            // The response list is rebuilt from scratch on every press, so answers from an earlier
            // press are never carried over.
            this.UpdateSecurityModels.Clear();
            if (IsTapped)
            {
                return;
            }

            try
            {
                // The fields are checked again at tap time instead of relying on the button state
                // alone.
                if (this.IsAllFieldsValid())
                {
                    // The flag is set only on the valid path, so further taps and selection
                    // changes are ignored while navigation is pending.
                    this.IsTapped = true;
                    if (this.SelectedSecurityQuestion.Value != null && this.SecurityQuestionAnswer.Value != null)
                    {
                        // The answer is trimmed again so the stored value has no outer whitespace
                        // even if editing never completed. Sequence numbers 1 to 4 follow the
                        // picker order.
                        var securityQuestionResponses = new SecurityQuestionResponses() { sequence = 1, question = this.SelectedSecurityQuestion.Value, answer = this.SecurityQuestionAnswer.Value.Trim() };
                        this.UpdateSecurityModels.Add(securityQuestionResponses);
                    }

                    if (this.SelectedSecurityQuestionTwo.Value != null && this.SecurityQuestionTwoAnswer.Value != null)
                    {
                        var securityQuestionResponses = new SecurityQuestionResponses() { sequence = 2, question = this.SelectedSecurityQuestionTwo.Value, answer = this.SecurityQuestionTwoAnswer.Value.Trim() };
                        this.UpdateSecurityModels.Add(securityQuestionResponses);
                    }

                    if (this.SelectedSecurityQuestionThree.Value != null && this.SecurityQuestionThreeAnswer.Value != null)
                    {
                        var securityQuestionResponses = new SecurityQuestionResponses() { sequence = 3, question = this.SelectedSecurityQuestionThree.Value, answer = this.SecurityQuestionThreeAnswer.Value.Trim() };
                        this.UpdateSecurityModels.Add(securityQuestionResponses);
                    }

                    if (this.SelectedSecurityQuestionFour.Value != null && this.SecurityQuestionFourAnswer.Value != null)
                    {
                        var securityQuestionResponses = new SecurityQuestionResponses() { sequence = 4, question = this.SelectedSecurityQuestionFour.Value, answer = this.SecurityQuestionFourAnswer.Value.Trim() };
                        this.UpdateSecurityModels.Add(securityQuestionResponses);
                    }

                    // A new list replaces any earlier SecurityModel, so going back and pressing
                    // Next again does not add a second set of entries.
                    this.AccountInfo.SecurityModel = new List<SecurityQuestionResponses>();
                    this.AccountInfo.SecurityModel.AddRange(this.UpdateSecurityModels);

                    if (this.DestinationPage != null)
                    {
                        this.AccountInfo.DestinationNavigationPage = this.DestinationPage;
                        await this.navigationService.NavigateToAsync("CreateAccountCredentialsPage", this.AccountInfo);
                    }
                    else
                    {
                        await this.navigationService.NavigateToAsync("CreateAccountCredentialsPage", this.AccountInfo);
                    }
                }
                else
                {
                    // When something is invalid, every field is validated so each one shows its
                    // own message, including fields the user never touched.
                    this.selectedSecurityQuestion.Validate();
                    this.securityQuestionAnswer.Validate();
                    this.selectedSecurityQuestionTwo.Validate();
                    this.securityQuestionTwoAnswer.Validate();
                    this.selectedSecurityQuestionThree.Validate();
                    this.securityQuestionThreeAnswer.Validate();
                    this.selectedSecurityQuestionFour.Validate();
                    this.securityQuestionFourAnswer.Validate();
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnNextClickedAsync));
            }
            finally
            {
                // Clearing the flag here lets the page respond again after navigation finishes or
                // fails.
                IsTapped = false;
            }
        }
        #endregion
    }
}
