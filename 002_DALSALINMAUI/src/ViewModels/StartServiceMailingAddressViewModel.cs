/*
 * Drives a mailing-address form used by both the start-service and stop-service flows. Each
 * address field is a validatable object whose required, pattern and length rules depend on the
 * chosen delivery region, and each field is revalidated when the view reports an edit. On
 * validate, the address is taken as entered in two cases: when it matches the service address, or
 * for foreign, military and general-delivery regions. Otherwise it goes to the address service,
 * and the recommendation and the entered address are both listed for the user to pick. The picked
 * address is written to the start or stop manager singleton before navigating on, or it is saved
 * as a draft. Rules attach to whichever field objects are current, so code that replaces a field
 * object must add its rules again afterward.
 */
using System.Net;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// The page reads and writes this state through bindings and through the commands built in the
    /// constructor. IsStopFlow decides whether values come from and go to StopServiceManager or
    /// StartServiceManager, and which page follows.
    /// </summary>
    public class StartServiceMailingAddressViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Display text of the chosen delivery region. GetDeliveryType maps it to a
        /// DeliveryRegionType by its index in DeliveryRegions, so that list's order must line up
        /// with the enum's integer values.
        /// </summary>
        private string deliverySelectedItem;
        private string stateArraySelectedItem;
        private bool isSameForAllAccounts;
        private bool isSameAsServiceAddress;
        private IAccountService accountService;
        private readonly IAddressService addressService;
        private readonly ICustomerService customerService;
        private PartialStartServiceApplicationItem sitecoreContent;
        private ValidatableObject<string> address1 = new ValidatableObject<string>();
        private ValidatableObject<string> address2 = new ValidatableObject<string>();
        private ValidatableObject<string> city = new ValidatableObject<string>();
        private ValidatableObject<string> stateSelectedItem = new ValidatableObject<string>();
        private ValidatableObject<string> zipcode = new ValidatableObject<string>();
        private ObservableCollection<string> state = new ObservableCollection<string>();
        private ObservableCollection<string> country = new ObservableCollection<string>();
        private List<string> deliveryRegion = new List<string>();
        private ValidatableObject<string> careOf = new ValidatableObject<string>();
        private bool isCountryVisible;
        private ValidatableObject<string> countrySelectedItem = new ValidatableObject<string>();
        private bool isSaveForLaterButtonVisible;
        private bool isServiceAddressEnabled = true;
        /// <summary>
        /// Backing value for Isbackground. Its setter replaces whatever is assigned with LightGray
        /// or Transparent, according to isSameAsServiceAddress.
        /// </summary>
        private Color isbackground = Colors.Transparent;
        private bool isSelectButtonVisible;
        private FormattedMailingAddress selectedAddress;
        /// <summary>
        /// Holds the address service's recommendation on the domestic path, while
        /// mailingEnteredaddressitems holds the address as typed. The entry the user picks from
        /// either list becomes selectedAddress.
        /// </summary>
        private ObservableCollection<FormattedMailingAddress> mailingaddressitems = new ObservableCollection<FormattedMailingAddress>();
        private ObservableCollection<FormattedMailingAddress> mailingEnteredaddressitems = new ObservableCollection<FormattedMailingAddress>();
        private int listViewHeight;
        private bool isValidatedMailingAddressVisible;

        public StartServiceMailingAddressViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService,
            IAccountService accountService, IAddressService addressService, ICustomerService customerService)
            : base(navigationService, dialogService)
        {
            this.navigationService = navigationService;
            this.accountService = accountService;
            this.dialogService = dialogService;
            this.addressService = addressService;
            this.customerService = customerService;
            // NextCommand and SaveForLaterCommand both end in OnDoneAsync, with save-for-later
            // passing true. The remaining commands each validate a single field when the view
            // invokes them.
            NextCommand = new Command(async () => await OnNextClickedAsync());
            SaveForLaterCommand = new Command(async () => await ExecuteSaveForLaterCommandAsync());
            ValidateCommand = new Command(OnValidateClicked);
            ValidateStreetEditingCommand = new Command(OnAddress1Editing);
            ValidateAptEditingCommand = new Command(OnAddress2Editing);
            ValidateCityEditingCommand = new Command(CityEditing);
            ValidateZipCodeEditingCommand = new Command(ZipCodeEditing);
            ValidateStateSelectedItem = new Command(OnSelectingStateEditing);
            ValidateCountrySelectedItem = new Command(OnSelectedCountryEditing);
            // The Sitecore content may be null. The save-for-later prompt allows for that.
            SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
        }

        /// <summary>
        /// Raised with "AlphaNumeric" when the foreign region is picked and "Numeric" for any other
        /// non-null region, so the view can switch the zip-code keyboard to match the rules just
        /// attached.
        /// </summary>
        public EventHandler<string> ZipCodeKeyboardChangeEventHandler { get; set; }
        /// <summary>
        /// When true, the service address is read from StopServiceManager, results are stored
        /// there, and navigation goes to the stop summary page. When false, StartServiceManager and
        /// the account additions page are used instead.
        /// </summary>
        public bool IsStopFlow { get; set; }

        /// <summary>
        /// Replacing this object through the setter leaves behind any rules attached to the
        /// previous one. The Add… rule methods use the backing field, so they attach to whichever
        /// object is current when they run.
        /// </summary>
        public ValidatableObject<string> Line1
        {
            get { return address1; }
            set { SetProperty(ref address1, value); }
        }

        public ValidatableObject<string> Line2
        {
            get { return address2; }
            set { SetProperty(ref address2, value); }
        }

        public ValidatableObject<string> City
        {
            get { return city; }
            set { SetProperty(ref city, value); }
        }

        public ValidatableObject<string> ZipCode
        {
            get { return zipcode; }
            set { SetProperty(ref zipcode, value); }
        }

        public ObservableCollection<string> States
        {
            get { return state; }
            set { SetProperty(ref state, value); }
        }

        public ObservableCollection<string> Country
        {
            get { return country; }
            set { SetProperty(ref country, value); }
        }

        public List<string> DeliveryRegions
        {
            get { return deliveryRegion; }
            set { SetProperty(ref deliveryRegion, value); }
        }

        public ValidatableObject<string> CareOf
        {
            get { return careOf; }
            set { SetProperty(ref careOf, value); }
        }

        public PartialStartServiceApplicationItem SitecoreContent
        {
            get => sitecoreContent;
            set
            {
                SetProperty(ref sitecoreContent, value);
            }
        }

        public bool IsCountryVisible
        {
            get { return isCountryVisible; }
            set { SetProperty(ref isCountryVisible, value); }
        }

        public bool IsSaveForLaterButtonVisible
        {
            get { return isSaveForLaterButtonVisible; }
            set { SetProperty(ref isSaveForLaterButtonVisible, value); }
        }

        public string DeliverySelectedItem
        {
            get => deliverySelectedItem;
            set
            {
                // A null selection only stores the value; rules, country visibility and the
                // keyboard stay as they were.
                if (value != null)
                {
                    SetProperty(ref deliverySelectedItem, value);
                    // Computed after the value is stored, because GetDeliveryType reads the
                    // backing field rather than the incoming value.
                    DeliveryRegionType deliveryRegionType = GetDeliveryType();
                    // Foreign, military and general-delivery regions all show the country picker.
                    // Only the foreign region swaps the state rule for a country rule and allows
                    // letters in the zip code.
                    if (deliveryRegionType == DeliveryRegionType.Foriegn || deliveryRegionType == DeliveryRegionType.Military || deliveryRegionType == DeliveryRegionType.GeneralDelivery)
                    {
                        IsCountryVisible = true;
                    }
                    else
                    {
                        IsCountryVisible = false;
                    }
                    if (deliveryRegionType == DeliveryRegionType.Foriegn)
                    {
                        // Only the zip-code methods clear their list before adding. The street,
                        // apt, city and country methods append to the existing rules of the
                        // current objects.
                        AddValidationRulesToStreet();
                        AddValidationRulesToApt();
                        AddValidationRulesToCity();
                        AddValidationRulesToZipCodeForeign();
                        AddValidationRuleToSelectedCountry();
                        // Revalidated at once so an existing zip value is rechecked against the
                        // newly attached pattern. For example, a zip containing letters that
                        // passed under the foreign rules fails once a domestic region is picked.
                        zipcode.Validate();
                        ZipCodeKeyboardChangeEventHandler?.Invoke(this,  "AlphaNumeric");
                    }
                    else
                    {
                        AddValidationRulesToStreet();
                        AddValidationRulesToApt();
                        AddValidationRulesToCity();
                        AddValidationRulesToZipCode();
                        AddValidationRuleToSelectedState();
                        zipcode.Validate();
                        // The country becomes an empty, rule-free object, so a country picked
                        // under the foreign region does not carry into a domestic request.
                        // OnValidateClicked later fills in "US" on the domestic path.
                        CountrySelectedItem = new ValidatableObject<string>();
                        ZipCodeKeyboardChangeEventHandler?.Invoke(this,  "Numeric");
                    }
                }
                else
                {
                    SetProperty(ref deliverySelectedItem, value);
                }
            }
        }

        public ValidatableObject<string> StateSelectedItem
        {
            get { return stateSelectedItem; }
            set { SetProperty(ref stateSelectedItem, value); }
        }

        public string StateArraySelectedItem
        {
            get => stateArraySelectedItem;
            set
            {
                if (value != null)
                {
                    // Assigns only when nothing is stored yet or the new string differs from the
                    // stored one; a null value is always assigned.
                    if (stateArraySelectedItem == null)
                    {
                        SetProperty(ref stateArraySelectedItem, value);
                    }
                    else if (!stateArraySelectedItem.Equals(value))
                    {
                        SetProperty(ref stateArraySelectedItem, value);
                    }
                }
                else
                {
                    SetProperty(ref stateArraySelectedItem, value);
                }
            }
        }

        public ValidatableObject<string> CountrySelectedItem
        {
            get => countrySelectedItem;
            set
            {
                if (value != null)
                {
                    // Skips the assignment when Equals reports that the new object matches the
                    // current one. A null value is always stored.
                    if (countrySelectedItem == null)
                    {
                        SetProperty(ref countrySelectedItem, value);
                    }
                    else if (!countrySelectedItem.Equals(value))
                    {
                        SetProperty(ref countrySelectedItem, value);
                    }
                }
                else
                {
                    SetProperty(ref countrySelectedItem, value);
                }
            }
        }

        public bool IsSameForAllAccounts
        {
            get
            {
                return isSameForAllAccounts;
            }
            set
            {
                SetProperty(ref isSameForAllAccounts, value);
                // True only in the Move workflow when this screen serves the start side, that is,
                // when IsStopFlow is false.
                bool isMoveFlowAndStopFlagIsEnabled = StartServiceManager.Instance.Workflow == WorkflowType.Move && !IsStopFlow;
                if (isSameForAllAccounts)
                {
                    // The alert appears only when all of these hold: the stop-side mailing address
                    // already has same-for-all-accounts set, the alert has not been shown since
                    // the last untick, and the screen is not loading.
                    if (isMoveFlowAndStopFlagIsEnabled && StopServiceManager.StopServiceManagerInstance.MailingAddress.IsSameAddressForAllAccounts && !IsMoveFlowPopupForAllAccountsOptedDisplayed && !IsScreenLoading)
                    {
                        IsMoveFlowPopupForAllAccountsOptedDisplayed = true;
                        // The alert task is not awaited, so the setter returns before the dialog
                        // closes.
                        ShowAlertDialog(AppResources.MailingAddressSameForAllSelectedWhileStartButNotOptedWhileStopInMove, "Please Note").ConfigureAwait(false);
                    }
                }
                // Unticking clears the shown flag, so ticking the box again can show the alert
                // once more.
                if (IsMoveFlowPopupForAllAccountsOptedDisplayed && !value)
                {
                    IsMoveFlowPopupForAllAccountsOptedDisplayed = false;
                }
            }
        }

        public bool IsSameAsServiceAddress
        {
            get { return isSameAsServiceAddress; }
            set
            {
                // The value is stored first, because the branches below read the backing field.
                SetProperty(ref isSameAsServiceAddress, value);
                if (isSameAsServiceAddress)
                {
                    // The start flow copies from StartServiceManager's service address; the else
                    // branch copies from StopServiceManager's.
                    if (!IsStopFlow)
                    {
                        // Disable service address fields
                        IsServiceAddressEnabled = false;
                        Isbackground = Colors.LightGray;

                        // Set mailing address values to match service address
                        Line1.Value = StartServiceManager.Instance.ServiceAddress.Address;
                        Line2.Value = StartServiceManager.Instance.ServiceAddress.Address2;
                        City.Value = StartServiceManager.Instance.ServiceAddress.City;
                        ZipCode.Value = StartServiceManager.Instance.ServiceAddress.PostalCode;
                        // The region is set before the country value because a non-foreign region
                        // replaces CountrySelectedItem with a new object. Setting "US" first would
                        // land on the discarded object. If DeliveryRegions has no United States
                        // entry, the setter receives null and nothing is replaced.
                        DeliverySelectedItem = DeliveryRegions.FirstOrDefault(q => q == AppResources.UnitedStates);
                        // State and country are fixed literals here, not values read from the
                        // service address.
                        StateSelectedItem.Value = "WA";
                        CountrySelectedItem.Value = "US";
                        CareOf.Value = string.Empty;
                        // Hides any earlier recommendation list, since this path never calls the
                        // address service.
                        IsValidatedMailingAddressVisible = false;
                        // Revalidates the state so that an error shown for an empty picker clears
                        // once "WA" is set.
                        OnSelectingStateEditing();
                    }
                    else
                    {
                        if (IsStopFlow)
                        {
                            // Disable service address fields
                            IsServiceAddressEnabled = false;
                            Isbackground = Colors.LightGray;

                            // Set mailing address values to match service address
                            Line1.Value = StopServiceManager.StopServiceManagerInstance.ServiceAddress.Address;
                            Line2.Value = StopServiceManager.StopServiceManagerInstance.ServiceAddress.Address2;
                            City.Value = StopServiceManager.StopServiceManagerInstance.ServiceAddress.City;
                            ZipCode.Value = StopServiceManager.StopServiceManagerInstance.ServiceAddress.PostalCode;
                            DeliverySelectedItem = DeliveryRegions.FirstOrDefault(q => q == AppResources.UnitedStates);
                            StateSelectedItem.Value = "WA";
                            CountrySelectedItem.Value = "US";
                            CareOf.Value = string.Empty;
                            IsValidatedMailingAddressVisible = false;
                            OnSelectingStateEditing();
                        }
                    }
                }
                else
                {
                    // With no stored mailing address, the lists are reloaded and every field
                    // becomes a fresh empty object. With a stored address, the current field
                    // values stay for the user to edit.
                    if (StartServiceManager.Instance == null || StartServiceManager.Instance.MailingAddress == null)
                    {
                        // Started without awaiting, so the replacements and rule setup below run
                        // while the lists are still loading.
                        OnLoadInitializerAsync().ConfigureAwait(false);
                        Line1 = new ValidatableObject<string>();
                        Line2 = new ValidatableObject<string>();
                        City = new ValidatableObject<string>();
                        ZipCode = new ValidatableObject<string>();
                        CareOf = new ValidatableObject<string>();
                        StateSelectedItem = new ValidatableObject<string>();
                    }

                    // Rules are attached after any replacement above, so they go onto the objects
                    // the page now binds to. The domestic zip and state rules are used here
                    // whatever region is selected.
                    AddValidationRulesToStreet();
                    AddValidationRulesToApt();
                    AddValidationRulesToCity();
                    AddValidationRulesToZipCode();
                    AddValidationRuleToSelectedState();
                    StateSelectedItem.Validate();

                    // Enable service address fields
                    Isbackground = Colors.Transparent;
                    IsServiceAddressEnabled = true;
                }
            }
        }

        public bool IsServiceAddressEnabled
        {
            get => isServiceAddressEnabled;
            set => SetProperty(ref isServiceAddressEnabled, value);
        }

        public Color Isbackground
        {
            get => isbackground;
            set
            {
                SetProperty(ref isbackground, value);
                // After the notification, the stored value is overwritten from
                // isSameAsServiceAddress, so the getter follows that flag rather than the value
                // that was assigned.
                if (isSameAsServiceAddress)
                {
                    isbackground = Colors.LightGray;
                }
                else
                {
                    isbackground = Colors.Transparent;
                }
            }
        }

        public bool IsSelectButtonVisible
        {
            get => isSelectButtonVisible;
            set => SetProperty(ref isSelectButtonVisible, value);
        }

        public FormattedMailingAddress SelectedAddress
        {
            get => selectedAddress;
            set => SetProperty(ref selectedAddress, value);
        }

        public ObservableCollection<FormattedMailingAddress> Mailingaddressitems
        {
            get => mailingaddressitems;
            // Stores the new collection without a change notification. The code itself only clears
            // and adds to the existing collections, and those operations are reported by the
            // collection.
            set => mailingaddressitems = value;
        }

        public ObservableCollection<FormattedMailingAddress> MailingEnteredaddressitems
        {
            get => mailingEnteredaddressitems;
            set => mailingEnteredaddressitems = value;
        }

        public int ListViewHeight
        {
            get => listViewHeight;
            set => SetProperty(ref listViewHeight, value);
        }

        public bool IsValidatedMailingAddressVisible
        {
            get => isValidatedMailingAddressVisible;
            set => SetProperty(ref isValidatedMailingAddressVisible, value);
        }

        /// <summary>
        /// Set once the move-flow alert has been shown, which limits it to one showing per tick of
        /// the same-for-all box.
        /// </summary>
        public bool IsMoveFlowPopupForAllAccountsOptedDisplayed { get; set; }
        /// <summary>
        /// While true, the same-for-all-accounts alert is not shown.
        /// </summary>
        public bool IsScreenLoading { get; set; }

        /// <summary>
        /// Each of these methods adds a required rule to the field's current backing object. Call
        /// it after that object has been replaced, or the rule goes to the object that is being
        /// discarded.
        /// </summary>
        public void AddValidationRulesToStreet()
        {
            AddIsNullOrEmptyRule(address1, Constants.AddressRequiredMessage);
        }

        public void AddValidationRulesToApt()
        {
            // The second address line gets the same required rule and message as the first.
            AddIsNullOrEmptyRule(address2, Constants.AddressRequiredMessage);
        }

        public void AddValidationRulesToCity()
        {
            AddIsNullOrEmptyRule(city, Constants.CityRequiredMessage);
        }

        public void AddValidationRuleToSelectedState()
        {
            AddIsNullOrEmptyRule(stateSelectedItem, Constants.StateRequiredMessage);
        }

        public void AddValidationRulesToZipCode()
        {
            // Clearing first lets domestic and foreign zip rules replace each other without
            // stacking. The digits-only pattern uses *, so it also matches an empty string;
            // emptiness is reported by the required rule instead.
            zipcode.Validations?.Clear();
            AddIsNullOrEmptyRule(zipcode, Constants.ZipCodeRequiredMessage);
            zipcode.Validations.Add(new Validations.Common.RegexPatternMatchRule<string> { ValidationMessage = Constants.ZipCodeInvalidMessage, RegexPatternTobeMatched = "^[0-9]*$" });
            // Minimum and maximum lengths come from the service-address constants and apply to
            // both domestic and foreign zip codes.
            zipcode.Validations.Add(new Validations.Common.RangeValidationRule<string> { ValidationMessage = Constants.ServiceAddZipCodeLengthErrorMessage, MaxLength = Constants.ServiceAddZipCodeMaxLength, MinimumLength = Constants.ServiceAddZipCodeMinimumLength });
        }

        public void AddValidationRulesToZipCodeForeign()
        {
            zipcode.Validations?.Clear();
            AddIsNullOrEmptyRule(zipcode, Constants.ZipCodeRequiredMessage);
            // Identical to the domestic set except the pattern also accepts ASCII letters. For
            // example, "AB12" passes here but fails the digits-only pattern.
            zipcode.Validations.Add(new Validations.Common.RegexPatternMatchRule<string> { ValidationMessage = Constants.ZipCodeInvalidMessage, RegexPatternTobeMatched = "^[A-Za-z0-9]*$" });
            zipcode.Validations.Add(new Validations.Common.RangeValidationRule<string> { ValidationMessage = Constants.ServiceAddZipCodeLengthErrorMessage, MaxLength = Constants.ServiceAddZipCodeMaxLength, MinimumLength = Constants.ServiceAddZipCodeMinimumLength });
        }

        public void AddValidationRuleToSelectedCountry()
        {
            AddIsNullOrEmptyRule(countrySelectedItem, Constants.CountryRequiredMessage);
        }

        private void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
        {
            // The message passed in is the one shown when the field's value is null or empty.
            fieldToBeValidated.Validations.Add(new Validations.Common.IsNotNullOrEmptyRule<string> { ValidationMessage = validationMessage });
        }


        public void OnAddress1Editing()
        {
            // Each editing handler revalidates just its own field, so only that field's error
            // updates when the view invokes the matching command.
            address1.Validate();
        }

        public void OnAddress2Editing()
        {
            address2.Validate();
        }

        public void CityEditing()
        {
            city.Validate();
        }

        public void ZipCodeEditing()
        {
            zipcode.Validate();
        }

        public void OnSelectingStateEditing()
        {
            // A null value means no state has been chosen yet, so nothing is validated and no
            // error appears.
            if (StateSelectedItem.Value == null)
            {
               return;
            }
            else
            {
                // A state object that was replaced with a fresh, rule-free one, as
                // OnValidateClicked and IsSameAsServiceAddress do, gets its required rule back
                // here once it holds a non-empty value.
                if (!string.IsNullOrEmpty(StateSelectedItem.Value) && StateSelectedItem.Validations.Count == 0)
                {
                    AddValidationRuleToSelectedState();
                }
                StateSelectedItem.Validate();
            }
        }

        public void OnSelectedCountryEditing()
        {
            if (CountrySelectedItem.Value == null)
            {
                return;
            }
            else
            {
                // Same rule restoration as for the state, so a country object reset to empty
                // regains its required rule once a country is picked.
                if (!string.IsNullOrEmpty(CountrySelectedItem.Value) && CountrySelectedItem.Validations.Count == 0)
                {
                    AddValidationRuleToSelectedCountry();
                }
                CountrySelectedItem.Validate();
            }
        }

        /// <summary>
        /// To validate and enable validated address section .
        /// </summary>
        public async void OnValidateClicked()
        {
            // Runs as async void from ValidateCommand, so every failure is caught and logged here
            // and never reaches the caller.
            try
            {
                // Earlier results and the select button are cleared before any check, so a failed
                // validation leaves both lists empty.
                Mailingaddressitems.Clear();
                MailingEnteredaddressitems.Clear();
                IsSelectButtonVisible = false;

                // In the same-as-service case, the picker that fits the region is validated too.
                // The fields themselves are validated again just below in every case.
                if (IsSameAsServiceAddress)
                {
                    address1.Validate();
                    address2.Validate();
                    city.Validate();
                    zipcode.Validate();
                    var deliveryRegionTypes = GetDeliveryType();
                    if (deliveryRegionTypes == DeliveryRegionType.Foriegn || deliveryRegionTypes == DeliveryRegionType.Military || deliveryRegionTypes == DeliveryRegionType.GeneralDelivery)
                    {
                        countrySelectedItem.Validate();
                    }
                    else
                    {
                        stateSelectedItem.Validate();
                    }
                }
                address1.Validate();
                address2.Validate();
                city.Validate();
                zipcode.Validate();
                // IsValid is nullable; null means the field was never validated and counts as
                // invalid. The second address line is not part of this gate.
                if (address1.IsValid != null && address1.IsValid.Value && city.IsValid != null && city.IsValid.Value
                    && zipcode.IsValid != null && zipcode.IsValid.Value)
                {
                    ValidateMailingAddressRequest mailingAddressInfo = new ValidateMailingAddressRequest();
                    mailingAddressInfo.address1 = address1.Value;
                    mailingAddressInfo.address2 = address2.Value;
                    mailingAddressInfo.city = city.Value;
                    mailingAddressInfo.postalCode = zipcode.Value;
                    // The state is sent even for foreign-type regions; the country is added below
                    // according to the region.
                    mailingAddressInfo.stateOrProvince = StateSelectedItem.Value;

                    var deliveryRegionTypes = GetDeliveryType();

                    // The save-for-later button appears as soon as the core fields pass, whether
                    // or not the region check below succeeds.
                    IsSaveForLaterButtonVisible = true;
                    if (deliveryRegionTypes == DeliveryRegionType.Foriegn || deliveryRegionTypes == DeliveryRegionType.Military || deliveryRegionTypes == DeliveryRegionType.GeneralDelivery)
                    {
                        // This reads as "value present OR (IsValid set and true)". Any non-null
                        // country value, even an empty string, lets the request go ahead.
                        if (countrySelectedItem.Value != null || countrySelectedItem.IsValid != null && countrySelectedItem.IsValid.Value)
                        {
                            mailingAddressInfo.country = countrySelectedItem.Value;
                            await SendValidatedDetailsToServer(mailingAddressInfo);
                        }
                        else
                        {
                            countrySelectedItem.Validate();
                            IsActivityInProgress = false;
                        }
                        // Returns so the domestic state check below never runs for these regions.
                        return;
                    }
                    if (StateSelectedItem.IsValid != null && StateSelectedItem.IsValid.Value)
                    {
                        // Domestic requests always carry the literal "US" as their country.
                        CountrySelectedItem.Value = "US";
                        mailingAddressInfo.country = CountrySelectedItem.Value;
                        await SendValidatedDetailsToServer(mailingAddressInfo);
                    }
                    else
                    {
                        StateSelectedItem.Validate();
                        IsActivityInProgress = false;
                    }
                }
                else
                {
                    // On failure, messages are shown and the picker that does not apply to the
                    // region is replaced with an empty object. That drops its rules and any error
                    // shown on it.
                    address1.Validate();
                    address2.Validate();
                    city.Validate();
                    zipcode.Validate();
                    var deliveryRegionTypes = GetDeliveryType();
                    if (deliveryRegionTypes == DeliveryRegionType.Foriegn || deliveryRegionTypes == DeliveryRegionType.Military
                        || deliveryRegionTypes == DeliveryRegionType.GeneralDelivery)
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
                App.Telemetry.Error(ex, GetType(), nameof(OnValidateClicked));
            }
        }

        /// <summary>
        /// Called only after OnValidateClicked's checks pass. Without network access it alerts and
        /// returns. With IsSameAsServiceAddress it stores the form values and navigates at once.
        /// For foreign, military and general-delivery regions it lists only the entered address;
        /// otherwise it asks the address service and lists both the recommendation and the entered
        /// address.
        /// </summary>
        private async Task SendValidatedDetailsToServer(ValidateMailingAddressRequest mailingAddressInfo)
        {
            try
            {
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    // This early return skips the reset at the end of the method, so the flag is
                    // cleared here.
                    IsActivityInProgress = false;
                    return;
                }
                // The same-as-service path needs no pick from the user, so it bypasses
                // SelectedAddress and OnDoneAsync entirely.
                if (IsSameAsServiceAddress)
                {
                    // care_of is never set on this object, and CareOf was emptied when the box was
                    // ticked.
                    UpdateMailingAddressInfo updateMailingAddressInfo = new UpdateMailingAddressInfo();
                    updateMailingAddressInfo.DeliveryRegion = deliverySelectedItem;
                    updateMailingAddressInfo.line_1 = address1.Value;
                    updateMailingAddressInfo.line_2 = address2.Value;
                    updateMailingAddressInfo.city = city.Value;
                    updateMailingAddressInfo.postal_code = zipcode.Value;
                    updateMailingAddressInfo.state = stateSelectedItem.Value;
                    updateMailingAddressInfo.country = countrySelectedItem.Value;
                    updateMailingAddressInfo.IsSameAsServiceAddress = IsSameAsServiceAddress;
                    updateMailingAddressInfo.IsSameAddressForAllAccounts = IsSameForAllAccounts;
                    updateMailingAddressInfo.IsSameAddressForAllAccounts = IsSameForAllAccounts;
                    IsValidatedMailingAddressVisible = false;
                    if (!IsStopFlow)
                    {
                        StartServiceManager.Instance.MailingAddress = updateMailingAddressInfo;
                        await navigationService.NavigateToAsync("StartServiceAccountAdditionsPage");
                    }
                    else
                    {
                        StopServiceManager.StopServiceManagerInstance.MailingAddress = updateMailingAddressInfo;
                        await navigationService.NavigateToAsync("StopServiceSummaryPage");
                    }
                }
                else
                {
                    try
                    {
                        var deliveryRegionTypes = GetDeliveryType();
                        if (deliveryRegionTypes == DeliveryRegionType.Foriegn || deliveryRegionTypes == DeliveryRegionType.Military || deliveryRegionTypes == DeliveryRegionType.GeneralDelivery)
                        {
                            mailingaddressitems.Clear();
                            mailingEnteredaddressitems.Clear();
                            var mailingAddressList = new UpdateMailingAddressInfo();
                            mailingAddressList.line_1 = Line1.Value;
                            mailingAddressList.line_2 = Line2.Value;
                            mailingAddressList.city = City.Value;
                            mailingAddressList.postal_code = ZipCode.Value;
                            mailingAddressList.state = StateSelectedItem.Value;
                            mailingAddressList.country = CountrySelectedItem.Value;
                            // Example: Line1 "1 A St", Line2 "Unit 2", City " Town ", state "WA"
                            // and zip "12345" give "1 A St Unit 2, Town, WA 12345". Only the city
                            // is trimmed, and an empty second line leaves a space before the first
                            // comma.
                            MailingEnteredaddressitems.Add(new FormattedMailingAddress 
                            { MailingAddressInfo = mailingAddressList, FormattedEnteredmailingAddress = Line1.Value + " " + Line2.Value + ", " + City.Value.Trim() + ", " + StateSelectedItem.Value + " " + ZipCode.Value });
                            // Fixed height used for a list showing a single entry.
                            ListViewHeight = 40;
                            IsValidatedMailingAddressVisible = true;
                            IsActivityInProgress = false;
                            return;
                        }
                        // Sends the request fields built in OnValidateClicked, including the
                        // country it set for the region.
                        var mailingAddressResponse = await addressService.MailingValidateAddress(mailingAddressInfo.address1, mailingAddressInfo.address2,
                                mailingAddressInfo.city, mailingAddressInfo.postalCode, mailingAddressInfo.stateOrProvince, mailingAddressInfo.country);
                        // A null response and a response with isValid false both end in the
                        // invalid-address alert.
                        if (mailingAddressResponse != null && mailingAddressResponse.isValid)
                        {
                            MailingAddressModel addressRecommendation = mailingAddressResponse.address;
                            mailingaddressitems.Clear();
                            mailingEnteredaddressitems.Clear();
                            var mailingAddressList = new UpdateMailingAddressInfo();
                            mailingAddressList.line_1 = addressRecommendation.address1;
                            mailingAddressList.line_2 = addressRecommendation.address2;
                            mailingAddressList.city = addressRecommendation.city;
                            mailingAddressList.postal_code = addressRecommendation.postalCode;
                            mailingAddressList.state = addressRecommendation.stateOrProvince;
                            mailingAddressList.country = addressRecommendation.country;
                            // The recommendation's text is built from the service's fields without
                            // trimming, unlike the entered city below.
                            Mailingaddressitems.Add(new FormattedMailingAddress
                            { MailingAddressInfo = mailingAddressList, FormattedmailingAddress = mailingAddressList.line_1 + " " + mailingAddressList.line_2 + ", " + mailingAddressList.city + ", " + mailingAddressList.state + " " + mailingAddressList.postal_code });

                            var mailingAddressListInfo = new UpdateMailingAddressInfo();
                            mailingAddressListInfo.line_1 = Line1.Value;
                            mailingAddressListInfo.line_2 = Line2.Value;
                            mailingAddressListInfo.city = City.Value;
                            mailingAddressListInfo.postal_code = ZipCode.Value;
                            mailingAddressListInfo.state = StateSelectedItem.Value;
                            mailingAddressListInfo.country = CountrySelectedItem.Value;
                            // The entered entry is built from the form fields, which hold the same
                            // values sent in the request.
                            MailingEnteredaddressitems.Add(new FormattedMailingAddress
                            { MailingAddressInfo = mailingAddressListInfo, FormattedEnteredmailingAddress = Line1.Value + " " + Line2.Value + ", " + City.Value.Trim() + ", " + StateSelectedItem.Value + " " + ZipCode.Value });
                            ListViewHeight = 40;
                            IsValidatedMailingAddressVisible = true;
                            IsActivityInProgress = false;
                        }
                        else
                        {
                            await ShowAlertDialog("Your mailing address is invalid. Please try again.", "");
                        }
                    }
                    catch (HttpRequestExceptionEx httpEx)
                    {
                        // An HTTP 404 from the service is treated as an unrecognised address.
                        // Other codes show the server's message when one is present, or a generic
                        // one otherwise.
                        if (httpEx.HttpCode == HttpStatusCode.NotFound)
                        {
                            await ShowAlertDialog("Your mailing address is invalid. Please try again.", "");
                        }
                        else
                        {
                            await ShowAlertDialog(httpEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", "");
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Telemetry.Error(ex, GetType(), nameof(SendValidatedDetailsToServer));
                        await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "");
                    }
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                // Reached by failures outside the inner try, such as the network check or the
                // navigation on the same-as-service path.
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", "");
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "");
                App.Telemetry.Error(ex, GetType(), nameof(SendValidatedDetailsToServer));
            }
            // Every path except the no-network return reaches this reset.
            IsActivityInProgress = false;
        }

        public async Task OnNextClickedAsync()
        {
            // Next passes the selection forward without saving a draft.
            await OnDoneAsync(false);
        }
        public async Task ExecuteSaveForLaterCommandAsync()
        {
            // Here the selection is checked before validity; OnDoneAsync checks validity first.
            if (SelectedAddress != null)
            {
                await OnDoneAsync(true);
            }
            else
            {
                // When the page content is missing, the alert shows with empty text and an empty
                // title.
                await ShowAlertDialog(SitecoreContent?.SelectAddressText ?? string.Empty, SitecoreContent?.SorryText ?? string.Empty);
            }
        }

        /// <summary>
        /// This relies on IsValid results from the last Validate call. With no SelectedAddress the
        /// select-address prompt is shown instead.
        /// </summary>
        public async Task OnDoneAsync(bool IsSaveForLaterButtonClicked)
        {
            // Same gate as in OnValidateClicked: the first line, the city and the zip must have
            // been validated and must have passed.
            if (address1.IsValid != null && address1.IsValid.Value && city.IsValid != null && city.IsValid.Value && zipcode.IsValid != null
                    && zipcode.IsValid.Value)
            {
                if (SelectedAddress == null)
                {
                    await ShowAlertDialog(SitecoreContent?.SelectAddressText ?? string.Empty, SitecoreContent?.SorryText ?? string.Empty);
                    return;
                }
                // Care-of, the region and both flags are copied onto the picked item's info
                // object, because the recommendation and entered-address objects are built without
                // them.
                SelectedAddress.MailingAddressInfo.care_of = careOf.Value;
                SelectedAddress.MailingAddressInfo.DeliveryRegion = deliverySelectedItem;
                SelectedAddress.MailingAddressInfo.IsSameAsServiceAddress = IsSameAsServiceAddress;
                SelectedAddress.MailingAddressInfo.IsSameAddressForAllAccounts = IsSameForAllAccounts;
                if (IsSaveForLaterButtonClicked)
                {
                    // Save for later stores the address in StartServiceManager even when
                    // IsStopFlow is true.
                    StartServiceManager.Instance.MailingAddress = SelectedAddress.MailingAddressInfo;
                    await SaveForLaterAsync();
                }
                else
                {
                    if (!IsStopFlow)
                    {
                        StartServiceManager.Instance.MailingAddress = SelectedAddress.MailingAddressInfo;
                        await navigationService.NavigateToAsync("StartServiceAccountAdditionsPage");
                    }
                    else
                    {
                        StopServiceManager.StopServiceManagerInstance.MailingAddress = SelectedAddress.MailingAddressInfo;
                        await navigationService.NavigateToAsync("StopServiceSummaryPage");
                    }
                }
            }
            else
            {
                // Shows each field's messages. The state picker is validated even for foreign-type
                // regions.
                address1.Validate();
                address2.Validate();
                city.Validate();
                zipcode.Validate();
                stateSelectedItem.Validate();
            }
        }
         
         /// <summary>
         /// Saves the draft under the page name given here. On success the user goes to
         /// ManageApplicationsPage; otherwise a generic alert is shown. The busy flag is cleared
         /// before either outcome.
         /// </summary>
         public async Task SaveForLaterAsync()
            {
                IsActivityInProgress = true;
                bool result = await ApplicationDraftsHandler.Instance(customerService).SaveForLaterAsync("StartServiceMailingAddressPage");
                IsActivityInProgress = false;
                if (result)
                {
                     await navigationService.NavigateToAsync("ManageApplicationsPage", true);
                }
                else
                {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "");
                }
            }
        

        /// <summary>
        /// Runs only with network access and a non-empty auth token; without a token it returns
        /// without any alert. When it runs, it loads countries and states, then preselects the
        /// United States region and the "WA" state.
        /// </summary>
        public async Task OnLoadInitializerAsync(bool useCache = true)
        {
            try
            {
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }
                if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
                {
                    IsActivityInProgress = true;
                    await GetCountries(true);
                    // Setting the region runs its setter. For a non-foreign entry, that attaches
                    // rules and replaces CountrySelectedItem with an empty object.
                    DeliverySelectedItem = DeliveryRegions.FirstOrDefault(q => q == AppResources.UnitedStates);
                    // First throws when the loaded states are non-empty but lack "WA". The general
                    // catch below then shows an error alert with no message text.
                    StateSelectedItem.Value = States.Where(x => x.Equals("WA")).First().ToString();
                    IsActivityInProgress = false;
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error);
                return;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializerAsync));
                IsActivityInProgress = false;
                await ShowAlertDialog("", AppResources.Error);
                return;
            }
            finally
            {
                // The finally block clears the busy flag on every exit, including the no-network
                // return.
                IsActivityInProgress = false;
            }
        }

        public async Task GetCountries(bool useCache = true)
        {
            // Both calls finish before either list is cleared, so a failed call leaves the
            // previous lists in place.
            var countryResponse = await addressService.GetCountry(App.Locator.CredentialsService.AuthToken, useCache);
            var response = await addressService.GetStates(App.Locator.CredentialsService.AuthToken, useCache); 
            States.Clear();
            Country.Clear();
            foreach (var entry in countryResponse)
            {
                // Country entries with a null Key are skipped, while state keys are added without
                // filtering.
                if (entry.Key != null)
                Country.Add(entry.Key);
            }
            foreach (var item in response)
            {
                States.Add(item.Key);
            }
            // These fallbacks keep at least one entry in each list. With no states returned, the
            // "WA" lookups in OnLoadInitializerAsync and IsApplicationResumed still find a match.
            if (States.Count == 0)
            {
                States.Add("WA");
            }
            if (Country.Count == 0)
            {
                country.Add("US");
            }
        }

        /// <summary>
        /// Reinitializes the page contents.
        /// </summary>
        public async Task ResetPageAsync()
        {
            // Every field object is replaced first and only then do rules attach, so the rules
            // land on the objects the page will bind to.
            Line1 = new ValidatableObject<string>();
            Line2 = new ValidatableObject<string>();
            City = new ValidatableObject<string>();
            ZipCode = new ValidatableObject<string>();
            StateSelectedItem = new ValidatableObject<string>();
            States = new ObservableCollection<string>();
            Country = new ObservableCollection<string>();
            DeliveryRegions = new List<string>();
            CareOf = new ValidatableObject<string>();
            // The country starts as an empty object until a region change or validation
            // replaces it.
            CountrySelectedItem = new ValidatableObject<string>();
            AddValidationRulesToStreet();
            AddValidationRulesToApt();
            AddValidationRulesToCity();
            AddValidationRuleToSelectedState();
            AddValidationRulesToZipCode();
            // Regions load after the rules are attached, and GetDeliveryType relies on this list's
            // order.
            DeliveryRegions = DeliveryRegionLoad.LoadDeliveryRegionTypes();
            Isbackground = Colors.Transparent;
            // Setting IsSameAsServiceAddress to false next runs the setter's unticked branch. That
            // branch sets IsServiceAddressEnabled back to true and, when no mailing address is
            // stored, starts its own reload.
            IsServiceAddressEnabled = false;
            IsSameAsServiceAddress = false;
            // If the move-flow alert flag was set, this assignment clears it through the setter.
            IsSameForAllAccounts = false;
            // Loads the lists and applies the default region and state.
            await OnLoadInitializerAsync();
        }
        /// <summary>
        /// Maps the selected text to a region by its position in DeliveryRegions, comparing that
        /// index with each enum member's integer value. For example, text at the index equal to
        /// (int)DeliveryRegionType.POBox returns POBox. Text missing from the list gives -1,
        /// matches no case, and falls back to UnitedStatesStandard.
        /// </summary>
        private DeliveryRegionType GetDeliveryType()
        {
            DeliveryRegionType deliveryRegionType = DeliveryRegionType.UnitedStatesStandard;
            try
            {
                switch (DeliveryRegions.IndexOf(deliverySelectedItem))
                {
                    case ((int)DeliveryRegionType.UnitedStatesStandard):
                        deliveryRegionType = DeliveryRegionType.UnitedStatesStandard;
                        break;
                    case ((int)DeliveryRegionType.POBox):
                        deliveryRegionType = DeliveryRegionType.POBox;
                        break;
                    case ((int)DeliveryRegionType.PMB):
                        deliveryRegionType = DeliveryRegionType.PMB;
                        break;
                    case ((int)DeliveryRegionType.Foriegn):
                        deliveryRegionType = DeliveryRegionType.Foriegn;
                        break;
                    case ((int)DeliveryRegionType.Military):
                        deliveryRegionType = DeliveryRegionType.Military;
                        break;
                    case ((int)DeliveryRegionType.GeneralDelivery):
                        deliveryRegionType = DeliveryRegionType.GeneralDelivery;
                        break;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(GetDeliveryType));
            }
            return deliveryRegionType;
        }

        /// <summary>
        /// Restores the form from StartServiceManager's stored mailing address when one exists,
        /// whichever flow is active. It runs as async void, so failures are caught here and shown
        /// as a generic alert.
        /// </summary>
        public async void IsApplicationResumed()
        {
            try
            {
            if (StartServiceManager.Instance != null && StartServiceManager.Instance.MailingAddress != null)
            {
                await GetCountries(true);
                // The lists load before any selection, so the First lookups below have entries to
                // match against.
                DeliveryRegions = DeliveryRegionLoad.LoadDeliveryRegionTypes();
                if (StartServiceManager.Instance.MailingAddress.DeliveryRegion != null)
                {
                    // Setting the region first attaches its rules, and for non-foreign regions it
                    // replaces CountrySelectedItem, so no stored country value is restored. First
                    // throws if the stored region text is not in the list, which ends in the
                    // catch.
                    DeliverySelectedItem = DeliveryRegions.Where(x => x.Equals(StartServiceManager.Instance.MailingAddress.DeliveryRegion)).First().ToString();
                }
                CareOf.Value = StartServiceManager.Instance.MailingAddress.care_of;
                Line1.Value = StartServiceManager.Instance.MailingAddress.line_1;
                Line2.Value = StartServiceManager.Instance.MailingAddress.line_2;
                City.Value = StartServiceManager.Instance.MailingAddress.city;
                ZipCode.Value = StartServiceManager.Instance.MailingAddress.postal_code;
                if (StartServiceManager.Instance.MailingAddress.state != null)
                {
                    // A stored state that is missing from the loaded list also throws here.
                    StateSelectedItem.Value = States.Where(x => x.Equals(StartServiceManager.Instance.MailingAddress.state)).First().ToString();
                }
                else
                {
                    StateSelectedItem.Value = States.Where(x => x.Equals("WA")).First().ToString();
                }
                // Set last because, when true, the setter overwrites the restored fields with the
                // service address values.
                IsSameAsServiceAddress = StartServiceManager.Instance.MailingAddress.IsSameAsServiceAddress;
                // The move-flow alert can show from here unless IsScreenLoading is set.
                IsSameForAllAccounts = StartServiceManager.Instance.MailingAddress.IsSameAddressForAllAccounts;
            }
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                App.Telemetry.Error(ex, GetType(), nameof(IsApplicationResumed));
            }
        }

        /// <summary>
        /// NextCommand and SaveForLaterCommand are typed as Command and the rest as ICommand; the
        /// constructor assigns all of them.
        /// </summary>
        public Command NextCommand { get; set; }
        public Command SaveForLaterCommand { get; set; }
        public ICommand ValidateStreetEditingCommand { get; set; }
        public ICommand ValidateAptEditingCommand { get; set; }
        public ICommand ValidateCityEditingCommand { get; set; }
        public ICommand ValidateZipCodeEditingCommand { get; set; }

        public ICommand ValidateCommand { get; set; }
        public ICommand ValidateStateSelectedItem { get; set; }
        public ICommand ValidateCountrySelectedItem { get; set; }
    }
}
