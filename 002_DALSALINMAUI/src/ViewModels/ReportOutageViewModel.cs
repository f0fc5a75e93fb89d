/*
 * Runs the power-outage report page. Signed-in users pick one of their accounts' service addresses
 * from a list. Other users, or anyone who picks "Enter power outage address", type an address that
 * is validated and sent to the address service for verification. OnAppearingAsync chooses which
 * panel shows, clears the fields, loads usage points for every account into UsageData, the picker
 * list and the account mapper list, then clears the fields again. Both paths end on the
 * phone-number page or with a gas or unauthenticated notice.
 */
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Providers;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Inherits the Line1, Line2, City and ZipCode fields, their validation rules and Line1
    /// autocomplete from ServiceAddressAutocomplete. The base class's address1, address2, city and
    /// zipcode fields are what this class validates and copies into the outage request.
    /// </summary>
    public class ReportOutageViewModel : ServiceAddressAutocomplete, IReportOutageViewModel
    {
        #region Properties
        /// <summary>
        /// Backing field for the picker selection. Null means nothing is picked, and writes go
        /// through ActivitySelectedItem so that a new value starts ExecuteSelectionAsync.
        /// </summary>
        private string? activitySelectedItem;
        private string accountNo;
        private IOutageService outageService;
        private IAccountService accountService;
        /// <summary>
        /// Has the same name as the base class's protected field, so code in this class reads this
        /// one. The constructor sets both fields to the same instance.
        /// </summary>
        private readonly IAddressService addressService;
        readonly IAppManager appManager;
        private bool isSelectAddressVisible;
        private bool isAddressFillingVisible;
        private bool isGasMetertypeVisible;
        private bool isGasPopUpDetailVisible;
        private bool isGasUnauthenticatedPopUpDetailVisible;
        /// <summary>
        /// Starts null and only becomes a list in ResetPage. ResetPage must therefore run before
        /// OnLoadInitializerAsync, or UsageData.Clear() there throws into its general catch.
        /// </summary>
        private List<LegacyUsagePoint> usageData;
        private List<LegacyVerifyAddressInfo> verifyData;
        public IOutageNotificationsViewModel OutageNotificationsViewModel;
        private ValidatableObject<string> provinceCode = new ValidatableObject<string>();
        private ObservableCollection<string> completeAddresses = new ObservableCollection<string>();
        /// <summary>
        /// Holds the typed address from the moment OnVerifyClickedAsync fills it until
        /// VerifyAddressRequestBody copies it into the request.
        /// </summary>
        private LegacyAddressInfo OutageInfo = new LegacyAddressInfo();
        /// <summary>
        /// Links each loaded usage point to its account number, so a picked address can be passed
        /// on together with its account. Each load appends to this list, and this class never
        /// clears it.
        /// </summary>
        private List<AccountNumberUsagePointMapper> accounNumberUsagePointMapperList = new List<AccountNumberUsagePointMapper>();
        /// <summary>
        /// Re-entry flag for ExecuteSelectionAsync: while it is true, further selections return at
        /// once.
        /// </summary>
        public bool IsSelected;
        /// <summary>
        /// A single instance is reused for every single-match verification. Its fields are
        /// overwritten each time before it is passed to the phone-number page.
        /// </summary>
        private LegacyVerifyAddressInfo verifiedAddressInfo = new LegacyVerifyAddressInfo();

        #endregion

        #region Constructors
        public ReportOutageViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService, IAddressService addressService, IOutageService outageService, IOutageNotificationsViewModel outageNotificationsViewModel, IAppManager appManager)
            : base(navigationService, dialogService, addressService)
        {
            this.navigationService = navigationService;
            this.accountService = accountService;
            this.outageService = outageService;
            this.addressService = addressService;
            this.OutageNotificationsViewModel = outageNotificationsViewModel;
            this.appManager = appManager;

            // The async handlers are started from async lambdas, which the Command invokes without
            // awaiting.
            VerifyCommand = new Command(async () => await OnVerifyClickedAsync());
            ValidateAddress1EditingCommand = new Command(async () => await OnAddress1EditingAsync());
            ValidateAddress2EditingCommand = new Command(OnAddress2Editing);
            ValidateCityEditingCommand = new Command(CityEditing);
            ValidateZipCodeEditingCommand = new Command(ZipCodeEditing);
            ClosePopup = new Command(ExecutPopupClose);
            CloseUnPopup = new Command(ExecuteUnauthenticatedPopupClose);
            TapReportInfoIcon = new Command(TapCreateAccountInfoIcon);

            AddValidationRulesToStreet();
            AddValidationRulesToApt();
            AddValidationRulesToCity();
            AddValidationRulesToZipCode();
            IsGasMetertypeVisible = false;
            // The page starts out busy. OnAppearingAsync clears the flag once loading finishes.
            IsActivityInProgress = true;
        }

        #endregion

        #region Public Properties
        public ICommand TapReportInfoIcon { get; set; }

        public ValidatableObject<string> ProvinceCode
        {
            get => provinceCode;
            set
            {
                SetProperty(ref provinceCode, value);
            }
        }

        /// <summary>
        /// A non-null value that differs from the current one is stored, and ExecuteSelectionAsync
        /// then starts without being awaited. Setting the same value again does nothing, so there
        /// is no repeat navigation. Null is stored without running a selection, which is how
        /// ResetPickerSelectedAddress lets the same address count as a new pick.
        /// </summary>
        public string? ActivitySelectedItem
        {
            get => activitySelectedItem;
            set
            {
                if (value is not null)
                {
                    if (activitySelectedItem is null)
                    {
                        SetProperty(ref activitySelectedItem, value);
                        ExecuteSelectionAsync(activitySelectedItem).ConfigureAwait(false);
                    }
                    else if (!activitySelectedItem.Equals(value))
                    {
                        SetProperty(ref activitySelectedItem, value);
                        ExecuteSelectionAsync(activitySelectedItem).ConfigureAwait(false);
                    }
                }
                else
                    SetProperty(ref activitySelectedItem, value);
            }
        }
        public ObservableCollection<string> CompleteAddresses
        {
            get => completeAddresses;
            set
            {
                SetProperty(ref completeAddresses, value);
            }
        }

        public string AccountNo
        {
            get => accountNo;
            set => SetProperty(ref accountNo, value);
        }

        /// <summary>
        /// Set to true only when a single verified match sends the user to the phone-number page.
        /// Nothing in this class sets it back.
        /// </summary>
        public bool IsSuccess { get; set; }

        public bool IsSelectAddressVisible
        {
            get => isSelectAddressVisible;
            set => SetProperty(ref isSelectAddressVisible, value);
        }

        public bool IsAddressFillingVisible
        {
            get => isAddressFillingVisible;
            set => SetProperty(ref isAddressFillingVisible, value);
        }

        public bool IsGasMetertypeVisible
        {
            get => isGasMetertypeVisible;
            set => SetProperty(ref isGasMetertypeVisible, value);
        }

        public bool IsGasPopUpDetailVisible
        {
            get => isGasPopUpDetailVisible;
            set => SetProperty(ref isGasPopUpDetailVisible, value);
        }

        public bool IsGasUnauthenticatedPopUpDetailVisible
        {
            get => isGasUnauthenticatedPopUpDetailVisible;
            set => SetProperty(ref isGasUnauthenticatedPopUpDetailVisible, value);
        }

        /// <summary>
        /// Neither this setter nor VerifyData's raises a change notification.
        /// </summary>
        public List<LegacyUsagePoint> UsageData
        {
            get => usageData;
            set
            {
                usageData = value;
            }
        }

        public List<LegacyVerifyAddressInfo> VerifyData
        {
            get => verifyData;
            set
            {
                verifyData = value;
            }
        }


        public Command VerifyCommand { get; set; }

        public System.Windows.Input.ICommand ValidateAddress1EditingCommand { get; set; }
        public System.Windows.Input.ICommand ValidateAddress2EditingCommand { get; set; }
        public System.Windows.Input.ICommand ValidateCityEditingCommand { get; set; }
        public System.Windows.Input.ICommand ValidateZipCodeEditingCommand { get; set; }
        public System.Windows.Input.ICommand ClosePopup { get; set; }
        public System.Windows.Input.ICommand CloseUnPopup { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Validates the typed address, copies it into OutageInfo, refreshes the session and
        /// transaction IDs, waits one second, then sends the report. Only Line1, City and ZipCode
        /// can block submission. Line2 is validated so that its message shows, but an empty Line2
        /// still goes through.
        /// </summary>
        public async Task OnVerifyClickedAsync()
        {
            this.IsActivityInProgress = true;
            #region  Validate Address
            address1.Validate();
            address2.Validate();
            city.Validate();
            zipcode.Validate();
            if ((address1.IsValid != true || city.IsValid != true || zipcode.IsValid != true))
            {
                IsActivityInProgress = false;
                address1.Validate();
                address2.Validate();
                city.Validate();
                zipcode.Validate();
                return;
            }
            #endregion

            #region Verify
            // OutageInfo must be filled before the send, because VerifyAddressRequestBody reads
            // it.
            OutageInfo.Line1 = address1.Value;
            OutageInfo.Line2 = address2.Value;
            OutageInfo.City = city.Value;
            OutageInfo.ZipOrPostalCode = zipcode.Value;

            await appManager.UpdateSessionAndTransactionIDsAsync(false);
            #endregion

            #region Send outage to server
            await Task.Delay(1000);
            // The IDs are read from AppSession after the update call above, so the request carries
            // whatever values that call left there.
            await SendOutageDetailsToServerAsync(AppSession.SessionIDForUnauthenticated, AppSession.TransactionID);
            #endregion
        }

        /// <summary>
        /// Outcomes by match count: none or no response shows the gas/unauthenticated notice, more
        /// than one opens the nearby-address picker, and exactly one goes on to the phone-number
        /// step with verifiedAddressInfo.
        /// </summary>
        private async Task SendOutageDetailsToServerAsync(string sessionId, string transactionID)
        {
            try
            {
                // When there is no network the method returns here, and the finally block still
                // clears the busy flag that OnVerifyClickedAsync set.
                if (NetworkHelper.hasNetworkAccess() is false)
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                var response = await addressService.VerifyOutageReport(VerifyAddressRequestBody(sessionId, transactionID));
                IsActivityInProgress = false;
                // When Addresses is null, `?.Count != 0` compares null with 0, which is true, so
                // the null check below then shows the unauthenticated notice. An empty list fails
                // this test and reaches the else branch, which shows the same notice.
                if (response != null && response.Addresses?.Count != 0)
                {
                    var verificationResult = response.Addresses;

                    if (verificationResult == null || verificationResult.Count == 0)
                    {
                        this.IsGasUnauthenticatedPopUpDetailVisible = true;
                        return;
                    }
                    if (verificationResult.Count > 1)
                    {
                        // When there are several matches, the whole list goes to
                        // VerifyNearByAddressPage so the user can choose one.
                        await navigationService.NavigateToAsync("VerifyNearByAddressPage", verificationResult);
                        return;
                    }
                    if (verificationResult.Count == 1)
                    {
                        #region navigate to reportphonenoPage
                        verifiedAddressInfo.SessionId = sessionId;
                        var address = verificationResult.FirstOrDefault().Address;
                        verifiedAddressInfo.TransactionId = transactionID;
                        verifiedAddressInfo.Id = verificationResult.FirstOrDefault().Id;
                        // Copies the matched address field by field, including the state code the
                        // service returned rather than the one that was sent.
                        verifiedAddressInfo.Address = new LegacyAddressInfo { Line1 = address.Line1, Line2 = address.Line2, City = address.City, ZipOrPostalCode = address.ZipOrPostalCode, StateOrProvinceCode = address.StateOrProvinceCode };
                        IsSuccess = true;
                        await navigationService.NavigateToAsync("ReportPhoneNumberOutagePage", verifiedAddressInfo);
                        return;

                        #endregion
                    }

                }
                else
                {
                    this.IsGasUnauthenticatedPopUpDetailVisible = true;
                }
            }
            catch (DALSALIN.MAUI.Services.HttpRequestExceptionEx ex)
            {
                // Uses the service's error message when the exception carries one, and the generic
                // text otherwise. The finally block clears the busy flag.
                var errorMessage = ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";

                await ShowAlertDialog(errorMessage);
            }
            catch (Exception exception)
            {
                IsActivityInProgress = false;
                // Handle other exceptions
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                App.Telemetry.Error(exception, GetType(), nameof(SendOutageDetailsToServerAsync));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Replaces the manual-entry fields, the picker list and the usage data with new instances.
        /// The Line1–ZipCode and CompleteAddresses setters raise change notifications so bound
        /// views switch to the new objects. The rules are added again because the earlier ones
        /// belonged to the replaced field objects.
        /// </summary>
        public void ResetPage()
        {
            IsGasUnauthenticatedPopUpDetailVisible = false;
            Line1 = new ValidatableObject<string>();
            Line2 = new ValidatableObject<string>();
            City = new ValidatableObject<string>();
            ZipCode = new ValidatableObject<string>();
            CompleteAddresses = new ObservableCollection<string>();
            // Writes the backing field directly. This is what gives UsageData a list before
            // OnLoadInitializerAsync clears and fills it.
            usageData = new List<LegacyUsagePoint>();
            AddValidationRulesToStreet();
            AddValidationRulesToApt();
            AddValidationRulesToCity();
            AddValidationRulesToZipCode();
        }

        /// <summary>
        /// Resets only the four address fields and their rules, as ResetPage does. The picker list,
        /// the usage data and the popup state are left as they are.
        /// </summary>
        public void ResetEntryPage()
        {
            Line1 = new ValidatableObject<string>();
            Line2 = new ValidatableObject<string>();
            City = new ValidatableObject<string>();
            ZipCode = new ValidatableObject<string>();
            AddValidationRulesToStreet();
            AddValidationRulesToApt();
            AddValidationRulesToCity();
            AddValidationRulesToZipCode();
        }

        /// <summary>
        /// Null passes through the setter without starting a selection, so picking the same address
        /// afterwards counts as a change and runs ExecuteSelectionAsync again.
        /// </summary>
        public void ResetPickerSelectedAddress()
        {
            try
            {
                ActivitySelectedItem = null;
            }
            catch (Exception exception)
            {
                App.Telemetry.Error(exception, GetType());
            }
        }
        private void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
        {
            fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = validationMessage
            });
        }



        /// <summary>
        /// The order matters. ResetPage gives UsageData a list before the load fills it, and
        /// ResetEntryPage clears the address fields again afterwards. With a stored auth token the
        /// address picker shows. Without one, only the entry form shows, and the load returns
        /// early, leaving the picker list empty.
        /// </summary>
        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();

            await OutageNotificationsViewModel.CurrentPageOnAppearingAsync(this);

            if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
            {
                IsSelectAddressVisible = true;
                IsAddressFillingVisible = false;
            }
            else
            {
                IsSelectAddressVisible = false;
                IsAddressFillingVisible = true;
            }
            ResetPage();

            await OnLoadInitializerAsync(useCache: true);

            ResetEntryPage();

            OnPropertyChanged("OnAppearingAsync");

            IsActivityInProgress = false;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Tells the notifications view model that the page is leaving, then lets the base class
        /// run its own handling.
        /// </summary>
        public override Task OnDisappearingAsync()
        {
            OutageNotificationsViewModel.CurrentPageOnDisappearing();

            return base.OnDisappearingAsync();
        }

        #endregion

        #region Private methods


        /// <summary>
        /// Fetches usage points for every account, from the cache when useCache is true, then
        /// rebuilds the picker list from the copies held in the session. It only does this for
        /// signed-in users with network access; other callers get an alert or an early return. The
        /// finally block always clears the busy flag.
        /// </summary>
        public async Task OnLoadInitializerAsync(bool useCache = true)
        {
            try
            {
                IsGasMetertypeVisible = false;
                if (NetworkHelper.hasNetworkAccess() is false)
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                if (string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken)) return;

                IsActivityInProgress = true;

                // Throws if ResetPage has not run yet, since UsageData starts null; the general
                // catch then shows an error.
                UsageData.Clear();

                await appManager.GetUsagePointsForAllAccountsFromServiceAsync(useCache);

                CompleteAddresses.Clear();

                // If one account fails, the inner catch logs the error and the loop moves on to
                // the next account.
                foreach (AccountInfo account in AppSession.Accounts)
                {
                    try
                    {
                        var usagePoints = appManager.GetUsagePointsFromSession(account.AccountNumber);
                        if (usagePoints == null)
                        {
                            // Only the current account is skipped. Later accounts are still
                            // loaded, and the "Enter power outage address" entry is still added.
                            continue;
                        }
                        foreach (LegacyUsagePoint usagePoint in usagePoints)
                        {
                            accounNumberUsagePointMapperList.Add(new AccountNumberUsagePointMapper
                            {
                                AccountNumber = account.AccountNumber,
                                UsagePointValue = usagePoint
                            });

                            UsageData.Add(usagePoint);
                            CompleteAddresses.Add(usagePoint.CompleteAddress);
                            // After each add, the collection is replaced with a de-duplicated
                            // copy. For example, 1 Main St with both a gas and an electric usage
                            // point appears once in the picker, while UsageData keeps both points.
                            // Assigning through the setter raises the change notification for the
                            // new instance.
                            CompleteAddresses = new ObservableCollection<string>(CompleteAddresses.Distinct());
                        }
                    }
                    catch (Exception exception)
                    {
                        App.Telemetry.Error(exception, GetType());
                    }
                }

                // The manual-entry item is always added last, after the account addresses.
                CompleteAddresses.Add("Enter power outage address");

                // A count of 1 or less means no account addresses were added, only the
                // manual-entry item. For example, with zero usage points the count is 1, so the
                // manual-entry item is selected through the setter, which opens the entry form.
                if (CompleteAddresses.Count <= 1)
                    ActivitySelectedItem = "Enter power outage address";

                IsActivityInProgress = false;
            }
            catch (DALSALIN.MAUI.Services.HttpRequestExceptionEx httpExp)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(httpExp?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error);
                return;
            }
            catch (Exception exception)
            {
                IsActivityInProgress = false;
                App.Telemetry.Error(exception, GetType());
                await ShowAlertDialog(AppResources.SomethingWrongMessage, AppResources.Error);
                return;
            }
            finally
            {

                IsActivityInProgress = false;
            }

        }

        /// <summary>
        /// Acts on a picker choice. The manual-entry item, or any choice made without an auth
        /// token, shows the entry form. An account address goes to the phone-number page with its
        /// first electric or electric-and-gas usage point and that point's account mapping. An
        /// address with only gas points shows the gas notice instead.
        /// </summary>
        public async Task ExecuteSelectionAsync(string selectedFilterItem)
        {
            if (IsSelected) return; // Exit if the function is already running
            try
            {
                // The flag is set inside the try so that the finally block always clears it, even
                // when navigation throws.
                IsSelected = true;            
                if (!string.IsNullOrEmpty(selectedFilterItem))
                {
                    IsActivityInProgress = true;

                    if (selectedFilterItem == "Enter power outage address"
                        || string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
                    {
                        this.IsAddressFillingVisible = true;
                        this.IsGasMetertypeVisible = false;
                    }
                    else
                    {
                        this.IsAddressFillingVisible = false;
                        // Several usage points can share one address, so all of them are collected
                        // before looking for an electric one.
                        List<LegacyUsagePoint> resultSet = UsageData.FindAll(q => q.CompleteAddress == selectedFilterItem);
                        var electricUsagePoint = resultSet.Find(q => q.MeterType == MeterType.Electric || q.MeterType == MeterType.ElectricAndGas);

                        if (electricUsagePoint == null)
                        {
                            // There is no electric or electric-and-gas point at this address, for
                            // example a gas-only meter. The gas meter-type notice shows and no
                            // navigation happens.
                            this.IsGasMetertypeVisible = true;
                            this.IsActivityInProgress = false;
                            return;
                        }

                        // Takes the first mapper entry whose UsagePointValue == the chosen point,
                        // so the phone-number page receives the account number along with the
                        // usage point.
                        var mappedResponse = accounNumberUsagePointMapperList.Find(q => q.UsagePointValue == electricUsagePoint);
                        this.IsGasMetertypeVisible = false;
                        await navigationService.NavigateToAsync("ReportPhoneNumberOutagePage", mappedResponse);
                    }
                }
            }
            catch(Exception exception)
            {
                App.Telemetry.Error(exception, GetType());
                IsActivityInProgress = false;
            }
            finally
            {
                IsSelected = false;

                // The busy flag is cleared only when it was set, which happens only for a
                // non-empty selection.
                if (!string.IsNullOrEmpty(selectedFilterItem))
                {
                    IsActivityInProgress = false;
                }
            }
        }

        public async Task NavigateToSigninAsync()
        {
            // Incase the user wants to login
            await navigationService.NavigateToAsync("SignInPage");
        }

        /// <summary>
        /// Builds the request from OutageInfo, so OnVerifyClickedAsync must fill OutageInfo first.
        /// The state code is always the literal "WA"; the ProvinceCode property is not read here.
        /// </summary>
        private VerifyAddressRequest VerifyAddressRequestBody(string sessionId, string trANSID)
        {
            return new VerifyAddressRequest
            {
                SessionId = sessionId,
                TransactionId = trANSID,
                Address = new LegacyAddressInfo
                {
                    Line1 = OutageInfo.Line1,
                    Line2 = OutageInfo.Line2,
                    City = OutageInfo.City,
                    StateOrProvinceCode = "WA",
                    ZipOrPostalCode = OutageInfo.ZipOrPostalCode,
                }
            };

        }

        /// <summary>
        /// Reloads usage points bypassing the cache, checks for an updated ETR, then resets and
        /// reinitializes the outage notifications. OnLoadInitializerAsync catches its own errors,
        /// so this catch mainly covers the notification steps. IsUserRefreshing is cleared after
        /// the catch either way.
        /// </summary>
        public override async Task OnRefreshed()
        {
            this.IsUserRefreshing = true;
            try
            {
                // Get updated outage info on refresh. Updates would not be cached.
                await OnLoadInitializerAsync(false);
                await OutageNotificationsViewModel.CheckingForUpdatedETRAsync();
                App.Locator.OutagesNotificationManager.ResetOutageNotifications();
                await App.Locator.OutagesNotificationManager.Initialize();
            }
            catch (Exception exception)
            {
                App.Telemetry.Error(exception, GetType());
                await ShowAlertDialog("We had a problem fetching the data. Please try again.");
            }

            this.IsUserRefreshing = false;
        }

        /// <summary>
        /// Bound to TapReportInfoIcon. Shows the gas detail popup, which ExecutPopupClose hides.
        /// </summary>
        public void TapCreateAccountInfoIcon(object obj)
        {
            try
            {
                IsGasPopUpDetailVisible = true;
            }
            catch (Exception exception)
            {
                App.Telemetry.Error(exception, GetType());
            }
        }
        public void ExecutPopupClose()
        {
            try
            {
                IsGasPopUpDetailVisible = false;
            }
            catch (Exception exception)
            {
                App.Telemetry.Error(exception, GetType());
            }
        }
        /// <summary>
        /// Bound to CloseUnPopup. Hides the notice that SendOutageDetailsToServerAsync shows when
        /// there is no match or no response.
        /// </summary>
        public void ExecuteUnauthenticatedPopupClose()
        {
            try
            {
                IsGasUnauthenticatedPopUpDetailVisible = false;
            }
            catch (Exception exception)
            {
                App.Telemetry.Error(exception, GetType());
            }
        }
        #endregion
    }
}
