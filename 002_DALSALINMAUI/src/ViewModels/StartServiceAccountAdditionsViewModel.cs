/*
 * Runs one step of a start-service application: the user adds authorized contacts, picks
 * notification preferences, chooses a billing method and enters a meter access note. Each contact
 * field is a ValidatableObject that gets its rules on first edit or on reset, and every edit
 * revalidates the field and re-derives whether the add-contact button is enabled.
 * SetPreferenceContactValuesAsync loads the profile, merges its phone numbers with those from the
 * application and switches off toggles that have no contact. OnDoneAsync builds three notification
 * preference sets and writes them, with contacts, meter access, profile and billing choice, into
 * StartServiceManager.Instance. It then moves to the summary or saves a draft.
 * IsApplicationResumed reads the same singleton back into this view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Converters;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Models.UserPreference;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using DALSALIN.MAUI.Validations.Helpers;
using DALSALIN.MAUI.Services.DTO.Request;
using IsNotNullOrEmptyRule = DALSALIN.MAUI.Validations.Common.IsNotNullOrEmptyRule<string>;

namespace DALSALIN.MAUI.ViewModels
{
	public class StartServiceAccountAdditionsViewModel : ExtendedViewModelBase
	{
		#region Fields

		/// <summary>
		/// Used to fetch the profile in SetPreferenceContactValuesAsync and passed to
		/// ApplicationDraftsHandler when saving for later.
		/// </summary>
		private readonly ICustomerService customerService;

		/// <summary>
		/// Contacts added so far. OnDoneAsync hands this collection to StartServiceManager, and
		/// IsApplicationResumed replaces it with the stored one.
		/// </summary>
		private ObservableCollection<AuthorizedContactRequest> addedContactCustomerList = new ();

		private bool isAddedCustomerVisible;
		private string mobileNumber;
		private double listViewHeight;
		private bool isMeterAccessVisible;
		private string placeholder;
		private string meterAccess;
		private string middleName;
		private bool canEnableAddContactButton;
		/// <summary>
		/// Becomes true once MiddleName receives a non-empty value. Clearing the name does not
		/// reset it; ExecuteTapAddCustomerContact and ResetContents do that explicitly.
		/// </summary>
		private bool isMiddleNameFieldEdited = false;
		/// <summary>
		/// Profile fetched in SetPreferenceContactValuesAsync or restored in IsApplicationResumed,
		/// and written back to StartServiceManager in OnDoneAsync.
		/// </summary>
		private ProfileInfo CurrentProfile = new ();
		/// <summary>
		/// Contact form fields start with no validation rules. Rules are attached on the first
		/// non-empty edit, or all at once by ResetContents and after a contact is added.
		/// </summary>
		private ValidatableObject<string> firstName = new ();
		private ValidatableObject<string> lastName = new ();
		private ValidatableObject<string> email = new ();
		private ValidatableObject<string> confirmEmail = new ();
		private ValidatableObject<string> selectedPhoneType = new ();
		private ValidatableObject<string> phoneNumber = new ();
		private ValidatableObject<string> phoneNumberExtension = new ();
		private ValidatableObject<string> selectedRelationship = new ();
		/// <summary>
		/// Order matters: GetPhoneType maps index 0 to HOME, 1 to CELL and 2 to WORK.
		/// </summary>
		private List<string> phoneTypesList = new ();
		/// <summary>
		/// Display texts of relationships, kept parallel to RelationshipValue. The index of the
		/// chosen text here picks the value sent in the request.
		/// </summary>
		private List<string> relationship = new ();
		private List<string> relationshipValue = new ();
		private bool emailUnplannedOutage;
		private bool sMSUnplannedOutage;
		private bool callMeUnplannedOutage;
		private bool dNDUnplannedOutage;
		private bool sMSAccountService;
		private bool dNDAccountService;
		private bool emailPromotionUpdates;
		/// <summary>
		/// The two billing flags are kept consistent by CheckStatusOfBillingPreference, which turns
		/// paper back on whenever both are false.
		/// </summary>
		private bool isPaperBillingSelected = false;
		private bool isEbillingSelected = false;
		/// <summary>
		/// Set only in IsApplicationResumed, from the stored e-billing choice. When true, selecting
		/// e-billing again does not reopen the terms popup.
		/// </summary>
		private bool IsAcceptedEbillingTermsAndConditions;
		private string setPreferenceEmail;
		private string setPreferenceMobileNumber;
		private string setPreferenceHomeNumber;
		private LegacyPhoneNumberInfo selectedUnplannedOutageNumber;
		private string unplannedOutagePhoneTypePickerTitle;
		/// <summary>
		/// Contact type sent with the CALLME preference: "none", "mobile", "home" or "work", as
		/// chosen by SetContactType.
		/// </summary>
		private string selectedUnplannedOutageContactType;
		private ObservableCollection<LegacyPhoneNumberInfo> unplannedOutageCallMeNumbers = new ();
		private List<NotificationPreferenceSet> notificationPreference = new ();
		/// <summary>
		/// Sent unchanged as termsAcceptedDate of the account-service SMS preference; this view
		/// model never assigns it.
		/// </summary>
		private string accountsServiceSMSTermsAcceptedDate;
		private string setPreferenceWorkNumber;
		private bool isTermsAndConditionPopUpVisible;
		private string termsAndConditionsTitle;
		private string termsAndConditionsMessage;
		private string termsAndConditionsNegativeButtonTitle;
		private string termsAndConditionsPostiveButtonTitle;
		/// <summary>
		/// Raised for the duration of ResetContents so that the SMS toggle setters skip their
		/// missing-number alert and terms popup while defaults are assigned.
		/// </summary>
		private bool isResetContentExecuting = false;
		private PartialStartServiceApplicationItem sitecoreContent;
		/// <summary>
		/// Identifies which terms popup is on screen. The SMSAccountService setter sets it to
		/// StartServiceTextSMS and the IsEbillingSelected setter sets it to StartServiceEbill.
		/// </summary>
		private TermsAndConditionsType currentTermsAndConditionsType;

		#endregion

		#region properties

		public PartialStartServiceApplicationItem SitecoreContent
		{
			get { return sitecoreContent; }
			set
			{
				SetProperty(ref sitecoreContent, value);
			}
		}
		public ObservableCollection<LegacyPhoneNumberInfo> UnplannedOutageCallMeNumbers
		{
			get
			{
				return unplannedOutageCallMeNumbers;
			}

			set
			{
				SetProperty(ref unplannedOutageCallMeNumbers, value);
			}
		}
		public ObservableCollection<AuthorizedContactRequest> AddedContactCustomerList
		{
			get { return addedContactCustomerList; }
			set
			{
				SetProperty(ref addedContactCustomerList, value);
			}
		}
		public bool IsAddedCustomerVisible
		{
			get { return isAddedCustomerVisible; }
			set
			{
				SetProperty(ref isAddedCustomerVisible, value);
			}
		}
		public string MobileNumber
		{
			get { return mobileNumber; }
			set
			{
				SetProperty(ref mobileNumber, value);
			}
		}
		public double ListViewHeight
		{
			get { return listViewHeight; }
			set
			{
				SetProperty(ref listViewHeight, value);
			}
		}
		public bool IsMeterAccessVisible
		{
			get { return isMeterAccessVisible; }
			set
			{
				SetProperty(ref isMeterAccessVisible, value);
			}
		}
		public string MiddleName
		{
			get { return middleName; }
			set
			{
				SetProperty(ref middleName, value);
				// Only a non-empty value marks the field as edited. Setting it to empty leaves the
				// flag as it was.
				if (!string.IsNullOrEmpty(middleName))
					IsMiddleNameFieldEdited = true;
			}
		}

		public string Placeholder
		{
			get { return placeholder; }
			set { SetProperty(ref placeholder, value); }
		}
		public string MeterAccess
		{
			get { return meterAccess; }
			set
			{
				SetProperty(ref meterAccess, value);
			}
		}

		public ValidatableObject<string> FirstName
		{
			get { return firstName; }
			set
			{
				SetProperty(ref firstName, value);
			}
		}

		public ValidatableObject<string> LastName
		{
			get { return lastName; }
			set
			{
				SetProperty(ref lastName, value);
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

		public List<string> PhoneTypesList
		{
			get { return phoneTypesList; }
			set
			{
				SetProperty(ref phoneTypesList, value);
			}
		}

		public List<string> Relationship
		{
			get { return relationship; }
			set
			{
				SetProperty(ref relationship, value);
			}
		}
		public List<string> RelationshipValue
		{
			get { return relationshipValue; }
			set
			{
				SetProperty(ref relationshipValue, value);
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

		public ValidatableObject<string> SelectedRelationship
		{
			get { return selectedRelationship; }
			set
			{
				SetProperty(ref selectedRelationship, value);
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

		public ValidatableObject<string> PhoneNumberExtension
		{
			get { return phoneNumberExtension; }
			set
			{
				SetProperty(ref phoneNumberExtension, value);
			}
		}

		public bool IsMiddleNameFieldEdited
		{
			get { return isMiddleNameFieldEdited; }
			set { SetProperty(ref isMiddleNameFieldEdited, value); }
		}
		public bool CanEnableAddContactButton
		{
			get { return canEnableAddContactButton; }
			set { SetProperty(ref canEnableAddContactButton, value); }
		}

		public bool EmailUnplannedOutage
		{
			get
			{
				return emailUnplannedOutage;
			}

			set
			{
				SetProperty(ref emailUnplannedOutage, value);
			}
		}

		public bool SMSUnplannedOutage
		{
			get
			{
				return sMSUnplannedOutage;
			}

			set
			{
				// The setter reacts only to a real change outside a reset. Switching on with no
				// mobile number shows an alert whose callback switches the toggle back off. That
				// nested set with false changes nothing else.
				if (SetProperty(ref sMSUnplannedOutage, value))
				{
					if (!this.isResetContentExecuting)
					{
						if (value && string.IsNullOrEmpty(SetPreferenceMobileNumber))
						{
							// The alert is started and not awaited, so the setter returns at once
							// and the toggle stays on until the dialog callback runs.
							_ = ShowAlertDialog(AppResources.MissingNumberDescp, AppResources.MissingNumberText, AppResources.OKParameter, () =>
							{
								SMSUnplannedOutage = false;
							}).ConfigureAwait(false);
						}
					}
				}
			}
		}

		public bool CallMeUnplannedOutage
		{
			get
			{
				return callMeUnplannedOutage;
			}

			set
			{
				SetProperty(ref callMeUnplannedOutage, value);
			}
		}

		public bool DNDUnplannedOutage
		{
			get
			{
				return dNDUnplannedOutage;
			}

			set
			{
				SetProperty(ref dNDUnplannedOutage, value);
			}
		}

		public bool SMSAccountService
		{
			get
			{
				return sMSAccountService;
			}

			set
			{
				// On a real change to true outside a reset, the setter needs a mobile number.
				// Without one, an alert reverts the toggle. With one, it fills the shared terms
				// popup fields with the SMS texts and shows the popup. Switching off has no side
				// effects.
				if (SetProperty(ref sMSAccountService, value))
				{
					if (!this.isResetContentExecuting)
					{
						if (value)
						{
							if (string.IsNullOrEmpty(SetPreferenceMobileNumber))
							{
								_ = ShowAlertDialog(AppResources.MissingNumberDescp, AppResources.MissingNumberText, AppResources.OKParameter, () =>
								{
									SMSAccountService = false;

								}).ConfigureAwait(false);

								// Returning here keeps the terms popup from appearing when no
								// number exists.
								return;
							}

							CurrentTermsAndConditionsType = TermsAndConditionsType.StartServiceTextSMS;
							TermsAndConditionsTitle = AppResources.TermsAndConditionsTitle;
							TermsAndConditionsMessage = AppResources.SMSTermsandConditionMessage;
							TermsAndConditionsPostiveButtonTitle = AppResources.TermsAndConditionsPopupPostiveButtonTitle;
							TermsAndConditionsNegativeButtonTitle = AppResources.TermsAndConditionsPopupNegativeButtonTitle;
							IsTermsAndConditionPopUpVisible = true;
						}
					}
				}
			}
		}

		public bool DNDAccountService
		{
			get
			{
				return dNDAccountService;
			}

			set
			{
				SetProperty(ref dNDAccountService, value);
			}
		}

		public bool EmailPromotionUpdates
		{
			get
			{
				return emailPromotionUpdates;
			}

			set
			{
				SetProperty(ref emailPromotionUpdates, value);
			}
		}
		public bool IsPaperBillingSelected
		{
			get
			{
				return isPaperBillingSelected;
			}

			set
			{
				SetProperty(ref isPaperBillingSelected, value);
				// CheckStatusOfBillingPreference runs even when the value did not change. For
				// example, turning paper off while e-billing is off makes the check set paper back
				// to true.
				CheckStatusOfBillingPreference("IsPaperBillingSelected");
			}
		}

		public bool IsEbillingSelected
		{
			get
			{
				return isEbillingSelected;
			}

			set
			{
				// On a change to true, the setter loads the e-bill terms texts and shows the popup
				// only if the terms were not accepted before. Paper billing is not cleared in this
				// branch. On a change to false, the check restores paper when both are off.
				if (SetProperty(ref isEbillingSelected, value))
				{
					if (value)
					{
						CurrentTermsAndConditionsType = TermsAndConditionsType.StartServiceEbill;
						TermsAndConditionsTitle = AppResources.StartServiceEBillTermsandConditionsTitle;
						TermsAndConditionsMessage = AppResources.StartServiceEBillTermsandConditionsMessage;
						TermsAndConditionsPostiveButtonTitle = AppResources.EnrollEbillTermsandConditionsPostiveButtonTitle;
						TermsAndConditionsNegativeButtonTitle = AppResources.EnrollEBillTermsandConditionsNegativeButtonTitle;

						IsTermsAndConditionPopUpVisible = !IsAcceptedEbillingTermsAndConditions;
					}
					else
						CheckStatusOfBillingPreference("IsEbillingSelected");
				}
			}
		}

		public string SetPreferenceEmail
		{
			get
			{
				return setPreferenceEmail;
			}

			set
			{
				SetProperty(ref setPreferenceEmail, value);
			}
		}

		public string SetPreferenceMobileNumber
		{
			get
			{
				return setPreferenceMobileNumber;
			}

			set
			{
				SetProperty(ref setPreferenceMobileNumber, value);
			}
		}

		public string SetPreferenceHomeNumber
		{
			get
			{
				return setPreferenceHomeNumber;
			}

			set
			{
				SetProperty(ref setPreferenceHomeNumber, value);
			}
		}

		public string SetPreferenceWorkNumber
		{
			get
			{
				return setPreferenceWorkNumber;
			}

			set
			{
				SetProperty(ref setPreferenceWorkNumber, value);
			}
		}
		public LegacyPhoneNumberInfo SelectedUnplannedOutageNumber
		{
			get
			{
				return selectedUnplannedOutageNumber;
			}

			set
			{
				// Only a real change to a non-null number updates the picker title (the raw
				// number) and the contact type. Setting null leaves both as they were, so
				// ResetContents sets the contact type itself.
				if (SetProperty(ref selectedUnplannedOutageNumber, value))
				{
					if (value != null)
					{
						UnplannedOutagePhoneTypePickerTitle = SelectedUnplannedOutageNumber.Number;
						SetContactType(value?.Number);
					}
				}
			}
		}

		public string UnplannedOutagePhoneTypePickerTitle
		{
			get
			{
				return unplannedOutagePhoneTypePickerTitle;
			}

			set
			{
				SetProperty(ref unplannedOutagePhoneTypePickerTitle, value);
			}
		}

		public string SelectedUnplannedOutageContactType
		{
			get
			{
				return selectedUnplannedOutageContactType;
			}

			set
			{
				SetProperty(ref selectedUnplannedOutageContactType, value);
			}
		}

		public string AccountsServiceSMSTermsAcceptedDate
		{
			get
			{
				return accountsServiceSMSTermsAcceptedDate;
			}

			set
			{
				SetProperty(ref accountsServiceSMSTermsAcceptedDate, value);
			}
		}

		public bool IsTermsAndConditionPopUpVisible
		{
			get
			{
				return isTermsAndConditionPopUpVisible;
			}

			set
			{
				SetProperty(ref isTermsAndConditionPopUpVisible, value);
			}
		}
		public string TermsAndConditionsTitle
		{
			get
			{
				return termsAndConditionsTitle;
			}

			set
			{
				SetProperty(ref termsAndConditionsTitle, value);
			}
		}

		public string TermsAndConditionsMessage
		{
			get
			{
				return termsAndConditionsMessage;
			}

			set
			{
				SetProperty(ref termsAndConditionsMessage, value);
			}
		}

		public string TermsAndConditionsPostiveButtonTitle
		{
			get
			{
				return termsAndConditionsPostiveButtonTitle;
			}

			set
			{
				SetProperty(ref termsAndConditionsPostiveButtonTitle, value);
			}
		}

		public string TermsAndConditionsNegativeButtonTitle
		{
			get
			{
				return termsAndConditionsNegativeButtonTitle;
			}

			set
			{
				SetProperty(ref termsAndConditionsNegativeButtonTitle, value);
			}
		}

		public TermsAndConditionsType CurrentTermsAndConditionsType
		{
			get
			{
				return currentTermsAndConditionsType;
			}

			set
			{
				SetProperty(ref currentTermsAndConditionsType, value);
			}
		}


		#endregion


		#region ICommands

		/// <summary>
		/// Each command is wired in the constructor to the method of matching purpose.
		/// TapAddedContact receives the tapped list item as its parameter.
		/// </summary>
		public RelayCommand TapAddCustomerContact { get; set; }

		public RelayCommand NextBtnTapped { get; set; }

		public RelayCommand SaveForLaterCommand { get; set; }

		public RelayCommand ValidateFirstNameChangedEditingCommand { get; set; }

		public RelayCommand ValidateLastNameChangedEditingCommand { get; set; }

		public RelayCommand ValidateEmailEditingCommand { get; set; }

		public RelayCommand ValidateEmailEditingCompletedCommand { get; set; }

		public RelayCommand ValidateConfirmEmailCommand { get; set; }

		public RelayCommand ValidatePhoneTypeCommand { get; set; }

		public RelayCommand ValidateRelationshipCommand { get; set; }

		public RelayCommand ValidatePhoneNumberCommand { get; set; }

		public RelayCommand ValidatePhoneNumberExtensionCommand { get; set; }

		public RelayCommand<object> TapAddedContact { get; set; }
		#endregion
		/// <summary>
		/// Builds all commands, loads the static phone type and relationship lists, and starts the
		/// call-me contact type at "none". SitecoreContent stays null when App.SitecoreContent is
		/// null.
		/// </summary>
		public StartServiceAccountAdditionsViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, ICustomerService customerService) : base(navigationService, dialogService)
		{
			this.customerService = customerService;

			this.TapAddCustomerContact = new RelayCommand(() =>
			{
				ExecuteTapAddCustomerContact();
			});

			this.NextBtnTapped = new RelayCommand(async () =>
			{
				await ExecuteNextBtnTappedAsync();
			});

			this.SaveForLaterCommand = new RelayCommand(async () =>
			{
				await ExecuteSaveForLaterAsync();
			});

			this.ValidateFirstNameChangedEditingCommand = new RelayCommand(() =>
			{
				OnFirstNameEditCompleted();
			});

			this.ValidateLastNameChangedEditingCommand = new RelayCommand(() =>
			{
				OnLastNameEditCompleted();
			});

			this.ValidateEmailEditingCommand = new RelayCommand(() =>
			{
				OnEmailEditing();
			});

			this.ValidateEmailEditingCompletedCommand = new RelayCommand(() =>
			{
				OnEmailEditCompleted();
			});

			this.ValidateConfirmEmailCommand = new RelayCommand(() =>
			{
				OnConfirmEmailEditing();
			});

			this.ValidatePhoneTypeCommand = new RelayCommand(() =>
			{
				OnPhoneTypeSelected();
			});

			this.ValidateRelationshipCommand = new RelayCommand(() =>
			{
				OnRelationshipSelected();
			});

			this.ValidatePhoneNumberCommand = new RelayCommand(() =>
			{
				OnPhoneNumberEditing();
			});

			this.ValidatePhoneNumberExtensionCommand = new RelayCommand(() =>
			{
				OnPhoneNumberExtensionEditing();
			});

			this.TapAddedContact = new RelayCommand<object>((obj) =>
			{
				OnTapAddedContact(obj);
			});

			// Relationship and RelationshipValue come from separate loaders and must keep matching
			// order, because the request maps one to the other by index.
			PhoneTypesList = StaticContentLoader.LoadPhoneNumberTypes();
			Relationship = StaticContentLoader.LoadRelationship();
			RelationshipValue = StaticContentLoader.RelationshipValue();
			this.SelectedUnplannedOutageContactType = "none";

			this.SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
		}
		#region Methods

		#region Validation Methods
		public void OnFirstNameEditCompleted()
		{
			// The required rule is added when exactly one character is present, that is, on the
			// first keystroke. The type check keeps later one-character states from adding a
			// second copy.
			if (FirstName.Value.Length == 1 && !IsFirstNameLengthValidationRuleAdded())
				AddValidationRulesToFirstName();

			// Validation runs on every edit, so an emptied field fails once the required rule
			// exists.
			firstName.Validate();
			UpdateStatusOfAddContactButton();
		}

		public void AddValidationRulesToFirstName()
		{
			AddIsNullOrEmptyRule(FirstName, "First Name is required");
		}

		public bool IsFirstNameLengthValidationRuleAdded()
		{
			// Detection is by exact runtime type of the aliased IsNotNullOrEmptyRule<string>, so a
			// subclass of that rule would not count.
			return firstName.Validations.ToList().Find(q => q.GetType() == typeof(IsNotNullOrEmptyRule)) != null;
		}

		public void OnLastNameEditCompleted()
		{
			if (LastName.Value.Length == 1 && !IsLastNameLengthValidationRuleAdded())
				AddValidationRulesToLastName();

			lastName.Validate();
			UpdateStatusOfAddContactButton();
		}

		public void AddValidationRulesToLastName()
		{
			AddIsNullOrEmptyRule(LastName, "Last Name is required");
		}

		public bool IsLastNameLengthValidationRuleAdded()
		{
			// Same exact-type lookup as for the first name, applied to the last name's rules.
			return lastName.Validations.ToList().Find(q => q.GetType() == typeof(IsNotNullOrEmptyRule)) != null;
		}



		public void AddValidationRulesToEmail()
		{
			AddIsNullOrEmptyRule(Email, Constants.EmailRequiredMessage);
			AddRegexPatternMatchRule(Email, Constants.EmailValidationErrorMessage, "^([a-zA-Z0-9_\\-\\.]+)@([a-zA-Z0-9_\\-\\.]+)\\.([a-zA-Z]{2,5})$");
		}

		/// <summary>
		/// The confirm rule captures Email.Value at the moment it is added. OnEmailEditCompleted
		/// refreshes that captured value whenever the email becomes valid.
		/// </summary>
		public void AddValidationRuleToConfirmEmail()
		{
			AddIsNullOrEmptyRule(ConfirmEmail, Constants.EmailRequiredMessage);
			confirmEmail.Validations.Add(new ConfirmEmailValidationRule<string>
			{
				ValidationMessage = Constants.ConfirmEmailValidationErrorMessage,
				ReferenceFieldValue = Email.Value
			});
		}

		public void OnEmailEditing()
		{
			// A field never typed into has a null value; it is left unvalidated so no error shows
			// yet.
			if (email.Value == null) return;

			// Rules are attached only while the list is empty, so repeated edits do not stack
			// duplicates.
			if (!string.IsNullOrEmpty(Email.Value) && Email.Validations.Count == 0)
				AddValidationRulesToEmail();

			this.email.Value = this.email.Value.Trim();
			this.email.Validate();
			UpdateStatusOfAddContactButton();
		}

		public void OnEmailEditCompleted()
		{
			// Only a valid email is copied into the confirm rule as its reference. A confirm field
			// filled in first is then rechecked against the final email.
			if (email.IsValid == true)
			{
				((ConfirmEmailValidationRule<string>)this.confirmEmail.Validations.FirstOrDefault(q => q.GetType() == typeof(ConfirmEmailValidationRule<string>))).ReferenceFieldValue = email.Value;
				this.confirmEmail.Validate();
			}

			UpdateStatusOfAddContactButton();
		}

		public void OnConfirmEmailEditing()
		{
			// Mirrors OnEmailEditing, but the confirm value is not trimmed before it is compared
			// with the email.
			if (confirmEmail.Value == null) return;

			if (!string.IsNullOrEmpty(ConfirmEmail.Value) && ConfirmEmail.Validations.Count == 0)
				AddValidationRuleToConfirmEmail();

			this.confirmEmail.Validate();
			UpdateStatusOfAddContactButton();
		}

		public void OnPhoneTypeSelected()
		{
			// This checks the wrapper object, not its value. A null selection still reaches
			// Validate once rules exist.
			if (SelectedPhoneType == null) return;

			if (!string.IsNullOrEmpty(SelectedPhoneType.Value) && SelectedPhoneType.Validations.Count == 0)
				AddValidationRulesToPhoneType();

			this.SelectedPhoneType.Validate();
			UpdateStatusOfAddContactButton();
		}

		public void AddValidationRulesToPhoneType()
		{
			AddIsNullOrEmptyRule(SelectedPhoneType, Constants.PhoneTypeRequiredMessage);
		}

		public void OnRelationshipSelected()
		{
			if (SelectedRelationship == null) return;

			// Rules are added lazily on the first non-empty selection, in the same way as for
			// phone type.
			if (!string.IsNullOrEmpty(SelectedRelationship.Value) && SelectedRelationship.Validations.Count == 0)
				AddValidationRulesToRelationship();

			this.SelectedRelationship.Validate();
			UpdateStatusOfAddContactButton();
		}

		public void AddValidationRulesToRelationship()
		{
			AddIsNullOrEmptyRule(SelectedRelationship, "Relationship is required");
		}

		public void OnPhoneNumberEditing()
		{
			// An untouched phone field is skipped, so no required-field error appears before the
			// user types.
			if (phoneNumber.Value == null) return;

			if (!string.IsNullOrEmpty(PhoneNumber.Value) && PhoneNumber.Validations.Count == 0)
				AddValidationRulesToPhoneNumber();

			this.PhoneNumber.Validate();
			// An untouched extension is set to empty text and validated here. IsAllFieldsValid
			// also requires the extension to be valid, so a user who never types an extension can
			// still enable the add button.
			if (PhoneNumberExtension.Value == null)
			{
				this.PhoneNumberExtension.Value = string.Empty;
				this.phoneNumberExtension.Validate();
			}
			UpdateStatusOfAddContactButton();
		}

		public void AddValidationRulesToPhoneNumber()
		{
			// Clearing first makes this method idempotent. It is the only Add method here that
			// clears, so calling it again does not duplicate rules.
			PhoneNumber.Validations.Clear();
			AddIsNullOrEmptyRule(PhoneNumber, Constants.PhoneNumberRequiredMessage);
			PhoneNumber.Validations.Add(new PhoneNumberValidatonRule<string>()
			{
				PhoneNumberLength = Constants.PhoneNumberLength,
				ValidationMessage = Constants.PhoneNumberValidationErrorMessage
			});
		}

		public void OnPhoneNumberExtensionEditing()
		{
			if (PhoneNumberExtension.Value == null) return;

			if (!string.IsNullOrEmpty(PhoneNumberExtension.Value) && PhoneNumberExtension.Validations.Count == 0)
				AddValidationRulesToPhoneNumberExtension();

			this.PhoneNumberExtension.Validate();
			UpdateStatusOfAddContactButton();
		}

		public void AddValidationRulesToPhoneNumberExtension()
		{
			// The pattern accepts digits and whitespace only, and also accepts empty text. Spaces
			// are stripped later in ExecuteTapAddCustomerContact.
			AddRegexPatternMatchRule(PhoneNumberExtension, "Extension must be a number", "^[\\d\\s]*$");

			PhoneNumberExtension.Validations.Add(new RangeValidationRule<string>()
			{
				ValidationMessage = Constants.PhoneNumberExtensionRangeValidationErrorMessage,
				MinimumLength = Constants.PhoneExtenionMinLength,
				MaxLength = Constants.PhoneExtensionMaxLength
			});
		}

		/// <summary>
		/// A generic helper that appends a length range rule with the given bounds and message to
		/// any validatable field.
		/// </summary>
		public void AddRangeValidationRule<T>(ValidatableObject<T> fieldTobeValidated, int minimumLength, int maximumLength, string validationMessage)
		{
			fieldTobeValidated.Validations.Add(new RangeValidationRule<T>()
			{
				MinimumLength = minimumLength,
				MaxLength = maximumLength,
				ValidationMessage = validationMessage
			});
		}

		public void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
		{
			fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule()
			{
				ValidationMessage = validationMessage
			});
		}

		public void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string regexPatternToBeMatched)
		{
			fieldToBeValidated.Validations.Add(new RegexPatternMatchRule<string>()
			{
				ValidationMessage = validationMessage,
				RegexPatternTobeMatched = regexPatternToBeMatched
			});
		}

		public void UpdateStatusOfAddContactButton()
		{
			// The button state is toggled only when it disagrees with the current validity, so it
			// always ends up equal to IsAllFieldsValid().
			if (CanEnableAddContactButton != IsAllFieldsValid())
				CanEnableAddContactButton = !CanEnableAddContactButton;
		}

		/// <summary>
		/// All eight validated fields must report valid. MiddleName is a plain string with no rules
		/// and does not take part.
		/// </summary>
		public bool IsAllFieldsValid()
		{
			if (FirstName.IsValid == true
				&& LastName.IsValid == true
				&& Email.IsValid == true
				&& ConfirmEmail.IsValid == true
				&& SelectedPhoneType.IsValid == true
				&& PhoneNumber.IsValid == true
				&& SelectedRelationship.IsValid == true
				&& PhoneNumberExtension.IsValid == true)
				return true;
			else return false;
		}

		public PhoneType GetPhoneType()
		{
			PhoneType phoneType = PhoneType.NONE;
			try
			{
				// IndexOf returns -1 for a value not in the list, and no case matches, so
				// phoneType stays NONE. Indexes above 2 also give NONE.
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
				App.Telemetry.Error(ex, this.GetType(), nameof(GetPhoneType));
			}

			return phoneType;
		}

		/// <summary>
		/// Restores the screen to its defaults. Each field gets a fresh wrapper with its full rule
		/// set attached right away, the lists are cleared, and the toggles are set to fixed
		/// defaults. The guard flag keeps the SMS setters quiet: without it, SMSUnplannedOutage =
		/// true with the just-cleared mobile number would raise the missing-number alert.
		/// </summary>
		public void ResetContents()
		{
			this.isResetContentExecuting = true;

			try
			{
				FirstName = new ValidatableObject<string>();
				AddValidationRulesToFirstName();
				MiddleName = string.Empty;
				LastName = new ValidatableObject<string>();
				AddValidationRulesToLastName();
				Email = new ValidatableObject<string>();
				AddValidationRulesToEmail();
				ConfirmEmail = new ValidatableObject<string>();
				AddValidationRuleToConfirmEmail();
				SelectedPhoneType = new ValidatableObject<string>();
				AddValidationRulesToPhoneType();
				PhoneNumber = new ValidatableObject<string>();
				AddValidationRulesToPhoneNumber();
				PhoneNumberExtension = new ValidatableObject<string>();
				AddValidationRulesToPhoneNumberExtension();
				SelectedRelationship = new ValidatableObject<string>();
				AddValidationRulesToRelationship();
				AddedContactCustomerList.Clear();
				IsAddedCustomerVisible = false;
				IsMiddleNameFieldEdited = false;
				SetPreferenceEmail = string.Empty;
				SetPreferenceMobileNumber = string.Empty;
				// This assigns the backing field directly, so no change notification is raised for
				// the home number.
				setPreferenceHomeNumber = string.Empty;
				this.SelectedUnplannedOutageNumber = null;
				SelectedUnplannedOutageContactType = "none";
				this.UnplannedOutageCallMeNumbers.Clear();
				this.notificationPreference.Clear();
				MeterAccess = string.Empty;
				this.EmailUnplannedOutage = true;
				this.SMSUnplannedOutage = true;
				this.CallMeUnplannedOutage = true;
				this.DNDUnplannedOutage = false;
				this.SMSAccountService = true;
				this.DNDAccountService = false;
				this.EmailPromotionUpdates = true;
				// Paper is set before e-billing. The paper setter's check already clears
				// e-billing, and the next line then confirms false.
				this.IsPaperBillingSelected = true;
				this.IsEbillingSelected = false;
				this.IsMeterAccessVisible = true;
				this.IsTermsAndConditionPopUpVisible = false;
			}
			catch (Exception ex)
			{
				this.isResetContentExecuting = false;
				App.Telemetry.Error(ex, this.GetType(), nameof(this.ResetContents));

			}
			finally
			{
				// Runs on both success and failure, so the guard flag never stays raised after a
				// reset.
				this.isResetContentExecuting = false;
			}
		}
		#endregion

		#region Tap Methods
		/// <summary>
		/// When all fields are valid, the method builds an AuthorizedContactRequest, appends it,
		/// resizes the list and clears the form with rules reattached. Otherwise it validates the
		/// fields so their errors show. The extension is not among them, because its empty default
		/// is filled in elsewhere.
		/// </summary>
		public void ExecuteTapAddCustomerContact()
		{
			try
			{
				if (IsAllFieldsValid())
				{
					if (PhoneNumberExtension.Value == null) { PhoneNumberExtension.Value = string.Empty; }
					// The mailing address is copied from StartServiceManager when one exists, with
					// skipDqm set and the service start date as valid_from_date. Otherwise an
					// empty Address is sent.
					Address address = new Address();
					if (StartServiceManager.Instance.MailingAddress != null)
					{
						address.line_1 = StartServiceManager.Instance.MailingAddress.line_1;
						address.line_2 = StartServiceManager.Instance.MailingAddress.line_2;
						address.postal_code = StartServiceManager.Instance.MailingAddress.postal_code;
						address.skipDqm = true;
						address.state = StartServiceManager.Instance.MailingAddress.state;
						address.valid_from_date = StartServiceManager.Instance.StartDate.ToString();
						address.city = StartServiceManager.Instance.MailingAddress.city;
						address.country = StartServiceManager.Instance.MailingAddress.country;
					}

					// Spaces the extension pattern allowed are removed before sending, so "12 34"
					// becomes "1234".
					PhoneNumberExtension.Value = PhoneNumberExtension.Value.Replace(" ", "");

					// The phone number is reduced to digits. The relationship text is mapped
					// through the parallel list, so a selection missing from Relationship would
					// give index -1 and land in the catch block.
					AuthorizedContactRequest authorizedCustomer = new AuthorizedContactRequest()
					{
						authorizedContact = new AuthorizedContact()
						{
							firstName = FirstName.Value,
							middleName = MiddleName,
							lastName = LastName.Value,
							email = Email.Value,
							phone = new PhoneInfo
							{
								type = SelectedPhoneType.Value,
								number = RegexPatternChecker.GetDigitsFromString(PhoneNumber.Value),
								extension = PhoneNumberExtension.Value
							},
							relationshipcategory = RelationshipValue[Relationship.IndexOf(SelectedRelationship.Value)],
							addressType = AddressType.uSStandard.ToString(),
							partnerCategory = PartnerCategory.residential.ToString(),
							address = address
						},
						fullName = FirstName.Value + " " + LastName.Value
					};
					AddedContactCustomerList.Add(authorizedCustomer);


					if (AddedContactCustomerList.Count > 0)
					{
						// The height must be recomputed after the add so the list view grows by
						// one row.
						CalculateListViewHeight();
						IsAddedCustomerVisible = true;

						FirstName = new ValidatableObject<string>();
						AddValidationRulesToFirstName();
						MiddleName = string.Empty;
						IsMiddleNameFieldEdited = false;
						LastName = new ValidatableObject<string>();
						AddValidationRulesToLastName();
						Email = new ValidatableObject<string>();
						AddValidationRulesToEmail();
						ConfirmEmail = new ValidatableObject<string>();
						AddValidationRuleToConfirmEmail();
						SelectedPhoneType = new ValidatableObject<string>();
						AddValidationRulesToPhoneType();
						PhoneNumber = new ValidatableObject<string>();
						AddValidationRulesToPhoneNumber();
						PhoneNumberExtension = new ValidatableObject<string>();
						AddValidationRulesToPhoneNumberExtension();
						SelectedRelationship = new ValidatableObject<string>();
						AddValidationRulesToRelationship();

						// The fresh fields have not been validated yet, so the button is disabled
						// directly instead of through UpdateStatusOfAddContactButton.
						CanEnableAddContactButton = false;

					}
					else IsAddedCustomerVisible = false;
				}
				else
				{
					// Validating each field surfaces its error message under the control even when
					// the user never edited that field.
					FirstName.Validate();
					LastName.Validate();
					Email.Validate();
					ConfirmEmail.Validate();
					PhoneNumber.Validate();
					SelectedPhoneType.Validate();
					SelectedRelationship.Validate();
				}
			}
			catch (Exception ex)
			{
				App.Telemetry.Error(ex, this.GetType(), nameof(this.ExecuteTapAddCustomerContact));
			}
		}

		public void CalculateListViewHeight()
		{
			try
			{
				// Height is count times the fixed row height, so three contacts give 3 ×
				// AddedContactsListViewHeight. An empty list gives 0.
				ListViewHeight = AddedContactCustomerList.Count * Constants.AddedContactsListViewHeight;
			}
			catch (Exception ex)
			{
				App.Telemetry.Error(ex, this.GetType(), nameof(this.CalculateListViewHeight));
			}
		}

		/// <summary>
		/// Requires network access; without it, an alert is shown and nothing is loaded. It fetches
		/// the profile, merges phone numbers, fills the per-type preference numbers and picks a
		/// default call-me number. It then switches off toggles whose contact is missing. The
		/// finally block always clears the activity indicator, including after the early return.
		/// </summary>
		public async Task SetPreferenceContactValuesAsync()
		{
			try
			{
				this.IsActivityInProgress = true;

				if (!NetworkHelper.hasNetworkAccess())
				{
					await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter, null);
					return;
				}

				this.CurrentProfile = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, true);

				this.SetPreferenceEmail = StartServiceManager.Instance.ResidentialInformation.EmailAddress;

				//For the Call Me In The Event edit radio list and SMS-Unplanned Outage Text edit radio list ,
				//Need to show all the phone numbers  present on the account (in drop down list)
				//Need to get the numbers from both profile endpoint and customer application endpoint to account for newly added numbers
				UnplannedOutageCallMeNumbers.Clear();
				List<LegacyPhoneNumberInfo> profileNumberList = this.CurrentProfile.PhoneNumbers;
				LegacyPhoneNumberInfo phoneNumberToBeRemoved;

				if (StartServiceManager.Instance.ResidentialInformation.Phones != null)
				{
					try
					{
						foreach (PhoneNumberInfo phoneNumber in StartServiceManager.Instance.ResidentialInformation.Phones)
						{
							// Location codes are compared upper-cased. A profile entry with the
							// same code as an application phone is replaced by the application's
							// number, and unmatched application phones are appended. For example,
							// profile HOME 111 plus application "home" 222 leaves one HOME entry
							// with 222, now at the end of the list.
							phoneNumberToBeRemoved = profileNumberList.Find(q => q.LocationCode == phoneNumber.type.ToUpper());
							if (phoneNumberToBeRemoved != null)
							{
								profileNumberList.Remove(phoneNumberToBeRemoved);
								profileNumberList.Add(new LegacyPhoneNumberInfo()
								{
									LocationCode = phoneNumber.type.ToUpper(),
									Number = phoneNumber.number,
									Extension = phoneNumber.extension
								});
							}
							else
							{
								profileNumberList.Add(new LegacyPhoneNumberInfo()
								{
									LocationCode = phoneNumber.type.ToUpper(),
									Number = phoneNumber.number,
									Extension = phoneNumber.extension
								});
							}
						}
					}
					catch (Exception ex)
					{
						App.Telemetry.Error(ex, this.GetType(), nameof(SetPreferenceContactValuesAsync));
					}
				}

				// All three are cleared first. When the list holds several entries of one type,
				// the last one seen wins.
				SetPreferenceMobileNumber = SetPreferenceWorkNumber = SetPreferenceHomeNumber = string.Empty;
				foreach (LegacyPhoneNumberInfo profilePhoneNumber in profileNumberList)
				{
					switch (GetPhoneTypeEnumFromLocationCode(profilePhoneNumber.LocationCode))
					{
						case PhoneType.HOME:
							SetPreferenceHomeNumber = RegexPatternChecker.GetDigitsFromString(profilePhoneNumber.Number);
							break;

						case PhoneType.CELL:
							SetPreferenceMobileNumber = RegexPatternChecker.GetDigitsFromString(profilePhoneNumber.Number);
							break;

						case PhoneType.WORK:
							SetPreferenceWorkNumber = RegexPatternChecker.GetDigitsFromString(profilePhoneNumber.Number);
							break;
					}
				}

				// A new collection is assigned instead of refilling the cleared one, so bindings
				// receive a property change for the whole list.
				this.UnplannedOutageCallMeNumbers = new ObservableCollection<LegacyPhoneNumberInfo>(profileNumberList);

				// The default call-me number is chosen in the order home, then mobile, then work;
				// the first type with a number is used. The setter then derives the contact type.
				if (!string.IsNullOrEmpty(SetPreferenceHomeNumber))
				{
					this.SelectedUnplannedOutageNumber = profileNumberList.Find(q => GetPhoneTypeEnumFromLocationCode(q.LocationCode) == PhoneType.HOME);
				}
				else if (!string.IsNullOrEmpty(SetPreferenceMobileNumber))
				{
					this.SelectedUnplannedOutageNumber = profileNumberList.Find(q => GetPhoneTypeEnumFromLocationCode(q.LocationCode) == PhoneType.CELL);
				}
				else if (!string.IsNullOrEmpty(SetPreferenceWorkNumber))
				{
					this.SelectedUnplannedOutageNumber = profileNumberList.Find(q => GetPhoneTypeEnumFromLocationCode(q.LocationCode) == PhoneType.WORK);
				}

				if (string.IsNullOrEmpty(SetPreferenceMobileNumber))
				{
					// With no mobile number both SMS toggles are forced off. Setting false never
					// triggers the setters' alert or popup.
					this.SMSAccountService = false;
					this.SMSUnplannedOutage = false;
				}

				// Call-me is switched off when no default number could be selected.
				if (string.IsNullOrEmpty(SelectedUnplannedOutageNumber?.Number))
				{
					this.CallMeUnplannedOutage = false;
				}

				if (string.IsNullOrEmpty(SetPreferenceEmail))
				{
					this.EmailUnplannedOutage = false;
					this.EmailPromotionUpdates = false;
				}
			}
			catch (HttpRequestExceptionEx ex)
			{
				this.IsActivityInProgress = false;
				App.Telemetry.Error(ex, this.GetType(), nameof(this.SetPreferenceContactValuesAsync));
			}
			catch (Exception ex)
			{
				this.IsActivityInProgress = false;
				App.Telemetry.Error(ex, this.GetType(), nameof(this.SetPreferenceContactValuesAsync));
			}
			finally
			{
				this.IsActivityInProgress = false;
			}
		}

		public PhoneType GetPhoneTypeEnumFromLocationCode(string locationCode)
		{
			try
			{
				if (string.IsNullOrEmpty(locationCode))
				{
					return PhoneType.NONE;
				}
				// Enum.Parse here is case-sensitive, which is why the phone location codes are
				// upper-cased before they are stored. An unknown code throws, is logged, and
				// yields NONE.
				return (PhoneType)Enum.Parse(typeof(PhoneType), locationCode);
			}
			catch (Exception ex)
			{
				App.Telemetry.Error(ex, this.GetType(), nameof(this.GetPhoneTypeEnumFromLocationCode));
			}
			return PhoneType.NONE;
		}

		public async Task ExecuteNextBtnTappedAsync()
		{
			await this.OnDoneAsync(false);
		}
		public async Task ExecuteSaveForLaterAsync()
		{
			await this.OnDoneAsync(true);
		}

		/// <summary>
		/// Rebuilds notificationPreference from the current toggles as three sets: UOUTAGE with
		/// EMAIL, SMS and CALLME entries, ACCTSERV with one SMS entry, and PROMO with one EMAIL
		/// entry. It stores them with the contacts, meter access, profile and billing flags in
		/// StartServiceManager, then navigates to the summary or saves a draft. Any exception is
		/// logged and no navigation happens.
		/// </summary>
		public async Task OnDoneAsync(bool IsSaveForLaterButtonClicked)
		{
			try
			{
				notificationPreference.Clear();
				NotificationPreferenceSet unplannedOutageSet = new NotificationPreferenceSet();
				NotificationPreferenceSet accountsServiceSet = new NotificationPreferenceSet();
				NotificationPreferenceSet promoSet = new NotificationPreferenceSet();

				//Start-Unplanned Outage Category
				string lastUpdated = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
				// The do-not-disturb window runs from 22:00 today to 07:00 tomorrow. Its strings
				// stay empty unless do-not-disturb is on, so a disabled window is sent as empty
				// text, not as times.
				DateTime dNDStartTime = DateTime.Today.AddHours(22);
				DateTime dNDEndTime = DateTime.Today.AddDays(1).AddHours(7);
				string dNDStartTimeString = string.Empty;
				string dNDEndTimeString = string.Empty;

				if (this.DNDUnplannedOutage)
				{
					dNDStartTimeString = dNDStartTime.ToString("yyyy-MM-ddTHH:mm:sszzz");
					dNDEndTimeString = dNDEndTime.ToString("yyyy-MM-ddTHH:mm:sszzz");
				}

				List<NotificationPreference> unplannedOutagePreferenceList = new List<NotificationPreference>();
				unplannedOutageSet.preferenceType = "UOUTAGE";

				unplannedOutagePreferenceList.Add(new NotificationPreference()
				{

					category = "UOUTAGE",
					subCategory = "UOUTAGE",
					preferenceType = "UOUTAGE",
					channel = "EMAIL",
					contactType = "none",
					contactFrequency = 0,
					contactValue = this.SetPreferenceEmail,
					isSubscribed = this.emailUnplannedOutage,
					lastUpdated = lastUpdated,
					sourceSystem = NotificationSourceSystem.SiteCore.ToString(),
					sapId = null,
					primaryBpId = 0


				});

				unplannedOutagePreferenceList.Add(new NotificationPreference()
				{
					category = "UOUTAGE",
					subCategory = "UOUTAGE",
					preferenceType = "UOUTAGE",
					channel = "SMS",
					contactType = "mobile",
					contactFrequency = 0,
					contactValue = this.SetPreferenceMobileNumber,
					isSubscribed = this.sMSUnplannedOutage,
					doNotDisturb = this.DNDUnplannedOutage,
					doNotDisturbStart = dNDStartTimeString,
					doNotDisturbEnd = dNDEndTimeString,
					lastUpdated = lastUpdated,
					sourceSystem = NotificationSourceSystem.SiteCore.ToString(),
					sapId = null,
					primaryBpId = 0
				});

				// The call-me entry takes its contact type and number from the selected call-me
				// phone. The number is null when none is selected.
				unplannedOutagePreferenceList.Add(new NotificationPreference()
				{
					category = "UOUTAGE",
					subCategory = "UOUTAGE",
					preferenceType = "UOUTAGE",
					channel = "CALLME",
					contactType = this.SelectedUnplannedOutageContactType,
					contactFrequency = 0,
					contactValue = SelectedUnplannedOutageNumber?.Number,
					isSubscribed = this.callMeUnplannedOutage,
					doNotDisturb = this.DNDUnplannedOutage,
					doNotDisturbStart = dNDStartTimeString,
					doNotDisturbEnd = dNDEndTimeString,
					lastUpdated = lastUpdated,
					sourceSystem = NotificationSourceSystem.SiteCore.ToString(),
					sapId = null,
					primaryBpId = 0
				});

				unplannedOutageSet.preferences = unplannedOutagePreferenceList;
				notificationPreference.Add(unplannedOutageSet);
				//End- Unplanned Outage Category

				//Start - Accounts Service
				DateTime SPhSGStartTime = DateTime.Today.AddHours(22);
				DateTime SPhSGEndTime = DateTime.Today.AddDays(1).AddHours(7);
				string SPhSGStartTimeString = string.Empty;
				string SPhSGEndTimeString = string.Empty;

				if (this.DNDAccountService)
				{
					SPhSGStartTimeString = SPhSGStartTime.ToString("yyyy-MM-ddTHH:mm:sszzz");
					SPhSGEndTimeString = SPhSGEndTime.ToString("yyyy-MM-ddTHH:mm:sszzz");
				}


				List<NotificationPreference> AccountsServicePreferenceList = new List<NotificationPreference>();
				accountsServiceSet.preferenceType = "ACCTSERV";

				AccountsServicePreferenceList.Add(new NotificationPreference()
				{
					category = "ACCTSERV",
					subCategory = "ACCTSERV",
					preferenceType = "ACCTSERV",
					channel = "SMS",
					contactType = "mobile",
					contactFrequency = 0,
					contactValue = SetPreferenceMobileNumber,
					isSubscribed = this.SMSAccountService,
					termsAcceptedDate = this.AccountsServiceSMSTermsAcceptedDate,
					doNotDisturb = this.DNDAccountService,
					doNotDisturbStart = SPhSGStartTimeString,
					doNotDisturbEnd = SPhSGEndTimeString,
					lastUpdated = lastUpdated,
					sourceSystem = NotificationSourceSystem.SiteCore.ToString(),
					sapId = null,
					primaryBpId = 0
				});

				accountsServiceSet.preferences = AccountsServicePreferenceList;
				notificationPreference.Add(accountsServiceSet);
				//End - Accounts Service


				//Start - Promo and Updates
				List<NotificationPreference> promoPreferencelist = new List<NotificationPreference>();
				promoSet.preferenceType = "PROMO";

				promoPreferencelist.Add(new NotificationPreference()
				{
					category = "PROMO",
					subCategory = "PROMO",
					preferenceType = "PROMO",
					channel = "EMAIL",
					contactType = "none",
					contactFrequency = 0,
					contactValue = setPreferenceEmail,
					isSubscribed = this.EmailPromotionUpdates,
					lastUpdated = lastUpdated,
					sourceSystem = NotificationSourceSystem.SiteCore.ToString(),
					sapId = null,
					primaryBpId = 0
				});

				promoSet.preferences = promoPreferencelist;
				notificationPreference.Add(promoSet);
				//End - Promo and Updates

				//save data to static class locator
				StartServiceManager.Instance.NotificationPreference = notificationPreference;
				StartServiceManager.Instance.AddedContactCustomerList = this.addedContactCustomerList;
				// The placeholder text "Enter Your Message" is treated as no note and stored as
				// empty text.
				if (this.MeterAccess.Equals("Enter Your Message"))
				{
					this.MeterAccess = string.Empty;
				}

				StartServiceManager.Instance.MeterAccess = this.MeterAccess;
				StartServiceManager.Instance.ProfileInfo = CurrentProfile;

				StartServiceManager.Instance.IsPaperBillingSelected = this.IsPaperBillingSelected;
				StartServiceManager.Instance.IsEbillingSelected = this.IsEbillingSelected;

				// Next goes to the summary page. Save-for-later stores a draft through
				// SaveForLaterAsync.
				if (!IsSaveForLaterButtonClicked)
				{
					await navigationService.NavigateToAsync("StartServiceSummaryPage");
				}
				else
				{
					await SaveForLaterAsync();
				}
			}
			catch (Exception ex)
			{
				App.Telemetry.Error(ex, this.GetType(), nameof(this.OnDoneAsync));
			}
		}


		public async Task SaveForLaterAsync()
		{
			// The activity indicator covers only the draft save. Navigation or the failure alert
			// follows after it is cleared.
			this.IsActivityInProgress = true;
			//Save and Navigate to manage Application screen
			bool boolResult = await ApplicationDraftsHandler.Instance(customerService).SaveForLaterAsync(AnalyticsPageView.StartServiceAccountAdditionsPage.ToString());
			this.IsActivityInProgress = false;
			if (boolResult)
			{
				// On success the app navigates to the manage applications page. On failure it
				// shows a generic retry alert and stays on this page.
				await navigationService.NavigateToAsync("ManageApplicationsPage", true);
			}
			else
			{
				await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.");
			}
		}

		public void SetContactType(string phoneNumber)
		{
			try
			{
				if (!string.IsNullOrEmpty(phoneNumber))
				{
					// Formatting is stripped first, so the number is compared as digits only,
					// the same form the preference numbers hold.
					phoneNumber = RegexPatternChecker.GetDigitsFromString(phoneNumber);
					// Checks run in the order mobile, home, work, so a number shared by two types
					// is labelled by the first match. A non-empty number matching none of them
					// leaves the previous contact type unchanged.
					if (phoneNumber.Equals(this.SetPreferenceMobileNumber))
						this.SelectedUnplannedOutageContactType = "mobile";
					else if (phoneNumber.Equals(SetPreferenceHomeNumber))
						this.SelectedUnplannedOutageContactType = "home";
					else if (phoneNumber.Equals(SetPreferenceWorkNumber))
						this.SelectedUnplannedOutageContactType = "work";
				}
				else
				{
					this.SelectedUnplannedOutageContactType = "none";
				}
			}
			catch (Exception ex)
			{
				App.Telemetry.Error(ex, this.GetType(), nameof(this.SetContactType));
 
			}
		}

		public void OnTapAddedContact(object obj)
		{
			try
			{
				// The parameter is cast to AuthorizedContactRequest; any other type throws and is
				// logged without changing the list.
				var customerItem = (AuthorizedContactRequest)obj;
				foreach (AuthorizedContactRequest customer in AddedContactCustomerList)
				{
					if (customer.Equals(customerItem))
					{
						AddedContactCustomerList.Remove(customer);
						// Breaking right after Remove is required, because continuing a foreach
						// over the modified ObservableCollection would throw.
						break;
					}
				}

				// The height is recomputed only when contacts remain. When the list becomes empty
				// it is hidden instead.
				if (AddedContactCustomerList.Count > 0)
				{
					IsAddedCustomerVisible = true;
					CalculateListViewHeight();
				}
					
				else IsAddedCustomerVisible = false;
			}
			catch (Exception ex)
			{
				App.Telemetry.Error(ex, this.GetType(), nameof(this.OnTapAddedContact));
			}
		}

		public void CheckIsElectricReconnectMeterAccess()
		{
			try
			{
				// The meter access section is shown only for an electric reconnection that carries
				// a fee.
				if (StartServiceManager.Instance.IsElectricReconnectingWithFee)
				{
					IsMeterAccessVisible = true;
				}
				else
				{
					IsMeterAccessVisible = false;
				}
			}
			catch (Exception ex)
			{
				App.Telemetry.Error(ex, this.GetType(), nameof(this.CheckIsElectricReconnectMeterAccess));
			}
		}
		/// <summary>
		/// Keeps at least one billing method selected. The name tells which property just changed,
		/// and turning one method on turns the other off. For example, turning paper on sets
		/// e-billing to false; that setter calls back with "IsEbillingSelected", finds e-billing
		/// off and paper on, and stops. Blank input just forces paper on.
		/// </summary>
		public void CheckStatusOfBillingPreference(string billingType)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(billingType))
				{
					IsPaperBillingSelected = true;
					return;
				}

				if (billingType.Equals("IsPaperBillingSelected"))
				{
					if (IsPaperBillingSelected)
					{
						IsEbillingSelected = false;
					}
				}
				else if (billingType.Equals("IsEbillingSelected"))
				{
					if (IsEbillingSelected)
					{
						IsPaperBillingSelected = false;
					}
				}
				// Both being off, for example after e-billing is unticked, falls back to paper
				// billing.
				if (!IsEbillingSelected && !IsPaperBillingSelected)
				{
					IsPaperBillingSelected = true;
				}
			}
			catch (Exception ex)
			{
				App.Telemetry.Error(ex, this.GetType(), nameof(this.CheckStatusOfBillingPreference));
			}
		}
		#endregion

		/// <summary>
		/// Restores this screen from StartServiceManager after the application is resumed. It reads
		/// back the notification toggles by set type and channel, the meter note, the contact list,
		/// the profile and the billing choice. The guard flag is not raised here, so restoring an
		/// SMS toggle to true runs that setter's checks.
		/// </summary>
		public void IsApplicationResumed()
		{
			if (StartServiceManager.Instance == null) return;

			if (StartServiceManager.Instance.NotificationPreference != null)
			{
				// The stored list object itself becomes this view model's list, so the next
				// OnDoneAsync clears and refills that same object.
				this.notificationPreference = StartServiceManager.Instance.NotificationPreference;
				foreach (NotificationPreferenceSet notificationPreferenecPart in notificationPreference)
				{
					foreach (NotificationPreference preference in notificationPreferenecPart.preferences)
					{
						if (notificationPreferenecPart.preferenceType == "UOUTAGE")
						{
							if (preference.channel == "SMS")
							{
								this.SMSUnplannedOutage = preference.isSubscribed;
								this.DNDUnplannedOutage = preference.doNotDisturb;
							}
							else if (preference.channel == "EMAIL")
								this.EmailUnplannedOutage = preference.isSubscribed;
							else if (preference.channel == "CALLME")
								this.CallMeUnplannedOutage = preference.isSubscribed;
						}
						else if (notificationPreferenecPart.preferenceType == "ACCTSERV")
						{
							if (preference.channel == "SMS")
							{
								this.SMSAccountService = preference.isSubscribed;
								this.DNDAccountService = preference.doNotDisturb;
							}
						}
						else if (notificationPreferenecPart.preferenceType == "PROMO")
						{
							if (preference.channel == "EMAIL")
								this.EmailPromotionUpdates = preference.isSubscribed;
						}
					}
				}
			}

			if (StartServiceManager.Instance.MeterAccess != null)
			{
				this.MeterAccess = StartServiceManager.Instance.MeterAccess;
			}

			if (StartServiceManager.Instance.AddedContactCustomerList != null)
			{
				// After this assignment the view model and StartServiceManager hold the same
				// collection, so later adds and removes appear in both.
				AddedContactCustomerList = StartServiceManager.Instance.AddedContactCustomerList;
				IsAddedCustomerVisible = AddedContactCustomerList != null && AddedContactCustomerList.Count > 0;
				CalculateListViewHeight();
			}

			//get them from cache and store in to local variables
			if (StartServiceManager.Instance.ProfileInfo != null)
			{
				CurrentProfile = StartServiceManager.Instance.ProfileInfo;
			}
			// The accepted flag is set before e-billing is restored, so restoring e-billing as
			// true does not reopen the terms popup.
			this.IsAcceptedEbillingTermsAndConditions = StartServiceManager.Instance.IsEbillingSelected;

			// When neither method was stored, the check with an empty name selects paper billing.
			if (!StartServiceManager.Instance.IsEbillingSelected && !StartServiceManager.Instance.IsPaperBillingSelected)
				CheckStatusOfBillingPreference("");
			else
			{
				// E-billing is restored before paper. With e-billing stored as true, setting paper
				// to false leaves e-billing on. With paper stored as true, the paper setter's
				// check clears e-billing.
				this.IsEbillingSelected = StartServiceManager.Instance.IsEbillingSelected;
				this.IsPaperBillingSelected = StartServiceManager.Instance.IsPaperBillingSelected;
			}
		}
		#endregion
	}
}
