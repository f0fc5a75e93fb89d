using System.Collections.ObjectModel;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http;
using System.Reactive;
using System.Security.Claims;
using System.Text;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.FeatureToggle;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Models.UserPreference;
using DALSALIN.MAUI.Providers;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Services.UserPreference;
using DALSALIN.MAUI.Utilities;
using static DALSALIN.MAUI.Utilities.Constants;
using DALSALIN.MAUI.Validations;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Toggle properties are grouped by the preference type string each setter writes to
    /// CurrentPreferenceType: UOUTAGE, ACCTSERV, PROMO, USGALT and BILLING. In groups with an SMS
    /// toggle, a matching Dnd toggle carries the doNotDisturb flag and a DndEnabled flag tracks
    /// whether that checkbox can be used; in UOUTAGE the Dnd toggle is shared by the SMS and Call
    /// toggles.
    /// </summary>
    public class NotificationsViewModel : ExtendedViewModelBase
    {
        readonly IHelper helper;
        readonly IAccountService accountService;
        readonly IAppManager appManager;
        readonly IOutagesNotificationManager outagesNotificationManager;
        readonly ICustomerService customerService;
        readonly INotificationService notificationService;
        readonly IInteractionRecord interactionRecord;
        readonly IDeviceNotifications deviceNotifications;

        bool isApplyAllPopUpVisible;
        long acconntNmberForServiceCall;
        bool isConfirmationPopUpVisible;
        private const TermsAcceptedStatus TermsAndConditionsStatusAccepted = TermsAcceptedStatus.Accepted;
        public bool IsApplyAllPopUpVisible
        {
            get => isApplyAllPopUpVisible;
            set
            {
                SetProperty(ref isApplyAllPopUpVisible, value);
            }
        }
        /// <summary>
        /// Numeric form of the selected account number, set by ContractAccountSelectionChanged
        /// before preferences load; UpdateAllPreferenceAccountsAsync uses it as the account whose
        /// preference sets are read and copied.
        /// </summary>
        public long AcconntNmberForServiceCall
        {
            get => acconntNmberForServiceCall;
            set
            {
                SetProperty(ref acconntNmberForServiceCall, value);
            }
        }
        public bool IsConfirmationPopUpVisible
        {
            get => isConfirmationPopUpVisible;
            set
            {
                SetProperty(ref isConfirmationPopUpVisible, value);
            }
        }
        /// <summary>
        /// Optional callback invoked after the terms, apply-all and confirmation popups are shown;
        /// the null-conditional calls make an unset value a no-op.
        /// </summary>
        public Action SetPopupSemanticFocus { get; set; }

        /// <summary>
        /// Profile from the last OnLoadInitializerAsync; IsMobileNumberExists reads its phone list,
        /// so before a load completes every SMS toggle treats the customer as having no mobile
        /// number.
        /// </summary>
        public ProfileInfo CurrentProfile { get; set; }

        public ObservableCollection<LegacyPhoneNumberInfo> PhoneNumbers
        {
            get => phoneNumbers;
            set => SetProperty(ref phoneNumbers, value);
        }

        ObservableCollection<LegacyPhoneNumberInfo> phoneNumbers = new ObservableCollection<LegacyPhoneNumberInfo>();
        /// <summary>
        /// Acceptance timestamp set when an SMS or Call toggle is turned on. UpdatePreferencesAsync
        /// copies it onto the next record it sends, together with the accepted status, and then
        /// clears it, so one acceptance is stamped on one update only.
        /// </summary>
        string AcceptedTermsAndConditionsTime;
        /// <summary>
        /// True while OnLoadInitializerAsync runs; it stops the SelectedPhonenumber setter from
        /// turning off the Call toggle and stops IsUsgEmailToggled from opening or closing the
        /// amount editor.
        /// </summary>
        bool isScreenInitializing;

        /// <summary>
        /// When true, toggle setters only change local state and send nothing. GetPreferenceAsync
        /// holds it for the whole load and clears it in finally; ResetPage, ResetSwitch, the
        /// missing-mobile popup callback and the amount-cancel handler also set it around
        /// assignments they must not echo to the server.
        /// </summary>
        public bool ShouldSkipUpdatingToService { get; set; }


        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
        public RelayCommand TapContactInfoCommand { get; set; }
        public RelayCommand ApplyChangesToAllAccountCommand { get; set; }
        public RelayCommand OkApplyAllCommand { get; set; }
        public RelayCommand CancelApplyAllCommand { get; set; }
        public RelayCommand ConfirmationOkCommand { get; set; }
        public RelayCommand EditAmountCommand { get; set; }
        public RelayCommand AmountUpdateCancelButtonClicked { get; set; }
        public RelayCommand AmountUpdateSubmitButtonClicked { get; set; }
        public RelayCommand ValidateAmountEditingCommand { get; set; }


        /// <summary>
        /// Set only for the duration of ResetToggels; setters that test it still run their cascades
        /// and set PreferenceUpdateCount but skip the UpdatePreferencesAsync call.
        /// </summary>
        bool isResetToggles;

        bool isUnEmailToggled;
        /// <summary>
        /// Shows the pattern most toggle setters follow: CurrentPreferenceType is written before
        /// the change check so ResetSwitch knows the group of the last toggle touched; SetProperty
        /// returns true only when the value actually changes, so reassigning the same value sends
        /// nothing; PreferenceUpdateCount is set to 1 so the next successful update writes an
        /// interaction record.
        /// </summary>
        public bool IsUnEmailToggled
        {
            get => isUnEmailToggled;
            set
            {
                CurrentPreferenceType = "UOUTAGE";
                if (SetProperty(ref isUnEmailToggled, value))
                {
                    if (!ShouldSkipUpdatingToService)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                            _ = UpdatePreferencesAsync(value, "EMAIL", "UOUTAGE", false);
                    }
                }
            }
        }

        bool isUnDndEnabled;
        public bool IsUnDndEnabled
        {
            get => isUnDndEnabled;
            set
            {
                SetProperty(ref isUnDndEnabled, value);
            }
        }

        bool isUnSmsToggled;

        /// <summary>
        /// Turning SMS on enables the Dnd checkbox but sends no update here; with a mobile number
        /// on the profile it opens the SMS terms popup and stamps the acceptance time. Turning it
        /// off clears the shared Dnd only when Call is also off, then sends the unsubscribe with
        /// the current Dnd value.
        /// </summary>
        public bool IsUnSmsToggled
        {
            get => isUnSmsToggled;
            set
            {
                CurrentPreferenceType = "UOUTAGE";
                if (SetProperty(ref isUnSmsToggled, value))
                {
                    if (value)
                    {
                        IsUnDndEnabled = true;

                        if (IsMobileNumberExists())
                        {
                            if (!ShouldSkipUpdatingToService)
                            {
                                SetTermsAndConditions(TermsAndConditionsType.NotificationSMS);
                                updateAcceptedTermsAndConditionsTime();
                            }
                        }
                        else
                        {
                            // No mobile number while loading from the server: the toggle is forced
                            // back off (the nested setter call clears Dnd when Call is off and
                            // sends nothing because updates are skipped), then an explicit
                            // unsubscribe is sent even though ShouldSkipUpdatingToService is set.
                            // Outside a load the popup asking for a mobile number is shown
                            // instead.
                            if (ShouldSkipUpdatingToService)
                            {
                                IsUnSmsToggled = false;
                                if (!IsUnCallToggled)
                                    IsUnDndEnabled = false;
                                PreferenceUpdateCount = 1;
                                if (!isResetToggles)
                                    _ = UpdatePreferencesAsync(false, "SMS", "UOUTAGE", false);
                            }
                            else
                                _ = DisplayMobileNumberNeededPopupAsync(true);
                        }
                    }
                    else
                    {
                        if (!IsUnCallToggled)
                        {
                            // Assigning IsUnDndToggled runs its own setter, which, when the value
                            // changes and updates are not skipped, sends CALLME and SMS updates of
                            // its own before the SMS update below.
                            IsUnDndToggled = false;
                            IsUnDndEnabled = false;
                        }

                        if (!ShouldSkipUpdatingToService)
                        {
                            PreferenceUpdateCount = 1;
                            if (!isResetToggles)
                                _ = UpdatePreferencesAsync(value, "SMS", "UOUTAGE", IsUnDndToggled);
                        }
                    }
                }
            }
        }

        bool isUnPushToggled;
        /// <summary>
        /// Push changes in UOUTAGE carry the current shared Dnd value, and UpdatePreferencesAsync
        /// writes it onto the push record's doNotDisturb.
        /// </summary>
        public bool IsUnPushToggled
        {
            get => isUnPushToggled;
            set
            {
                CurrentPreferenceType = "UOUTAGE";
                if (SetProperty(ref isUnPushToggled, value))
                {
                    if (!ShouldSkipUpdatingToService)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                            _ = UpdatePreferencesAsync(IsUnPushToggled, "PUSH", "UOUTAGE", IsUnDndToggled);
                    }
                }
            }
        }

        bool isUnCallToggled;
        public bool IsUnCallToggled
        {
            get => isUnCallToggled;
            set
            {
                CurrentPreferenceType = "UOUTAGE";

                if (SetProperty(ref isUnCallToggled, value))
                {
                    // Turning Call on enables the shared Dnd checkbox and opens the Call terms
                    // popup without sending. No mobile check is made here; UpdatePreferencesAsync
                    // sends the number in SelectedPhonenumber, which may be a home or work number.
                    if (value)
                    {
                        IsUnDndEnabled = true;
                        if (!ShouldSkipUpdatingToService)
                        {
                            SetTermsAndConditions(TermsAndConditionsType.NotificationCallMe);
                            updateAcceptedTermsAndConditionsTime();
                        }
                    }
                    else
                    {
                        if (!IsUnSmsToggled)
                        {
                            IsUnDndEnabled = false;
                            IsUnDndToggled = false;
                        }
                        if (!ShouldSkipUpdatingToService)
                        {
                            PreferenceUpdateCount = 1;
                            if (!isResetToggles)
                                _ = UpdatePreferencesAsync(value, "CALLME", "UOUTAGE", IsUnDndToggled);
                        }
                    }
                }
            }
        }

        bool isUnDndToggled;
        /// <summary>
        /// Dnd in UOUTAGE covers both SMS and Call, so a change sends two updates, one per channel,
        /// each keeping that channel's current subscription so only doNotDisturb changes. Example:
        /// SMS on, Call off and Dnd checked sends CALLME (false, Dnd true) and SMS (true, Dnd
        /// true).
        /// </summary>
        public bool IsUnDndToggled
        {
            get => isUnDndToggled;
            set
            {
                CurrentPreferenceType = "UOUTAGE";
                if (SetProperty(ref isUnDndToggled, value))
                {
                    if (!ShouldSkipUpdatingToService)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                        {
                            _ = UpdatePreferencesAsync(IsUnCallToggled, "CALLME", "UOUTAGE", value);
                            _ = UpdatePreferencesAsync(IsUnSmsToggled, "SMS", "UOUTAGE", value);
                        }
                    }
                }
            }
        }

        bool isAccDndEnabled;
        public bool IsAccDndEnabled
        {
            get => isAccDndEnabled;
            set
            {
                SetProperty(ref isAccDndEnabled, value);
            }
        }

        bool isAccSmsToggled;
        /// <summary>
        /// Same flow as IsUnSmsToggled for the ACCTSERV group, except that Dnd belongs to SMS
        /// alone, so turning SMS off always clears and disables it.
        /// </summary>
        public bool IsAccSmsToggled
        {
            get => isAccSmsToggled;
            set
            {
                CurrentPreferenceType = "ACCTSERV";
                if (SetProperty(ref isAccSmsToggled, value))
                {
                    if (value)
                    {
                        IsAccDndEnabled = true;

                        if (IsMobileNumberExists())
                        {
                            if (!ShouldSkipUpdatingToService)
                            {
                                SetTermsAndConditions(TermsAndConditionsType.NotificationSMS);
                                updateAcceptedTermsAndConditionsTime();
                            }
                        }
                        else
                        {
                            // No mobile number while loading: the toggle is forced off and an
                            // unsubscribe is sent. Outside a load the missing-mobile popup opens,
                            // and its callback turns IsAccSmsToggled off.
                            if (ShouldSkipUpdatingToService)
                            {
                                IsAccSmsToggled = false;
                                PreferenceUpdateCount = 1;
                                if (!isResetToggles)
                                    _ = UpdatePreferencesAsync(false, "SMS", "ACCTSERV", false);
                            }
                            else
                                _ = DisplayMobileNumberNeededPopupAsync(false);
                        }
                    }
                    else
                    {
                        if (!ShouldSkipUpdatingToService)
                        {
                            PreferenceUpdateCount = 1;
                            if (!isResetToggles)
                                _ = UpdatePreferencesAsync(false, "SMS", "ACCTSERV", false);
                        }

                        // Dnd is cleared after the unsubscribe has been started; if it was
                        // checked, its setter sends another SMS update with Dnd false when updates
                        // are not skipped.
                        IsAccDndToggled = false;
                        IsAccDndEnabled = false;
                    }
                }
            }
        }

        bool isAccPushToggled;
        /// <summary>
        /// Passes false for Dnd, so a push change clears doNotDisturb on the push record.
        /// </summary>
        public bool IsAccPushToggled
        {
            get => isAccPushToggled;
            set
            {
                CurrentPreferenceType = "ACCTSERV";
                if (SetProperty(ref isAccPushToggled, value))
                {
                    if (!ShouldSkipUpdatingToService)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                            _ = UpdatePreferencesAsync(IsAccPushToggled, "PUSH", "ACCTSERV", false);
                    }
                }
            }
        }

        bool isAccDndToggled;
        /// <summary>
        /// Dnd changes are sent as an SMS update carrying the current SMS subscription, since this
        /// group keeps doNotDisturb on the SMS record.
        /// </summary>
        public bool IsAccDndToggled
        {
            get => isAccDndToggled;
            set
            {
                CurrentPreferenceType = "ACCTSERV";
                if (SetProperty(ref isAccDndToggled, value))
                {
                    if (!ShouldSkipUpdatingToService)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                            _ = UpdatePreferencesAsync(IsAccSmsToggled, "SMS", "ACCTSERV", value);
                    }
                }
            }
        }
        bool isPromoEmailToggled;
        /// <summary>
        /// Promo has a single email channel and no Dnd; the change is sent with Dnd false.
        /// </summary>
        public bool IsPromoEmailToggled
        {
            get => isPromoEmailToggled;
            set
            {
                CurrentPreferenceType = "PROMO";
                if (SetProperty(ref isPromoEmailToggled, value))
                {
                    if (!ShouldSkipUpdatingToService)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                            _ = UpdatePreferencesAsync(value, "EMAIL", "PROMO", false);
                    }
                }
            }
        }

        bool isUsgDndEnabled;
        public bool IsUsgDndEnabled
        {
            get => isUsgDndEnabled;
            set
            {

                SetProperty(ref isUsgDndEnabled, value);
            }
        }

        bool isUsgSmsToggled;

        /// <summary>
        /// SMS toggle for the USGALT group, which also owns the threshold amount. Turning it off
        /// clears Dnd, and clears the threshold too when email is off, so the label falls back to
        /// its prompt text. Either way the two amount-editor properties are re-raised because they
        /// depend on both usage toggles.
        /// </summary>
        public bool IsUsgSmsToggled
        {
            get => isUsgSmsToggled;
            set
            {
                CurrentPreferenceType = "USGALT";
                if (SetProperty(ref isUsgSmsToggled, value))
                {
                    if (value)
                    {
                        IsUsgDndEnabled = true;

                        if (IsMobileNumberExists())
                        {
                            if (!ShouldSkipUpdatingToService)
                            {
                                SetTermsAndConditions(TermsAndConditionsType.NotificationSMS);
                                updateAcceptedTermsAndConditionsTime();
                            }
                        }
                        else
                        {
                            if (ShouldSkipUpdatingToService)
                            {
                                IsUsgSmsToggled = false;
                                PreferenceUpdateCount = 1;
                                if (!isResetToggles)
                                    _ = UpdatePreferencesAsync(false, "SMS", "USGALT", IsUsgDndToggled);
                            }
                            else
                                _ = DisplayMobileNumberNeededPopupAsync(false);
                        }
                    }
                    else
                    {
                        if (!ShouldSkipUpdatingToService)
                        {
                            PreferenceUpdateCount = 1;
                            if (!isResetToggles)
                                _ = UpdatePreferencesAsync(false, "SMS", "USGALT", false);
                        }

                        IsUsgDndToggled = false;
                        IsUsgDndEnabled = false;

                        if (!IsUsgEmailToggled)
                        {
                            ThresholdAmount.Value = string.Empty;
                            OnPropertyChanged(nameof(ThresholdAmount));
                            OnPropertyChanged(nameof(ThresholdWithDollarSign));
                        }
                    }
                    OnPropertyChanged(nameof(CanAmountBeFocused));
                    OnPropertyChanged(nameof(CanEnableUpdateAmountButton));
                }

            }
        }

        bool isUsgDndToggled;
        /// <summary>
        /// Same as the ACCTSERV Dnd: sent as an SMS update with the current SMS subscription.
        /// </summary>
        public bool IsUsgDndToggled
        {
            get => isUsgDndToggled;
            set
            {
                CurrentPreferenceType = "USGALT";
                if (SetProperty(ref isUsgDndToggled, value))
                {
                    if (!ShouldSkipUpdatingToService)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                            _ = UpdatePreferencesAsync(IsUsgSmsToggled, "SMS", "USGALT", value);
                    }
                }
            }
        }

        bool isUsgEmailToggled;
        /// <summary>
        /// Validates the threshold before sending: a valid amount lets the email change go out;
        /// otherwise, or while updates are skipped, the amount editor is opened or closed to match
        /// the toggle, except during screen load or an account switch. Turning email off while SMS
        /// is also off empties the threshold. The focus and button properties are re-raised even
        /// when the value did not change.
        /// </summary>
        public bool IsUsgEmailToggled
        {
            get => isUsgEmailToggled;
            set
            {
                CurrentPreferenceType = "USGALT";
                if (SetProperty(ref isUsgEmailToggled, value))
                {

                    ThresholdAmount.Validate();

                    if (!ShouldSkipUpdatingToService && ThresholdAmount.IsValid == true)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                            _ = UpdatePreferencesAsync(value, "EMAIL", "USGALT", false);
                    }
                    else
                    {
                        if (!isScreenInitializing && !IsContractAccountChangedInProgress)
                        {
                            IsEditingAmount = value;
                            OnPropertyChanged(nameof(IsEditingAmount));
                        }
                    }


                    if (!value && !IsUsgSmsToggled)
                    {
                        ThresholdAmount.Value = string.Empty;
                        OnPropertyChanged(nameof(ThresholdAmount));
                        OnPropertyChanged(nameof(ThresholdWithDollarSign));
                    }
                }

                OnPropertyChanged(nameof(CanAmountBeFocused));
                OnPropertyChanged(nameof(CanEnableUpdateAmountButton));
            }
        }

        bool isBdrnEmailToggled;
        /// <summary>
        /// Bill reminder email; the change is sent with Dnd false.
        /// </summary>
        public bool IsBdrnEmailToggled
        {
            get => isBdrnEmailToggled;
            set
            {
                CurrentPreferenceType = "BILLING";
                if (SetProperty(ref isBdrnEmailToggled, value))
                {
                    if (!ShouldSkipUpdatingToService)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                            _ = UpdatePreferencesAsync(value, "EMAIL", "BILLING", false);
                    }
                }
            }
        }

        bool isBdrnDndEnabled;
        public bool IsBdrnDndEnabled
        {
            get => isBdrnDndEnabled;
            set
            {
                SetProperty(ref isBdrnDndEnabled, value);
            }
        }

        bool isBdrnSmsToggled;
        /// <summary>
        /// Same flow as IsAccSmsToggled for the BILLING group, with Dnd owned by SMS alone.
        /// </summary>
        public bool IsBdrnSmsToggled
        {
            get => isBdrnSmsToggled;
            set
            {
                CurrentPreferenceType = "BILLING";
                if (SetProperty(ref isBdrnSmsToggled, value))
                {
                    if (value)
                    {
                        IsBdrnDndEnabled = true;
                        if (IsMobileNumberExists())
                        {
                            if (!ShouldSkipUpdatingToService)
                            {
                                SetTermsAndConditions(TermsAndConditionsType.NotificationSMS);
                                updateAcceptedTermsAndConditionsTime();
                            }
                        }
                        else
                        {
                            if (ShouldSkipUpdatingToService)
                            {
                                IsBdrnSmsToggled = false;
                                PreferenceUpdateCount = 1;
                                _ = UpdatePreferencesAsync(false, "SMS", "BILLING", false);
                            }
                            else
                                _ = DisplayMobileNumberNeededPopupAsync(false);
                        }
                    }
                    else
                    {
                        if (!ShouldSkipUpdatingToService)
                        {
                            PreferenceUpdateCount = 1;
                            _ = UpdatePreferencesAsync(false, "SMS", "BILLING", false);
                        }

                        IsBdrnDndToggled = false;
                        IsBdrnDndEnabled = false;
                    }
                }
            }
        }

        bool isBdrnDndToggled;
        /// <summary>
        /// Sent as an SMS update with the current SMS subscription, as in the other SMS-owned Dnd
        /// groups.
        /// </summary>
        public bool IsBdrnDndToggled
        {
            get => isBdrnDndToggled;
            set
            {
                CurrentPreferenceType = "BILLING";
                if (SetProperty(ref isBdrnDndToggled, value))
                {
                    if (!ShouldSkipUpdatingToService)
                    {
                        PreferenceUpdateCount = 1;
                        if (!isResetToggles)
                            _ = UpdatePreferencesAsync(IsBdrnSmsToggled, "SMS", "BILLING", value);
                    }
                }
            }
        }

        bool isTermsAndConditionsVisibleAccepted;
        TermsAndConditionsType whichTermsAndConditions;

        bool isMobileNumberAvailable;
        /// <summary>
        /// Set by OnLoadInitializerAsync from the profile's cell, home and work entries;
        /// IsMobileNumberExists does not consult these flags.
        /// </summary>
        public bool IsMobileNumberAvailable
        {
            get => isMobileNumberAvailable;
            set => SetProperty(ref isMobileNumberAvailable, value);
        }
        bool isHomeNumberAvailable;
        public bool IsHomeNumberAvailable
        {
            get => isHomeNumberAvailable;
            set => SetProperty(ref isHomeNumberAvailable, value);
        }
        bool isWorkNumberAvailable;
        public bool IsWorkNumberAvailable
        {
            get => isWorkNumberAvailable;
            set => SetProperty(ref isWorkNumberAvailable, value);
        }
        /// <summary>
        /// Starts true so the alert controls show before any data loads; the setter re-raises the
        /// two row heights, which show either the controls or the ineligibility message, never
        /// both.
        /// </summary>
        bool isBillingAlertEligible = true;
        public bool IsBillingAlertEligible
        {
            get => isBillingAlertEligible;
            set
            {
                SetProperty(ref isBillingAlertEligible, value);
                OnPropertyChanged(nameof(IsBillingAlertEligible));
                OnPropertyChanged(nameof(BillingAlertControlsRowHeight));
                OnPropertyChanged(nameof(BillingAlertEligibilityRowHeight));
            }
        }
        bool wasBillingAlertUnsubscribed;
        public bool WasBillingAlertUnsubscribed
        {
            get => wasBillingAlertUnsubscribed;
            set => SetProperty(ref wasBillingAlertUnsubscribed, value);
        }
        /// <summary>
        /// Last threshold the server accepted or returned; the cancel handler restores the input to
        /// it, and UpdatePreferencesAsync refreshes it after a successful USGALT update.
        /// </summary>
        string savedThresholdAmount = string.Empty;
        public string SavedThresholdAmount
        {
            get => savedThresholdAmount;
            set => SetProperty(ref savedThresholdAmount, value);
        }

        /// <summary>
        /// Holds the threshold input and its validation rules; UsageAlertPreferenceAsync replaces
        /// the rules on each load, and UpdatePreferencesAsync sends its Value as the threshold
        /// attribute.
        /// </summary>
        ValidatableObject<string> thresholdAmount = new ValidatableObject<string>();
        public ValidatableObject<string> ThresholdAmount
        {
            get => thresholdAmount;
            set
            {
                SetProperty(ref thresholdAmount, value);
                OnPropertyChanged(nameof(ThresholdAmount));
                OnPropertyChanged(nameof(ThresholdWithDollarSign));
            }
        }

        /// <summary>
        /// Parses the input as a decimal and formats it with "#.##", which drops trailing zeros and
        /// rounds to two places: "12.50" shows as "$12.5", "40" as "$40", "12.346" as "$12.35", and
        /// "0" as just "$" because # never prints a lone zero. Unparsable text is shown after the
        /// sign unchanged.
        /// </summary>
        public string ThresholdWithDollarSign
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(ThresholdAmount.Value))
                    if (decimal.TryParse(ThresholdAmount.Value, out decimal value))
                        return "$" + value.ToString("#.##");
                    else
                        return "$" + ThresholdAmount.Value;
                else
                    return "Click 'Edit' to enter an Amount";
            }
        }

        /// <summary>
        /// Stores the suggestion as text with two decimals; the setter re-raises the message, row
        /// height and visibility that depend on it.
        /// </summary>
        string suggestedThresholdAmount = string.Empty;
        public string SuggestedThresholdAmount
        {
            get => suggestedThresholdAmount;
            set
            {
                SetProperty(ref suggestedThresholdAmount, value);
                OnPropertyChanged(nameof(SuggestedThresholdAmount));
                OnPropertyChanged(nameof(SuggestedThresholdMessage));
                OnPropertyChanged(nameof(SuggestedThresholdRowHeight));
                OnPropertyChanged(nameof(IsSuggestedThresholdVisible));
            }
        }

        string suggestedThresholdMessage = string.Empty;
        public string SuggestedThresholdMessage
        {
            get => suggestedThresholdMessage;
            set => SetProperty(ref suggestedThresholdMessage, value);
        }

        /// <summary>
        /// Cleared on disappearing and when the account is eligible; set by GetPreferenceAsync and
        /// UsageAlertPreferenceAsync.
        /// </summary>
        string billingAlertIneligibleReason = string.Empty;
        public string BillingAlertIneligibleReason
        {
            get => billingAlertIneligibleReason;
            set
            {
                SetProperty(ref billingAlertIneligibleReason, value);
                OnPropertyChanged(nameof(BillingAlertIneligibleReason));
            }
        }

        /// <summary>
        /// The suggestion line and its row show once UsageAlertPreferenceAsync has stored a
        /// positive suggested amount.
        /// </summary>
        public bool IsSuggestedThresholdVisible => !string.IsNullOrEmpty(suggestedThresholdAmount);
        public GridLength SuggestedThresholdRowHeight
        {
            get
            {
                if (!string.IsNullOrEmpty(suggestedThresholdAmount))
                    return GridLength.Auto;
                else
                    return new GridLength(0, GridUnitType.Absolute);
            }
        }
        public GridLength BillingAlertControlsRowHeight
        {
            get
            {
                if (!isBillingAlertEligible)
                    return new GridLength(0, GridUnitType.Absolute);
                else
                    return GridLength.Auto;
            }
        }
        public GridLength BillingAlertEligibilityRowHeight
        {
            get
            {
                if (!isBillingAlertEligible)
                    return GridLength.Auto;
                else
                    return new GridLength(0, GridUnitType.Absolute);
            }
        }
        /// <summary>
        /// Range message rebuilt on each load in UsageAlertPreferenceAsync and handed to the
        /// validation rule.
        /// </summary>
        public string BillingAlertsAmountValidationMessage { get; set; }

        bool isEditingAmount;
        public bool IsEditingAmount
        {
            get => isEditingAmount;
            set => SetProperty(ref isEditingAmount, value);
        }

        /// <summary>
        /// The amount field accepts focus only while editing and while at least one usage channel
        /// is on.
        /// </summary>
        public bool CanAmountBeFocused => IsEditingAmount && (IsUsgEmailToggled || IsUsgSmsToggled);
        /// <summary>
        /// The update button needs a non-blank amount that passed validation and at least one usage
        /// channel on; IsValid is compared with true, so any other result disables it.
        /// </summary>
        public bool CanEnableUpdateAmountButton
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(ThresholdAmount.Value) && ThresholdAmount.IsValid == true)
                    return IsUsgEmailToggled || IsUsgSmsToggled;
                else
                    return false;
            }
        }

        public bool IsMakePaymentBalanceControlContentVisible { get; set; }

        /// <summary>
        /// Cached server records for the selected account. UpdatePreferencesAsync finds the record
        /// to patch here and swaps in the sent copy on success; when the list is empty it refuses
        /// to send and resets every toggle.
        /// </summary>
        public List<NotificationPreference> preferenceInfos;
        /// <summary>
        /// Eligibility, suggested amount and threshold bounds for usage alerts, fetched by
        /// GetPreferenceAsync when the feature is enabled; a failed fetch leaves the earlier value,
        /// which may be null, in place.
        /// </summary>
        public UsageAlertPreferences usageAlertPreferences;

        string accountName;
        string accountFirstName;
        string dueDate;
        string accountNumber;
        string address;
        string addressLine2;
        string unitNumber;
        double? paymentBalance;
        string phoneTypePickerTitle;
        LegacyPhoneNumberInfo selectedPhonenumber;
        bool isAccountsPickerIconVisible;
        AccountInfo selectedAccount;
        string emailId;
        string mobileNumber;
        string homeNumber;
        string businessNumber;

        public ObservableCollection<AccountInfo> Accounts
        {
            get => accounts;
            set => SetProperty(ref accounts, value);
        }
        /// <summary>
        /// Shows or hides the terms popup; the SMS and Call setters turn it on, while ResetSwitch,
        /// ResetPage and OnDisappearingAsync turn it off.
        /// </summary>
        public bool CanShowTermsAndConditions
        {
            get => isTermsAndConditionsVisibleAccepted;

            set => SetProperty(ref isTermsAndConditionsVisibleAccepted, value);
        }
        public TermsAndConditionsType WhichTermsAndConditions
        {
            get => whichTermsAndConditions;

            set => SetProperty(ref whichTermsAndConditions, value);
        }
        /// <summary>
        /// Group of the last toggle setter that ran, read by ResetSwitch to decide which toggle to
        /// revert.
        /// </summary>
        public string CurrentPreferenceType
        {
            get => currentPreferenceType;
            set => SetProperty(ref currentPreferenceType, value);
        }
        public string AccountName
        {
            get => accountName;
            set => SetProperty(ref accountName, value);
        }
        public string AccountFirstName
        {
            get => accountFirstName;
            set => SetProperty(ref accountFirstName, value);
        }

        public string DueDate
        {
            get => dueDate;
            set => SetProperty(ref dueDate, value);
        }

        public string AccountNumber
        {
            get => accountNumber;
            set => SetProperty(ref accountNumber, value);
        }
        public string Address
        {
            get => address;
            set => SetProperty(ref address, value);
        }
        public string AddressLine2
        {
            get => addressLine2;
            set => SetProperty(ref addressLine2, value);
        }
        public string UnitNumber
        {
            get => unitNumber;
            set => SetProperty(ref unitNumber, value);
        }
        public double? PaymentBalance
        {
            get => paymentBalance;
            set => SetProperty(ref paymentBalance, value);
        }

        public string PhoneTypePickerTitle
        {
            get => phoneTypePickerTitle;
            set => SetProperty(ref phoneTypePickerTitle, value);
        }

        /// <summary>
        /// A real change to a non-null number updates the picker title and, outside screen load,
        /// turns the Call toggle off, so it has to be turned on again for the new number, which
        /// shows the Call terms again.
        /// </summary>
        public LegacyPhoneNumberInfo SelectedPhonenumber
        {
            get => selectedPhonenumber;
            set
            {
                if (SetProperty(ref selectedPhonenumber, value))
                {
                    if (value != null)
                    {
                        PhoneTypePickerTitle = SelectedPhonenumber.Number;

                        if (!isScreenInitializing)
                            HandlePhoneNumberChange();
                    }
                }
            }
        }

        public bool IsAccountsPickerIconVisible
        {
            get => isAccountsPickerIconVisible;
            set
            {
                SetProperty(ref isAccountsPickerIconVisible, value);
            }
        }

        /// <summary>
        /// A changed selection starts ContractAccountSelectionChanged without awaiting it; the
        /// selection can also arrive through the SelectedAccountChanged message registered in the
        /// constructor.
        /// </summary>
        public AccountInfo SelectedAccount
        {
            get => selectedAccount;
            set
            {
                if (SetProperty(ref selectedAccount, value))
                {
                    _ = ContractAccountSelectionChanged(value);
                }
            }
        }
        public string EmailId
        {
            get => emailId;
            set => SetProperty(ref emailId, value);
        }
        public string MobileNumber
        {
            get => mobileNumber;
            set => SetProperty(ref mobileNumber, value);
        }
        public string HomeNumber
        {
            get => homeNumber;
            set => SetProperty(ref homeNumber, value);
        }
        public string BusinessNumber
        {
            get => businessNumber;
            set => SetProperty(ref businessNumber, value);
        }

        bool isSMSEnabled;
        /// <summary>
        /// Backed by isSMSEnabled; OnLoadInitializerAsync sets it false when the profile has no
        /// phone entry with a non-empty number.
        /// </summary>
        public bool IsPhonenumberAvailable
        {
            get => isSMSEnabled;
            set => SetProperty(ref isSMSEnabled, value);
        }

        /// <summary>
        /// Queried from the platform on every read rather than cached.
        /// </summary>
        public bool IsPushNotificationEnabled
        {
            get => deviceNotifications.AreNotificationsEnabled();
        }
        /// <summary>
        /// Guards ContractAccountSelectionChanged against overlapping runs and keeps
        /// IsUsgEmailToggled from touching the amount editor during a switch.
        /// </summary>
        public bool IsContractAccountChangedInProgress { get; set; }

        bool isMakePaymentEnabled;
        public bool IsMakePaymentEnabled
        {
            get => isMakePaymentEnabled;
            set => SetProperty(ref isMakePaymentEnabled, value);
        }
        /// <summary>
        /// A positive value makes the next successful UpdatePreferencesAsync write an interaction
        /// record, after which it resets to 0. Callers that set 2 before two sequential updates get
        /// the record from the first success only, since that success resets the count.
        /// </summary>
        public int PreferenceUpdateCount
        {
            get => preferenceUpdateCount;
            set => SetProperty(ref preferenceUpdateCount, value);
        }       

        int preferenceUpdateCount;
        List<NotificationPreference> updatedPreferences = new List<NotificationPreference>();
        public List<NotificationPreference> UpdatedPreferences
        {
            get => updatedPreferences;
            set => SetProperty(ref updatedPreferences, value);
        }

        ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();
        List<NotificationPreference> currentPreferences = new List<NotificationPreference>();
        public List<NotificationPreference> CurrentPreferences
        {
            get => currentPreferences;
            set => SetProperty(ref currentPreferences, value);
        }
        string currentPreferenceType = string.Empty;

        public TermsAndConditionsType TCType
        {
            get => tcType;
            set => SetProperty(ref tcType, value);
        }
        TermsAndConditionsType tcType;
        public string TermsAndConditionsTitle
        {
            get => termsAndConditionsTitle;
            set => SetProperty(ref termsAndConditionsTitle, value);
        }
        public string TermsAndConditionsMessage
        {
            get => termsAndConditionsMessage;
            set => SetProperty(ref termsAndConditionsMessage, value);
        }

        /// <summary>
        /// Dependencies come from the constructor except deviceNotifications, which is taken from
        /// App.Locator. Each command delegates to one private handler below.
        /// </summary>
        public NotificationsViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService, ICustomerService customerService, INotificationService notificationService, IAppManager appManager, IOutagesNotificationManager outagesNotificationManager, IInteractionRecord interactionRecord, IHelper helper)
                : base(navigationService, dialogService)
        {
            this.helper = helper;
            this.accountService = accountService;
            this.customerService = customerService;
            this.appManager = appManager;
            this.outagesNotificationManager = outagesNotificationManager;
            this.notificationService = notificationService;
            this.interactionRecord = interactionRecord;
            deviceNotifications = App.Locator.DeviceNotificationsPlatform;
            
            PhoneNumbers = new ObservableCollection<LegacyPhoneNumberInfo>();
            preferenceInfos = new List<NotificationPreference>();

            TapAccountsDropDownIcon = new RelayCommand<object>((obj) => { ExecuteTapAccountsDropDownIcon(obj); });
            TapContactInfoCommand = new RelayCommand(async () => await NavigateToAccountInfoPageAsync());
            ApplyChangesToAllAccountCommand = new RelayCommand(() => ShowPopUp());
            CancelApplyAllCommand = new RelayCommand(() => GoBackToPreferencePage());
            OkApplyAllCommand = new RelayCommand(async () => await UpdateAllPreferenceAccountsAsync());
            ConfirmationOkCommand = new RelayCommand(() => ConfirmationPopUpExecute());
            this.EditAmountCommand = new RelayCommand(() => IsEditingAmount = true);
            this.AmountUpdateCancelButtonClicked = new RelayCommand(() => OnAmountUpdateCancelButtonClicked());
            this.AmountUpdateSubmitButtonClicked = new RelayCommand(async () => await OnAmountUpdateSubmitButtonClickedAsync());
            this.ValidateAmountEditingCommand = new RelayCommand(() => OnValidateAmountEditingCommand());

            // The weak registration does not keep this view model alive; each
            // SelectedAccountChanged message assigns SelectedAccount, which loads that account's
            // preferences when it differs.
            WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) => SelectedAccount = account.Value);
        }

        /// <summary>
        /// Clears the terms popup and unsubscribe notice and resets all toggles without sending.
        /// ShouldSkipUpdatingToService stays true afterwards; the next GetPreferenceAsync sets it
        /// back to false in its finally block.
        /// </summary>
        public void ResetPage()
        {
            ShouldSkipUpdatingToService = true;
            CanShowTermsAndConditions = false;
            WhichTermsAndConditions = TermsAndConditionsType.Default;

            WasBillingAlertUnsubscribed = false;
            ResetToggels();
        }

        /// <summary>
        /// Order matters for the dependent flags: Call goes off before SMS so the SMS setter can
        /// then clear the shared Dnd, and Usg SMS goes off before email so the email setter, seeing
        /// both off, empties the threshold.
        /// </summary>
        public void ResetToggels()
        {
            isResetToggles = true;
            IsUnCallToggled = false;
            IsUnSmsToggled = false;
            IsUnDndToggled = false;
            IsUnEmailToggled = false;


            IsAccDndToggled = false;
            IsAccSmsToggled = false;
            IsPromoEmailToggled = false;

            IsUsgSmsToggled = false;
            IsUsgEmailToggled = false;
            IsUsgDndToggled = false;

            IsBdrnEmailToggled = false;
            IsBdrnSmsToggled = false;
            IsBdrnDndToggled = false;

            IsUnPushToggled = false;
            IsAccPushToggled = false;
            isResetToggles = false;
        }

        /// <summary>
        /// Loads the screen: customer name, profile contacts, account list, then the selected
        /// account's preferences. useCache is passed to each service call, and a refresh passes
        /// false. A missing network shows an alert and returns before any call, with
        /// isScreenInitializing reset by finally.
        /// </summary>
        public async Task OnLoadInitializerAsync(bool useCache = false)
        {
            isScreenInitializing = true;
            IsPhonenumberAvailable = true;
            PhoneNumbers = new ObservableCollection<LegacyPhoneNumberInfo>();
            
            try
            {
                if (helper.HasNetworkAccess() == false)
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }
                IsActivityInProgress = true;

                try
                {
                    CustomerNameResponse customerName;
                    // The name is fetched only when Settings has none and is then stored there; a
                    // failure here shows an error but lets the rest of the load continue.
                    if (string.IsNullOrEmpty(Settings.UserFullName))
                    {
                        customerName = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                        AccountName = customerName?.FullName;
                        Settings.UserFullName = AccountName;
                    }
                    else
                        AccountName = Settings.UserFullName;

                    // Keeps the first space-separated word, so a name like "First Last" becomes
                    // "First".
                    if (!string.IsNullOrEmpty(AccountName))
                        AccountFirstName = AccountName.Split(' ')[0];
                }
                catch (Exception ex)
                {
                    await ShowAlertDialog("", AppResources.Error, "");
                    App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializerAsync));
                }

                // The profile load sits outside the inner try, so a failure here ends the whole
                // load through the outer handlers.
                CurrentProfile = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);

                if (CurrentProfile != null)
                {
                    EmailId = CurrentProfile.EmailAddress;

                    // Only entries with a non-empty number count; when none exist the phone
                    // section is marked unavailable and the per-type flags keep their earlier
                    // values.
                    if (CurrentProfile.PhoneNumbers == null || !CurrentProfile.PhoneNumbers.Any(q => !string.IsNullOrEmpty(q.Number)))
                    {
                        IsPhonenumberAvailable = false;
                    }
                    else
                    {
                        PhoneNumbers = new ObservableCollection<LegacyPhoneNumberInfo>(CurrentProfile.PhoneNumbers.FindAll(q => !string.IsNullOrEmpty(q.Number)));

                        // Picks the default phone by priority: cell, then home, then work, with
                        // types compared upper-cased against the PhoneType names. Home and work
                        // are chosen only when nothing is selected yet, including a selection left
                        // from an earlier load. Selecting here does not turn Call off because
                        // isScreenInitializing is true.
                        LegacyPhoneNumberInfo iphMobile = CurrentProfile.PhoneNumbers.Find(q => q.Type.ToUpper() == PhoneType.CELL.ToString());
                        if (iphMobile != null && !string.IsNullOrEmpty(iphMobile?.Number))
                        {
                            IsMobileNumberAvailable = true;
                            MobileNumber = iphMobile.Number;
                            SelectedPhonenumber = iphMobile;
                        }
                        else
                            IsMobileNumberAvailable = false;

                        LegacyPhoneNumberInfo iphHome = CurrentProfile.PhoneNumbers.Find(q => q.Type.ToUpper() == PhoneType.HOME.ToString());

                        if (iphHome != null && !string.IsNullOrEmpty(iphHome.Number))
                        {
                            IsHomeNumberAvailable = true;
                            HomeNumber = iphHome.Number;

                            if (SelectedPhonenumber == null)
                                SelectedPhonenumber = iphHome;
                        }
                        else
                            IsHomeNumberAvailable = false;


                        LegacyPhoneNumberInfo iphWork = CurrentProfile.PhoneNumbers.Find(q => q.Type.ToUpper() == PhoneType.WORK.ToString());
                        if (iphWork != null && !string.IsNullOrEmpty(iphWork.Number))
                        {
                            IsWorkNumberAvailable = true;
                            BusinessNumber = iphWork.Number;

                            if (SelectedPhonenumber == null)
                                SelectedPhonenumber = iphWork;
                        }
                        else
                            IsWorkNumberAvailable = false;

                    }
                }

                // The account list and the service notification text are also stored in
                // AppSession.
                AccountsResponse accountsResponse = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache);
                AppSession.Accounts = accountsResponse.Accounts;
                AppSession.ServiceNotification = accountsResponse.Notification?.ToString();

                if (accountsResponse?.Accounts?.Count > 0)
                {

                    if (accountsResponse.Accounts.Count > 1)
                        IsAccountsPickerIconVisible = true;
                    else
                        IsAccountsPickerIconVisible = false;


                    var newAccounts = new ObservableCollection<AccountInfo>();
                    foreach (var account in accountsResponse.Accounts)
                    {
                        newAccounts.Add(account);
                    }
                    // The collection is replaced when the count differs or when no new account
                    // number appears in the current list; otherwise the existing collection, and
                    // the picker bound to it, is kept.
                    if (newAccounts.Count != Accounts.Count || !newAccounts.Any(q => Accounts.Any(p => p.AccountNumber == q.AccountNumber)))
                    {
                        Accounts = newAccounts;
                    }

                    // The last viewed account is reused only when its trimmed number matches a
                    // loaded account; otherwise the first account is chosen and saved as the new
                    // last viewed one.
                    AccountInfo lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();
                    bool lastAccountExist = false;
                    if (lastViewedAccount != null && accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
                    {
                        lastAccountExist = true;
                    }
                    if (lastViewedAccount == null || !lastAccountExist)
                    {
                        lastViewedAccount = Accounts.FirstOrDefault();
                        appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                    }

                    // A different account is assigned to SelectedAccount, whose setter loads its
                    // preferences without awaiting; when it is already selected the setter would
                    // not fire, so preferences are loaded here directly.
                    if (SelectedAccount?.AccountNumber != lastViewedAccount?.AccountNumber)
                        SelectedAccount = lastViewedAccount;
                    else if (SelectedAccount?.AccountNumber != null)
                    {
                        long accountNumber = Convert.ToInt64(SelectedAccount?.AccountNumber);
                        await GetPreferenceAsync(accountNumber, App.Locator.CredentialsService.AuthToken);
                    }

                    // NotificationsVM_Message is sent only after an account list with at least one
                    // account was processed.
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                    IsActivityInProgress = false;


                    WeakReferenceMessenger.Default.Send(new NotificationsVM_Message(this));
                }
                else
                    IsActivityInProgress = false;
            }
            catch (HttpRequestExceptionEx ex)
            {
                IsActivityInProgress = false;
                // Shows the server's error message when the exception carries one, otherwise a
                // generic message.
                await ShowAlertDialog(ex.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializerAsync));
            }
            finally
            {
                isScreenInitializing = false;
            }
        }

        /// <summary>
        /// Opens the account picker by focusing it; an argument that is not a Picker makes the cast
        /// yield null, and the resulting exception is logged.
        /// </summary>
        public void ExecuteTapAccountsDropDownIcon(object obj)
        {
            try
            {
                (obj as Picker).Focus();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapAccountsDropDownIcon));
            }
        }
        public async Task ContractAccountSelectionChanged(AccountInfo value)
        {
            // Re-entrant calls are ignored while a switch is in progress. A selection made during
            // that time is stored in SelectedAccount, and its preferences load when the switch ends.
            if (IsContractAccountChangedInProgress)
                return;

            try
            {
                // Set before the null check, so a null selection also holds the flag until finally
                // clears it.
                IsContractAccountChangedInProgress = true;
                if (value != null)
                {
                    AddressLine2 = string.Empty;
                    IsActivityInProgress = true;
                    appManager.SaveLastViewedAccountToLocalDB(value);
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                    AccountNumber = value.AccountNumber?.Trim();

                    Address = value.unFormattedAddress?.line_1?.Trim();
                    // Builds line two as "City, ST 12345". The state and postal code are added
                    // only when both are present; the city stands alone otherwise.
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                        AddressLine2 += $"{value.unFormattedAddress.city.Trim()}";
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                        if (!string.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                            AddressLine2 += $", {value.unFormattedAddress.state} {value.unFormattedAddress.postal_code}";

                    UnitNumber = value.UnitNumberDescription;

                    // Convert.ToInt64 throws on an account number that is not numeric, which lands
                    // in the general catch, logs, and shows an error while the picker keeps the
                    // new selection.
                    long accountNumber = Convert.ToInt64(AccountNumber);
                    AcconntNmberForServiceCall = accountNumber;
                    await GetPreferenceAsync(accountNumber, App.Locator.CredentialsService.AuthToken);
                }
            }
            catch (HttpRequestExceptionEx)
            {
                // HTTP failures show the generic error without a telemetry entry, unlike other
                // exceptions below.
                IsActivityInProgress = false;
                await base.ShowAlertDialog("", AppResources.Error, "");
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await base.ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(ex, GetType(), nameof(ContractAccountSelectionChanged));
            }
            finally
            {
                IsContractAccountChangedInProgress = false;

                if (value != null)
                    IsActivityInProgress = false;
                // Reference comparison: if SelectedAccount was reassigned during the switch, the
                // newest selection is processed now that the flag is clear. The check runs after a
                // null switch as well.
                if (!ReferenceEquals(selectedAccount, value))
                    _ = ContractAccountSelectionChanged(selectedAccount);
            }
        }
        /// <summary>
        /// Setting SelectedAccount to null runs ContractAccountSelectionChanged with null, which
        /// loads nothing and only toggles the in-progress flag.
        /// </summary>
        public async Task ResetContentAsync()
        {
            try
            {
                SelectedAccount = null;
                AccountName = string.Empty;
                AccountFirstName = string.Empty;
                AccountNumber = string.Empty;
                PaymentBalance = null;
                Address = string.Empty;
                AddressLine2 = string.Empty;
                UnitNumber = string.Empty;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ResetContentAsync));
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }

        /// <summary>
        /// Reloads the whole screen without cache, with IsUserRefreshing set around it.
        /// </summary>
        public async override Task OnRefreshed()
        {
            IsUserRefreshing = true;
            try
            {
                await OnLoadInitializerAsync(false);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnRefreshed));
                await ShowAlertDialog("We had a problem fetching the data. Please try again.");
            }
            IsUserRefreshing = false;
        }

        /// <summary>
        /// Hides an open terms popup and clears the unsubscribe notice and ineligibility reason so
        /// the next visit recomputes them from fresh data.
        /// </summary>
        public override Task OnDisappearingAsync()
        {
            if (CanShowTermsAndConditions)
            {
                CanShowTermsAndConditions = false;
                WhichTermsAndConditions = TermsAndConditionsType.Default;
            }
            WasBillingAlertUnsubscribed = false;

            BillingAlertIneligibleReason = string.Empty;

            return base.OnDisappearingAsync();
        }

        /// <summary>
        /// Rebuilds every toggle from the server for one account. ShouldSkipUpdatingToService is
        /// held for the whole method so toggle assignments are not sent back, and it is cleared in
        /// finally even after a failure.
        /// </summary>
        public async Task GetPreferenceAsync(long contractAccountId, string authToken, bool useCache = false)
        {
            ShouldSkipUpdatingToService = true;

            // The previous account's threshold is cleared first so it cannot show while the new
            // account loads.
            ThresholdAmount.Value = string.Empty;
            OnPropertyChanged(nameof(ThresholdAmount));
            OnPropertyChanged(nameof(ThresholdWithDollarSign));

            // Usage-alert data is fetched before the records because UsageAlertPreferenceAsync
            // reads it while they are processed; a failure is logged and the earlier value stays.
            if (Features.UsageAlerts.Enabled)
            {
                try
                {
                    usageAlertPreferences = await notificationService.GetUsageAlertPreferenceAsync(contractAccountId, App.Locator.CredentialsService.AuthToken, useCache);
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error("There was a problem getting usage alert preferences", ex, GetType(), nameof(GetPreferenceAsync));
                }
            }

            try
            {
                // All toggles are reset before the fetch, so a failed fetch leaves every toggle
                // off.
                ResetToggels();

                preferenceInfos = await notificationService.GetPreferencesAsync(contractAccountId, App.Locator.CredentialsService.AuthToken, useCache);

                // A non-empty list with no USGALT record marks billing alerts ineligible; nothing
                // here sets eligibility back to true, which happens only in
                // UsageAlertPreferenceAsync.
                if (preferenceInfos.Count > 0)
                {
                    if (!preferenceInfos.Any(p => p.preferenceType == "USGALT"))
                    {
                        this.IsBillingAlertEligible = false;
                        this.BillingAlertIneligibleReason = "Unable to show bill notification preferences right now.";
                    }
                }

                // Type strings are upper-cased before matching and unknown types are ignored. The
                // USGALT branch is awaited because it may send unsubscribes.
                foreach (var preference in preferenceInfos)
                {
                    switch (preference.preferenceType.ToUpper())
                    {
                        case "UOUTAGE":
                            UnplannedOutagePreference(preference);
                            break;
                        case "ACCTSERV":
                            AccountServicePreference(preference);
                            break;
                        case "PROMO":
                            PromotionalPreference(preference);
                            break;
                        case "USGALT":
                            await UsageAlertPreferenceAsync(preference, usageAlertPreferences);
                            break;
                        case "BILLING":
                            BillDueReminderPreference(preference);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(GetPreferenceAsync));
            }
            finally
            {
                ShouldSkipUpdatingToService = false;
            }
        }

        /// <summary>
        /// Maps one UOUTAGE record onto its toggle. SMS and CALLME share one Dnd toggle: it is
        /// cleared only when the record's own channel and the other one are both off; otherwise it
        /// takes this record's doNotDisturb, so with both records present the one processed last
        /// decides Dnd.
        /// </summary>
        public void UnplannedOutagePreference(NotificationPreference preferenceInfo)
        {
            try
            {
                switch (preferenceInfo.channel.ToUpper())
                {
                    case "EMAIL":
                        IsUnEmailToggled = preferenceInfo.isSubscribed;
                        break;
                    case "SMS":
                        IsUnSmsToggled = preferenceInfo.isSubscribed;
                        if (!IsUnSmsToggled)
                        {
                            if (!IsUnCallToggled)
                            {
                                IsUnDndEnabled = false;
                                IsUnDndToggled = false;
                            }
                            else
                            {
                                IsUnDndToggled = preferenceInfo.doNotDisturb;
                                IsUnDndEnabled = true;
                            }
                        }
                        else
                        {
                            IsUnDndToggled = preferenceInfo.doNotDisturb;
                            IsUnDndEnabled = true;
                        }
                        break;
                    case "CALLME":
                        IsUnCallToggled = preferenceInfo.isSubscribed;
                        if (!IsUnCallToggled)
                        {
                            if (!IsUnSmsToggled)
                            {
                                IsUnDndEnabled = false;
                                IsUnDndToggled = false;
                            }
                            else
                            {
                                IsUnDndToggled = preferenceInfo.doNotDisturb;
                                IsUnDndEnabled = true;
                            }
                        }
                        else
                        {
                            IsUnDndToggled = preferenceInfo.doNotDisturb;
                            IsUnDndEnabled = true;
                        }
                        // The Call record's contactValue selects the first profile number equal to
                        // it; no match leaves the selection unchanged.
                        List<LegacyPhoneNumberInfo> phoneNumbers = PhoneNumbers.Where(a => a.Number == preferenceInfo.contactValue).ToList();
                        if (phoneNumbers != null && phoneNumbers.Count > 0)
                            SelectedPhonenumber = phoneNumbers[0];
                        break;
                    case "PUSH":
                        // Push counts as on only when the record is subscribed and this device's
                        // token is in its token list; a subscribed record with a null token list
                        // throws and is logged, leaving the toggle unchanged.
                        IsUnPushToggled = preferenceInfo.isSubscribed && preferenceInfo.mobileDeviceTokens.Contains(GetDevicePushToken());
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(UnplannedOutagePreference));
            }
        }
        /// <summary>
        /// Same mapping for ACCTSERV: SMS also sets its own Dnd pair, push checks this device's
        /// token, and other channels are ignored.
        /// </summary>
        public void AccountServicePreference(NotificationPreference preferenceInfo)
        {
            try
            {
                switch (preferenceInfo.channel.ToUpper())
                {
                    case "SMS":
                        IsAccSmsToggled = preferenceInfo.isSubscribed;
                        if (!IsAccSmsToggled)
                        {
                            IsAccDndEnabled = false;
                            IsAccDndToggled = false;
                        }
                        else
                        {
                            IsAccDndToggled = preferenceInfo.doNotDisturb;
                            IsAccDndEnabled = true;
                        }
                        break;
                    case "PUSH":
                        IsAccPushToggled = preferenceInfo.isSubscribed && preferenceInfo.mobileDeviceTokens.Contains(GetDevicePushToken());
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(AccountServicePreference));
            }
        }
        /// <summary>
        /// Every PROMO record sets the promo email toggle whatever its channel, so with several
        /// PROMO records the last one decides.
        /// </summary>
        public void PromotionalPreference(NotificationPreference preferenceInfo)
        {
            try
            {
                IsPromoEmailToggled = preferenceInfo.isSubscribed;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(PromotionalPreference));
            }
        }
        /// <summary>
        /// Runs once per USGALT record, so eligibility, the suggestion, the message and the
        /// validation rules are rebuilt for each record before that record's channel toggle is set.
        /// A null usageAlertPreferences throws at the eligibility check and is logged, leaving the
        /// usage toggles off.
        /// </summary>
        public async Task UsageAlertPreferenceAsync(NotificationPreference preferenceInfo, UsageAlertPreferences usageAlertPreferences)
        {
            if (!Features.UsageAlerts.Enabled)
                return;

            try
            {
                string threshold = preferenceInfo.attributes?.FirstOrDefault(p => p.Key == "threshold").Value;
                // An alert counts as set only when subscribed with a threshold that parses to a
                // positive float: "75" qualifies, while "0", "abc" or a missing attribute do not.
                // The lookup yields null when attributes is null or has no "threshold" key.
                var isEnabledWithThreshold = preferenceInfo.isSubscribed
                    && !string.IsNullOrWhiteSpace(threshold)
                    && float.TryParse(threshold, out float thresholdAmount)
                    && thresholdAmount > 0;

                if (usageAlertPreferences.isEligible == false)
                {
                    this.IsBillingAlertEligible = false;
                    // For an ineligible account with an active alert, both usage channels are
                    // unsubscribed and the reason is prefixed with an unenrolled notice; these
                    // sends go out even while ShouldSkipUpdatingToService is set, since
                    // UpdatePreferencesAsync does not check it. Without an active alert the reason
                    // falls back to a default text when the server gives none, unless an
                    // unsubscribe notice from this visit is already shown.
                    if (isEnabledWithThreshold)
                    {
                        this.PreferenceUpdateCount = 2;
                        await this.UpdatePreferencesAsync(false, "SMS", "USGALT", false);
                        await this.UpdatePreferencesAsync(false, "EMAIL", "USGALT", false);
                        this.WasBillingAlertUnsubscribed = true;
                        this.BillingAlertIneligibleReason = "You have been unenrolled from bill notifications\n" + usageAlertPreferences.ineligibleReason;
                    }
                    else if (!this.WasBillingAlertUnsubscribed)
                        this.BillingAlertIneligibleReason = string.IsNullOrWhiteSpace(usageAlertPreferences.ineligibleReason) ? "These notifications are not available for this account." : usageAlertPreferences.ineligibleReason;
                    this.OnPropertyChanged(nameof(BillingAlertIneligibleReason));
                    return;
                }

                // Eligible: the ineligibility reason is cleared and setup continues.
                this.IsBillingAlertEligible = true;
                this.BillingAlertIneligibleReason = string.Empty;

                // A saved threshold fills the input and the saved copy; otherwise a positive
                // suggestion is offered, formatted with two decimals for the amount (85.5 becomes
                // "85.50") while the message uses the float's default text ("$85.5").
                if (isEnabledWithThreshold)
                {
                    this.ThresholdAmount.Value = threshold;
                    this.SavedThresholdAmount = threshold;
                    OnPropertyChanged(nameof(ThresholdWithDollarSign));
                }
                else if (usageAlertPreferences.suggestedThreshold.HasValue)
                {
                    if (usageAlertPreferences.suggestedThreshold.Value > 0)
                    {
                        this.SuggestedThresholdMessage = "Based on an average of your past bills, we recommend a value of ${recommendedVal}."
                            .Replace("{recommendedVal}", usageAlertPreferences.suggestedThreshold.ToString());

                        this.SuggestedThresholdAmount = usageAlertPreferences.suggestedThreshold.Value.ToString("N2");
                    }
                }


                // Example: bounds of 10 and 500 give "Please enter an amount between $10 and $500"
                // and a 10 to 500 rule; missing bounds make the rule fall back to 1 and 1000.
                this.BillingAlertsAmountValidationMessage = "Please enter an amount between ${min} and ${max}"
                    .Replace("{min}", usageAlertPreferences.minThreshold.ToString())
                    .Replace("{max}", usageAlertPreferences.maxThreshold.ToString());

                float minAmount = usageAlertPreferences.minThreshold.HasValue ? usageAlertPreferences.minThreshold.Value : 1;
                float maxAmount = usageAlertPreferences.maxThreshold.HasValue ? usageAlertPreferences.maxThreshold.Value : 1000;

                // Rules are cleared before adding so repeated loads do not stack ranges; they are
                // in place before the toggles below run the email setter's validation.
                this.ThresholdAmount.Validations.Clear();
                this.AddNumericalRangeRule(ThresholdAmount, BillingAlertsAmountValidationMessage, minAmount, maxAmount);

                switch (preferenceInfo.channel.ToUpper())
                {
                    case "EMAIL":
                        IsUsgEmailToggled = preferenceInfo.isSubscribed;
                        break;
                    case "SMS":
                        IsUsgSmsToggled = preferenceInfo.isSubscribed;
                        if (!IsUsgSmsToggled)
                        {
                            IsUsgDndToggled = false;
                            IsUsgDndEnabled = false;
                        }
                        else
                        {
                            IsUsgDndToggled = preferenceInfo.doNotDisturb;
                            IsUsgDndEnabled = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(UsageAlertPreferenceAsync));
            }
        }
        /// <summary>
        /// Maps one BILLING record; channels other than EMAIL and SMS are ignored.
        /// </summary>
        public void BillDueReminderPreference(NotificationPreference preferenceInfo)
        {
            try
            {
                switch (preferenceInfo.channel.ToUpper())
                {
                    case "EMAIL":
                        IsBdrnEmailToggled = preferenceInfo.isSubscribed;
                        break;
                    case "SMS":
                        IsBdrnSmsToggled = preferenceInfo.isSubscribed;
                        if (!IsBdrnSmsToggled)
                        {
                            IsBdrnDndToggled = false;
                            IsBdrnDndEnabled = false;
                        }
                        else
                        {
                            IsBdrnDndToggled = preferenceInfo.doNotDisturb;
                            IsBdrnDndEnabled = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(BillDueReminderPreference));
            }
        }
        /// <summary>
        /// Sends one channel's change for the selected account. The cached record for the type and
        /// channel is deep-copied through a JSON round trip so the cache stays untouched until the
        /// server accepts; the copy is patched with the new subscription, Dnd window, source,
        /// timestamp and contact value, then sent. Success swaps the copy into preferenceInfos,
        /// while a false result or exception reverts the toggle through ResetSwitch.
        /// </summary>
        public async Task UpdatePreferencesAsync(bool isSubscribed, string channel, string preferenceType, bool isDnd)
        {
            if (preferenceInfos.Count > 0)
            {
                var updatePreference = new NotificationPreference();
                // Type and channel match case-insensitively.
                NotificationPreference currentPreference = preferenceInfos.Where(p => p.preferenceType.Equals(preferenceType, StringComparison.OrdinalIgnoreCase) && p.channel.Equals(channel, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (currentPreference != null)
                {
                    updatePreference = JsonConvert.DeserializeObject<NotificationPreference>(JsonConvert.SerializeObject(currentPreference));
                    if (isDnd)
                    {
                        // Checking Dnd sets a quiet window from 22:00 today to 07:00 tomorrow, in
                        // local time with its UTC offset; unchecking leaves the stored window as
                        // it was and only clears the flag.
                        var now = DateTime.Today;
                        var nowstart = now.AddHours(22);
                        var nowend = now.AddDays(1).AddHours(7);

                        updatePreference.doNotDisturbStart = nowstart.ToString("yyyy-MM-ddTHH:mm:sszzz");
                        updatePreference.doNotDisturbEnd = nowend.ToString("yyyy-MM-ddTHH:mm:sszzz");
                    }
                    // Subscription and doNotDisturb come from the arguments whatever the cached
                    // record held, and contactFrequency is set to 0 on every update.
                    updatePreference.doNotDisturb = isDnd;
                    updatePreference.isSubscribed = isSubscribed;
                    updatePreference.sourceSystem = "Mobile";
                    updatePreference.lastUpdated = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
                    updatePreference.contactFrequency = 0;
                    if (AcceptedTermsAndConditionsTime != null)
                    {
                        updatePreference.termsAcceptedDate = AcceptedTermsAndConditionsTime;
                        AcceptedTermsAndConditionsTime = null;
                        updatePreference.termsAcceptedStatus = TermsAcceptedStatus.Accepted;
                    }
                    // Contact value rules: email falls back to the profile address when the record
                    // has none; UOUTAGE SMS and CALLME take the selected phone, which may be home
                    // or work; SMS in ACCTSERV, USGALT and BILLING takes the mobile number.
                    if (updatePreference.channel.Equals("EMAIL", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(updatePreference.contactValue) && !string.IsNullOrEmpty(EmailId))
                        updatePreference.contactValue = EmailId;
                    if (updatePreference.preferenceType.Equals("UOUTAGE", StringComparison.OrdinalIgnoreCase))
                        if (updatePreference.channel.Equals("SMS", StringComparison.OrdinalIgnoreCase) || updatePreference.channel.Equals("CALLME", StringComparison.OrdinalIgnoreCase))
                            updatePreference.contactValue = SelectedPhonenumber?.Number;
                    if (updatePreference.preferenceType.Equals("ACCTSERV", StringComparison.OrdinalIgnoreCase) || updatePreference.preferenceType.Equals("USGALT", StringComparison.OrdinalIgnoreCase) || updatePreference.preferenceType.Equals("BILLING", StringComparison.OrdinalIgnoreCase))
                        if (updatePreference.channel.Equals("SMS", StringComparison.OrdinalIgnoreCase))
                            updatePreference.contactValue = MobileNumber;


                    // Push records name only this device: the token list is replaced with its
                    // token, and the contact value holds the token while subscribed and null
                    // otherwise.
                    if (updatePreference.channel.Equals("PUSH", StringComparison.OrdinalIgnoreCase))
                    {
                        if (updatePreference.isSubscribed)
                            updatePreference.contactValue = GetDevicePushToken();
                        else
                            updatePreference.contactValue = null;

                        updatePreference.mobileDeviceTokens = new List<string> { GetDevicePushToken() };
                    }

                    // A non-blank threshold input is written into the attributes, creating the
                    // dictionary when it is null or empty; a blank input leaves the record's
                    // existing threshold.
                    if (updatePreference.preferenceType.Equals("USGALT", StringComparison.OrdinalIgnoreCase))
                        if (!string.IsNullOrEmpty(ThresholdAmount.Value))
                        {
                            if (updatePreference.attributes == null || updatePreference.attributes.Count == 0)
                                updatePreference.attributes = new Dictionary<string, string>();

                            if (!updatePreference.attributes.ContainsKey("threshold"))
                                updatePreference.attributes.Add("threshold", ThresholdAmount.Value);
                            else
                                updatePreference.attributes["threshold"] = ThresholdAmount.Value;
                        }

                }
                long dalsalinAcctValue = Convert.ToInt64(updatePreference.contractAccountId);

                try
                {
                    if (await notificationService.UpdatePreferenceAsync(updatePreference, dalsalinAcctValue, App.Locator.CredentialsService.AuthToken, false))
                    {
                        // The record found above leaves the cache and the sent copy takes its
                        // place, so later updates patch the latest state.
                        preferenceInfos.Remove(currentPreference);
                        preferenceInfos.Add(updatePreference);

                        // A failure to write the interaction record is logged without undoing the
                        // preference change.
                        if (PreferenceUpdateCount > 0)
                        {
                            try
                            {
                                await AddInteractionrecordbasedOnPreferenceChangeAsync(currentPreference, updatePreference);
                            }
                            catch (Exception ex)
                            {
                                App.Telemetry.Error("failed to create interaction record.", ex, GetType(), nameof(UpdatePreferencesAsync));
                            }

                            PreferenceUpdateCount = 0;
                            // CurrentPreferences and UpdatedPreferences are cleared along with the
                            // count.
                            CurrentPreferences.Clear();
                            UpdatedPreferences.Clear();
                        }

                        // Keyed on the argument, and copies the input exactly as it was sent.
                        if (preferenceType.Equals("USGALT", StringComparison.OrdinalIgnoreCase))
                            SavedThresholdAmount = ThresholdAmount.Value;
                    }
                    else
                    {
                        // A false result reverts the toggle and then throws; the general catch
                        // below logs it, shows an alert, reverts again and reloads all preferences
                        // for the account.
                        ResetSwitch(isSubscribed, channel, preferenceType, isDnd);
                        throw new InvalidOperationException("Failed to update notification preference. UpdatePreferenceAsync returned false.");
                    }
                }
                catch (HttpRequestException httpEx)
                {
                    App.Telemetry.Error("Failed to update notification preference", httpEx, GetType(), nameof(UpdatePreferencesAsync));

                    // Only a Forbidden status recorded in App._notificationServiceResponse shows
                    // an alert and reverts; for other HTTP failures only the log entry is written
                    // and the toggle keeps its new position.
                    if (!string.IsNullOrEmpty(App._notificationServiceResponse) && App._notificationServiceResponse == HttpStatusCode.Forbidden.ToString())
                    {
                        await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                        ResetSwitch(isSubscribed, channel, preferenceType, isDnd);
                    }
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error("Failed to update notification preference", ex, GetType(), nameof(UpdatePreferencesAsync));
                    await ShowAlertDialog("Please try again later", "Could not perform this update", "Ok");
                    ResetSwitch(isSubscribed, channel, preferenceType, isDnd);
                    await GetPreferenceAsync(Convert.ToInt64(AccountNumber), App.Locator.CredentialsService.AuthToken);
                }
            }
            else
            {
                // With no cached records there is nothing to patch, so all toggles are reset and
                // an error is shown.
                ResetToggels();
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }

        /// <summary>
        /// Reverts one toggle without sending. The group comes from CurrentPreferenceType, the
        /// group of the last toggle setter that ran, not from the preferenceType argument; PROMO
        /// has no case, so promo toggles are not reverted. A Dnd revert always sets false, and a
        /// channel revert sets the opposite of the failed value, e.g. a failed SMS subscribe turns
        /// SMS off again.
        /// </summary>
        private void ResetSwitch(bool isSubscribed, string channel, string preferenceType, bool isDnd)
        {
            CanShowTermsAndConditions = false;
            // Skipping updates keeps the reverted setter from sending the old value back; the flag
            // is set back to false at the end, and CurrentPreferenceType is emptied.
            ShouldSkipUpdatingToService = true;

            switch (CurrentPreferenceType)
            {
                case "ACCTSERV":
                    if (isDnd)
                        IsAccDndToggled = false;
                    else if (channel == "SMS")
                        IsAccSmsToggled = !isSubscribed;
                    else if (channel == "PUSH")
                        IsAccPushToggled = !isSubscribed;
                    break;

                case "USGALT":
                    if (isDnd)
                        IsUsgDndToggled = false;
                    else if (channel == "SMS")
                        IsUsgSmsToggled = !isSubscribed;
                    else if (channel == "EMAIL")
                        IsUsgEmailToggled = !isSubscribed;
                    break;

                case "UOUTAGE":
                    if (isDnd)
                        IsUnDndToggled = false;
                    else if (channel == "SMS")
                        IsUnSmsToggled = !isSubscribed;
                    else if (channel == "CALLME")
                        IsUnCallToggled = !isSubscribed;
                    else if (channel == "EMAIL")
                        IsUnEmailToggled = !isSubscribed;
                    else if (channel == "PUSH")
                        IsUnPushToggled = !isSubscribed;
                    break;
                case "BILLING":
                    if (isDnd)
                        IsBdrnDndToggled = false;
                    else if (channel == "SMS")
                        IsBdrnSmsToggled = !isSubscribed;
                    else if (channel == "EMAIL")
                        IsBdrnEmailToggled = !isSubscribed;
                    break;
            }

            ShouldSkipUpdatingToService = false;
            CurrentPreferenceType = string.Empty;
        }


        /// <summary>
        /// Also clears App._notificationServiceResponse, the status UpdatePreferencesAsync checks
        /// for Forbidden.
        /// </summary>
        public async Task ExecuteSignout()
        {
            IsActivityInProgress = true;

            await App.Locator.Helper.PerformSignoutAsync($"MyAccountPage");
            App._notificationServiceResponse = string.Empty;

            IsActivityInProgress = false;
        }

        public async Task NavigateToAccountInfoPageAsync()
        {
            await this.navigationService.NavigateToAsync("AccountInformationPage");
        }

        /// <summary>
        /// Reads the profile directly rather than IsMobileNumberAvailable: true only for a
        /// cell-type entry, compared upper-cased, with a non-empty number.
        /// </summary>
        public bool IsMobileNumberExists()
        {
            if (CurrentProfile?.PhoneNumbers == null || CurrentProfile.PhoneNumbers.Count == 0)
                return false;

            return CurrentProfile.PhoneNumbers.Any(q => q.Type.ToUpper() == PhoneType.CELL.ToString() && !string.IsNullOrEmpty(q.Number));
        }

        /// <summary>
        /// Turning Call off here sends a CALLME unsubscribe when the value changes and updates are
        /// not skipped.
        /// </summary>
        public void HandlePhoneNumberChange()
        {
            IsUnCallToggled = false;
        }

        string termsAndConditionsTitle;
        string termsAndConditionsMessage;

        /// <summary>
        /// Shows the terms popup for SMS or Call; other types keep whatever message was set before.
        /// The popup is shown even if reading the resources fails.
        /// </summary>
        public void SetTermsAndConditions(TermsAndConditionsType currentTCType)
        {
            try
            {
                TermsAndConditionsTitle = AppResources.TermsAndConditionsTitle;
                switch (currentTCType)
                {
                    case TermsAndConditionsType.NotificationSMS:
                        TermsAndConditionsMessage = AppResources.SMSTermsandConditionMessage;
                        break;
                    case TermsAndConditionsType.NotificationCallMe:
                        TermsAndConditionsMessage = AppResources.CallMeTermsandConditionMessage;
                        break;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(SetTermsAndConditions));
            }
            WhichTermsAndConditions = currentTCType;
            CanShowTermsAndConditions = true;
            SetPopupSemanticFocus?.Invoke();
        }

        /// <summary>
        /// Appends a range rule; existing rules stay, so callers clear the list first when
        /// replacing the range.
        /// </summary>
        public void AddNumericalRangeRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, float minVal, float maxVal)
        {
            fieldToBeValidated.Validations.Add(new Validations.Common.NumericalRangeValidationRule<string>()
            {
                ValidationMessage = validationMessage,
                MinValue = minVal,
                MaxValue = maxVal
            });
            return;
        }

        /// <summary>
        /// Compares a sent record with its cached original and writes one text line per difference,
        /// for example "\nText turned off\nDo Not Contact checkbox was checked". An unsupported
        /// channel with a changed subscription throws ArgumentException, and a non-empty attributes
        /// dictionary without a "threshold" key throws from the indexer; both reach the
        /// interaction-record catch in UpdatePreferencesAsync and are logged.
        /// </summary>
        private bool PreferenceIsSame(NotificationPreference source, NotificationPreference target, out StringBuilder changes)
        {
            bool isSame = true;
            changes = new StringBuilder();

            if (!source.isSubscribed.Equals(target.isSubscribed))
            {
                switch (source.channel.ToUpperInvariant())
                {
                    case "EMAIL":
                        changes.Append("\nEmail");
                        break;
                    case "SMS":
                        changes.Append("\nText");
                        break;
                    case "CALLME":
                        changes.Append("\nCall Me");
                        break;
                    case "PUSH":
                        changes.Append("\nPush");
                        break;
                    default:
                        throw new ArgumentException($"ChannelType of value {source.channel} is not supported");
                }

                isSame = false;
                changes.Append(" turned " + (target.isSubscribed ? "on" : "off"));
            }

            if (!source.doNotDisturb.Equals(target.doNotDisturb))
            {
                isSame = false;
                changes.Append($"\nDo Not Contact checkbox was " + (target.doNotDisturb ? "checked" : "unchecked"));
            }

            // Missing or empty attributes count as no threshold, so null against "50" reports
            // "Threshold was set to 50".
            string sourceThreshold = source?.attributes == null || source?.attributes.Count == 0 ? null : source.attributes["threshold"];
            string targetThreshold = target?.attributes == null || target?.attributes.Count == 0 ? null : target.attributes["threshold"];

            if (!String.Equals(sourceThreshold, targetThreshold, StringComparison.OrdinalIgnoreCase))
            {
                isSame = false;
                changes.Append($"\nThreshold was set to {targetThreshold}");
            }

            return isSame;
        }

        /// <summary>
        /// Unknown types throw, which skips the interaction record and is logged by the caller's
        /// catch.
        /// </summary>
        private InteractionRecord.InteractionType GetInteractionTypeFromPreferenceType(string preferenceType)
        {
            switch (preferenceType.ToUpper())
            {
                case "UOUTAGE":
                    return InteractionRecord.InteractionType.UpdateOutageNotificationPreferences;
                case "ACCTSERV":
                    return InteractionRecord.InteractionType.UpdateAccontServiceNotificationPreferences;
                case "PROMO":
                    return InteractionRecord.InteractionType.UpdatePromotionNotificaitonPreferences;
                case "USGALT":
                    return InteractionRecord.InteractionType.UpdateUsageAlertNotificationPreferences;
                case "BILLING":
                    return InteractionRecord.InteractionType.UpdateBillDueReminderNotificationPreferences;
                default:
                    throw new Exception($"This preference type: {preferenceType} is not supported");
            }
        }

        /// <summary>
        /// Writes nothing when either record is missing or nothing differs; an account id of zero
        /// or less is sent as a null BusinessAgreementId.
        /// </summary>
        private async Task AddInteractionrecordbasedOnPreferenceChangeAsync(NotificationPreference existingPreference, NotificationPreference updatedPreference)
        {
            if (existingPreference != null && updatedPreference != null && !PreferenceIsSame(existingPreference, updatedPreference, out StringBuilder changes))
            {

                await this.interactionRecord.CreateAsync(
                    new AccountInteractionRecord
                    {
                        InteractionType = GetInteractionTypeFromPreferenceType(updatedPreference.preferenceType),
                        BusinessAgreementId = updatedPreference.contractAccountId > 0 ? updatedPreference.contractAccountId.ToString() : null,
                        Tokens = new Dictionary<string, string> { { "Changes", changes.ToString() } }
                    });
            }
        }

        /// <summary>
        /// Whatever the answer, the callback turns IsUnSmsToggled off when isOutagePrefType is true
        /// and IsAccSmsToggled off otherwise, with updates skipped, then opens the account
        /// information page when it receives true.
        /// </summary>
        private async Task DisplayMobileNumberNeededPopupAsync(bool isOutagePrefType)
        {
            await ShowAlertDialog(AppResources.MissingMobileNumberPopupMessage, AppResources.MissingMobileNumberPopupPostiveCTA, AppResources.MissingMobileNumberPopupNegativeCTA, AppResources.MissingMobileNumberPopupTitle, async (isupdating) =>
            {
                ShouldSkipUpdatingToService = true;
                if (isOutagePrefType)
                    IsUnSmsToggled = false;
                else
                    IsAccSmsToggled = false;
                ShouldSkipUpdatingToService = false;

                if (isupdating) await NavigateToAccountInfoPageAsync();
            });
        }

        /// <summary>
        /// Local time with UTC offset, the same format UpdatePreferencesAsync uses for lastUpdated.
        /// </summary>
        void updateAcceptedTermsAndConditionsTime()
        {
            AcceptedTermsAndConditionsTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
        }

        void ConfirmationPopUpExecute()
        {
            IsConfirmationPopUpVisible = false;
        }

        /// <summary>
        /// Restores the last saved threshold; if that value fails validation, both usage toggles
        /// are switched off without sending.
        /// </summary>
        void OnAmountUpdateCancelButtonClicked()
        {
            this.IsEditingAmount = false;
            this.ThresholdAmount.Value = this.SavedThresholdAmount;
            this.ThresholdAmount.Validate();
            if (this.ThresholdAmount.IsValid == false)
            {
                this.ShouldSkipUpdatingToService = true;
                this.IsUsgEmailToggled = false;
                this.IsUsgSmsToggled = false;
                this.ShouldSkipUpdatingToService = false;
            }
            this.IsEditingAmount = false;
        }

        /// <summary>
        /// Blank input is ignored. A valid amount closes the editor and resends both usage channels
        /// with their current subscriptions so the new threshold attribute is stored on each; the
        /// two sends run one after the other.
        /// </summary>
        async Task OnAmountUpdateSubmitButtonClickedAsync()
        {
            if (string.IsNullOrWhiteSpace(this.ThresholdAmount.Value))
                return;

            this.ThresholdAmount.Validate();
            if (this.ThresholdAmount.IsValid == true)
            {
                this.OnPropertyChanged(nameof(ThresholdWithDollarSign));
                this.IsEditingAmount = false;
                // Setting the count before the two sends lets the first successful one write an
                // interaction record.
                this.PreferenceUpdateCount = 2;
                await UpdatePreferencesAsync(IsUsgSmsToggled, "SMS", "USGALT", this.IsUsgDndToggled);
                await UpdatePreferencesAsync(IsUsgEmailToggled, "EMAIL", "USGALT", false);
            }
        }

        void OnValidateAmountEditingCommand()
        {
            this.ThresholdAmount.Validate();
            this.OnPropertyChanged(nameof(CanEnableUpdateAmountButton)); // disables/enables 'Update Amount' button on validation: Valid => Enabled
        }

        void GoBackToPreferencePage()
        {
            IsApplyAllPopUpVisible = false;
        }

        /// <summary>
        /// Opens the apply-all confirmation and moves accessibility focus to it.
        /// </summary>
        void ShowPopUp()
        {
            IsApplyAllPopUpVisible = true;
            SetPopupSemanticFocus?.Invoke();
        }

        /// <summary>
        /// Reads every preference set for the selected account, skips USGALT sets, and rebuilds
        /// each record as a copy marked with source "Mobile" and this device's token list before
        /// sending them through the all-accounts update. Success swaps the apply-all popup for the
        /// confirmation; a false result is turned into an exception so it reaches the same alert as
        /// a thrown failure.
        /// </summary>
        async Task UpdateAllPreferenceAccountsAsync()
        {
            try
            {
                // The response is dereferenced directly, so a null result ends in the catch with
                // the generic alert.
                PreferenceResponse? preference = await notificationService.GetAllPreferencesForAllAccountpdateAsync(AcconntNmberForServiceCall, App.Locator.CredentialsService.AuthToken);

                var updateList = new List<UpdatePreferenceRequest>();
                var updateListToPhone = new List<UpdatePreferenceRequest>();
                foreach (NotificationPreferenceSet p in preference.preferenceSets.Where(p => !p.preferenceType.Equals("USGALT", StringComparison.OrdinalIgnoreCase)))
                {
                    var item = new UpdatePreferenceRequest()
                    {
                        preferenceType = p.preferenceType,
                        preferences = p.preferences
                    };
                    var itemToPhone = new UpdatePreferenceRequest()
                    {
                        preferenceType = p.preferenceType,
                        preferences = new List<NotificationPreference>(),
                    };
                    foreach (NotificationPreference i in p.preferences)
                    {
                        // A push record with no contact value gets this device's token as its
                        // contact.
                        var newItem = new NotificationPreference()
                        {
                            bpId = i.bpId,
                            category = i.category,
                            channel = i.channel,
                            contactFrequency = i.contactFrequency,
                            contactType = i.contactType,
                            contactValue = string.Equals(i.channel, "PUSH", StringComparison.InvariantCultureIgnoreCase) && string.IsNullOrWhiteSpace(i.contactValue) ? GetDevicePushToken() : i.contactValue,
                            contractAccountId = i.contractAccountId,
                            createdDate = i.createdDate,
                            doNotDisturb = i.doNotDisturb,
                            doNotDisturbEnd = i.doNotDisturbEnd,
                            doNotDisturbStart = i.doNotDisturbStart,
                            isSubscribed = i.isSubscribed,
                            lastUpdated = i.lastUpdated,
                            mobileDevice = i.mobileDevice,
                            preferenceType = i.preferenceType,
                            primaryBpId = i.primaryBpId,
                            sapId = i.sapId,
                            sourceId = i.sourceId,
                            sourceSystem = "Mobile",
                            subCategory = i.subCategory,
                            termsAcceptedDate = i.termsAcceptedDate,
                            mobileDeviceTokens = new List<string> { GetDevicePushToken() },
                        };
                        itemToPhone.preferences.Add(newItem);
                    }
                    updateList.Add(item);
                    updateListToPhone.Add(itemToPhone);
                }

                // Only the rebuilt copies are sent.
                var isUpdated = await notificationService.UpdatePreferenceForAllAccountsAsync(updateListToPhone, App.Locator.CredentialsService.AuthToken);

                if (isUpdated)
                {
                    IsApplyAllPopUpVisible = false;
                    IsConfirmationPopUpVisible = true;
                    SetPopupSemanticFocus?.Invoke();
                }
                else
                {
                    throw new InvalidOperationException("Failed to update notification preferences. UpdatePreferenceForAllAccountsAsync returned false.");
                }
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                App.Telemetry.Error(ex, GetType(), nameof(UpdateAllPreferenceAccountsAsync));
            }
        }
    }
}
