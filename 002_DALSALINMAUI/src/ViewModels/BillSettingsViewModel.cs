/*
 * Drives a bill-settings screen for the signed-in customer's service accounts: showing the
 * selected account's address and e-bill enrollment state, and letting the user change the bill due
 * date. OnAppearingAsync runs OnLoadInitializerAsync, which loads the name and account list and
 * picks the last viewed account. It then either refreshes that account directly or assigns
 * SelectedAccount, whose setter starts ContractAccountSelectionChangedAsync. Each account load
 * runs GetStatusAsync, CheckEligibilityForChangeBillDueDate and GetCurrentDueDate in that order.
 * These share the busy flags IsOnloadInitializerRunning, IsGetStatusExecuting and
 * IsActivityInProgress, so the spinner stays on until the outermost load finishes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using Microsoft.Maui.Controls;

using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Providers;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Views;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Screen state for e-bill enrollment and bill due date changes. Account selection can come
    /// from the picker, from a SelectedAccountChanged message or from the account stored locally as
    /// last viewed.
    /// </summary>
    public class BillSettingsViewModel : ExtendedViewModelBase
    {

        private readonly IAppManager appManager;
        private readonly IHelper helper;
        private readonly IAccountService accountService;
        private readonly ICustomerService customerService;
        private readonly IInteractionRecord interactionRecord;

        private string accountNumber;
        private string accountName;
        private string address;
        private string addressLine2;
        private string unitNumber;
        private string paymentBalance;
        private bool isAccountsPickerIconVisible;

        /// <summary>
        /// Set for the whole of OnLoadInitializerAsync. GetStatusAsync and GetCurrentDueDate read
        /// it in their finally blocks so they leave IsActivityInProgress on while the outer load is
        /// still running.
        /// </summary>
        private bool isOnloadInitializerRunning;
        /// <summary>
        /// Used only in CheckEligibilityForChangeBillDueDate, around the reset and refill of
        /// EligibleDateRanges and the three due-date state flags.
        /// </summary>
        private readonly object lockerObject = new();
        /// <summary>
        /// Filled at the end of OnLoadInitializerAsync and read by setupView to build the Email
        /// line for the "DALSALIN Email" case.
        /// </summary>
        private ProfileInfo currentProfile;
        public bool IsOnloadInitializerRunning
        {
            get => isOnloadInitializerRunning;
            set => SetProperty(ref isOnloadInitializerRunning, value);
        }

        public bool isGetStatusExecuting;
        /// <summary>
        /// True while GetStatusAsync is running. OnLoadInitializerAsync checks it in its finally
        /// block so it does not turn the spinner off under a status load that is still in progress.
        /// </summary>
        public bool IsGetStatusExecuting
        {
            get => isGetStatusExecuting;
            set => SetProperty(ref isGetStatusExecuting, value);
        }

        /// <summary>
        /// Plain property with no change notification. It is the re-entry guard for
        /// ContractAccountSelectionChangedAsync and is cleared in that method's finally block.
        /// </summary>
        public bool IsContractAccountChangedInProgress { get; set; }
        public AccountInfo selectedAccount;

        private bool isMakePaymentBalanceControlContentVisible;
        private bool ebillStatus;
        private string statusMessage;
        private string ebillbuttonText;
        private string email;

        private ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();

        #region Public Properties

        public string AccountName
        {
            get => accountName;
            set => SetProperty(ref accountName, value);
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
        public string PaymentBalance
        {
            get => paymentBalance;
            set
            {
                //Added this logic to display - for negative amount and $ for all cases.
                if (!string.IsNullOrEmpty(value))
                    SetProperty(ref paymentBalance, $"{(Convert.ToDouble(value) < 0 ? "-" : "")}${Math.Abs(Convert.ToDouble(value))}");
                else
                    SetProperty(ref paymentBalance, $"${value}");
            }
        }

        public bool IsMakePaymentBalanceControlContentVisible
        {
            get => isMakePaymentBalanceControlContentVisible;
            set => SetProperty(ref isMakePaymentBalanceControlContentVisible, value);
        }

        public bool IsAccountsPickerIconVisible
        {
            get => isAccountsPickerIconVisible;
            set => SetProperty(ref isAccountsPickerIconVisible, value);
        }

        public ObservableCollection<AccountInfo> Accounts
        {
            get => accounts;
            set => SetProperty(ref accounts, value);
        }
        public AccountInfo SelectedAccount
        {
            get => selectedAccount;
            set
            {
                // SetProperty returns false when the same reference is assigned again, so
                // re-selecting the current account does not reload it.
                if (SetProperty(ref selectedAccount, value))
                {
                    // The load is started without awaiting it, so the setter returns at once.
                    // Errors are handled inside ContractAccountSelectionChangedAsync.
                    ContractAccountSelectionChangedAsync(value).ConfigureAwait(false);
                }
            }
        }

        public bool EbillStatus
        {
            get => ebillStatus;
            set => SetProperty(ref ebillStatus, value);
        }

        public string StatusMessage
        {
            get => statusMessage;
            set => SetProperty(ref statusMessage, value);
        }

        public string EbillButtonText
        {
            get => ebillbuttonText;
            set => SetProperty(ref ebillbuttonText, value);
        }
        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }
        /// <summary>
        /// Bound with a bool parameter. NavigateToSignUpOrOptOutAsync opens the enroll page for
        /// false and the unenroll page for true.
        /// </summary>
        public RelayCommand<object> EnrollUnenrollCommand { get; set; }
        /// <summary>
        /// Expects the Picker control itself as its parameter so it can focus it and open its list.
        /// </summary>
        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }

        //Change due date fields

        private bool isEligibleForChangeBillDueDate;
        /// <summary>
        /// This flag, IsEligibleNotForChangeBillDueDate and IsChangeBillDueDateConfirmed are set
        /// together. They are (true, false, false) when eligible, (false, true, false) when not
        /// eligible, and (false, false, true) after a successful change.
        /// </summary>
        public bool IsEligibleForChangeBillDueDate
        {
            get => isEligibleForChangeBillDueDate;
            set => SetProperty(ref isEligibleForChangeBillDueDate, value);
        }
        private bool isEligibleNotForChangeBillDueDate;
        public bool IsEligibleNotForChangeBillDueDate
        {
            get => isEligibleNotForChangeBillDueDate;
            set
            {
                SetProperty(ref isEligibleNotForChangeBillDueDate, value);
            }
        }

        /// <summary>
        /// Each entry has the form "from-to", built in CheckEligibilityForChangeBillDueDate.
        /// OnRequestChangeAsync splits the selected entry on '-' to recover the two parts.
        /// </summary>
        private ObservableCollection<string> eligibleDateRanges;
        public ObservableCollection<string> EligibleDateRanges
        {
            get => eligibleDateRanges;
            set => SetProperty(ref eligibleDateRanges, value);
        }

        private bool isEligibleToEnroll;
        public bool IsEligibleToEnroll
        {
            get => isEligibleToEnroll;
            set => SetProperty(ref isEligibleToEnroll, value);
        }

        private bool shouldDisplayEmail;
        public bool ShouldDisplayEmail
        {
            get => shouldDisplayEmail;
            set => SetProperty(ref shouldDisplayEmail, value);
        }

        private bool shouldDisplayEnrollmentMessageText;
        public bool ShouldDisplayEnrollmentMessageText
        {
            get => shouldDisplayEnrollmentMessageText;
            set => SetProperty(ref shouldDisplayEnrollmentMessageText, value);
        }

        private bool isRequestChangeButtonEnabled;
        public bool IsRequestChangeButtonEnabled
        {
            get => isRequestChangeButtonEnabled;
            set => SetProperty(ref isRequestChangeButtonEnabled, value);
        }

        private string selectedDateRange;
        public string SelectedDateRange
        {
            get => selectedDateRange;
            set
            {
                // Any non-empty range enables the request button. Null or empty, for example after
                // the list is rebuilt, disables it.
                SetProperty(ref selectedDateRange, value);
                if (!string.IsNullOrEmpty(value))
                {
                    IsRequestChangeButtonEnabled = true;
                    return;
                }
                IsRequestChangeButtonEnabled = false;

            }
        }

        private bool isChangeBillDueDateConfirmed;
        public bool IsChangeBillDueDateConfirmed
        {
            get => isChangeBillDueDateConfirmed;
            set => SetProperty(ref isChangeBillDueDateConfirmed, value);
        }

        public ICommand TapRequestChange { get; set; }

        /// <summary>
        /// Starts equal to CurrentDueDate in GetCurrentDueDate. After a successful change it holds
        /// the new date from the service, formatted MM/dd/yyyy.
        /// </summary>
        private string nextStatementDueDate;
        public string NextStatementDueDate
        {
            get => nextStatementDueDate;
            set => SetProperty(ref nextStatementDueDate, value);
        }

        private string currentDueDate;
        public string CurrentDueDate
        {
            get => currentDueDate;
            set => SetProperty(ref currentDueDate, value);
        }

        #endregion


        /// <summary>
        /// The messenger registration routes SelectedAccountChanged messages from elsewhere in the
        /// app into the SelectedAccount setter, which starts a full account load.
        /// WeakReferenceMessenger keeps only a weak reference to this instance.
        /// </summary>
        public BillSettingsViewModel(
            IDalsalinNavigationService navigationService,
            IDialogService dialogService,
            IAccountService accountService,
            ICustomerService customerService,
            IAppManager appManager,
            IInteractionRecord interactionRecord,
            IHelper helper
            ) : base(navigationService, dialogService)
        {
            this.helper = helper;
            this.appManager = appManager;
            this.accountService = accountService;
            this.customerService = customerService;
            this.interactionRecord = interactionRecord;
            //After API success change BillDueDate page to confirmation state
            TapRequestChange = new RelayCommand(
                async () =>
                {
                    await OnRequestChangeAsync();
                });
            EnrollUnenrollCommand = new RelayCommand<object>(async (obj) => await NavigateToSignUpOrOptOutAsync(obj));
            TapAccountsDropDownIcon = new RelayCommand<object>(obj => ExecuteTapAccountsDropDownIcon(obj));
            WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) =>
            {
                SelectedAccount = account.Value;
            });

        }
        /// <summary>
        /// The eligibility check here runs after the initializer. When AccountNumber is still
        /// empty, for example when no accounts came back, it does nothing.
        /// </summary>
        public async override Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
            await OnLoadInitializerAsync();
            await CheckEligibilityForChangeBillDueDate();
        }
        /// <summary>
        /// Requires SelectedDateRange to be set, which the bound button enforces through
        /// IsRequestChangeButtonEnabled. For example, a range "1-15" is sent as "1" and "15" with
        /// the current AccountNumber.
        /// </summary>
        public async Task OnRequestChangeAsync()
        {
            try
            {
                var requestDates = SelectedDateRange.Split('-');
                var resp = await accountService.ChangeBillDueDateForSelectedContractAccount(AccountNumber, requestDates[0], requestDates[1]);


                // A reply that reports success but has no nextStatementDueDate is treated as a
                // failure and shows the generic alert.
                if (resp.success && resp.nextStatementDueDate != null)
                {
                    NextStatementDueDate = Convert.ToDateTime(resp.nextStatementDueDate).ToString("MM/dd/yyyy");
                    IsChangeBillDueDateConfirmed = true;
                    IsEligibleForChangeBillDueDate = false;
                    IsEligibleNotForChangeBillDueDate = false;
                    // Records the change with both the old and the new due date, after the screen
                    // has switched to its confirmation state.
                    await interactionRecord.CreateAsync(new AccountInteractionRecord
                    {
                        InteractionType = Constants.InteractionRecord.InteractionType.BillDueDateChange,
                        Tokens = new Dictionary<string, string> {
                            { "CurrentDueDate", CurrentDueDate },
                            { "NewDueDate",  NextStatementDueDate }

                        }
                    });
                    return;
                }
                //Error Message: API Returned Failed
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "");
            }
            catch (HttpRequestExceptionEx ex)
            {
                // The service's own error message is shown when it is present. Otherwise the
                // generic retry text is used.
                string genericDescription = ex.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";
                await ShowAlertDialog(genericDescription, "");
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(OnRequestChangeAsync));
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "");
            }
        }
        /// <summary>
        /// Rebuilds the selectable date ranges and sets the eligible, not-eligible and confirmed
        /// flags from the service reply. It does nothing when no account is loaded. When the reply
        /// or its isEligible value is null, the flags keep their previous values and the range list
        /// stays empty.
        /// </summary>
        public async Task CheckEligibilityForChangeBillDueDate()
        {
            try
            {
                if (!string.IsNullOrEmpty(AccountNumber))
                {
                    ChangeBillDueDate eligibilityResponse = await accountService.GetChangeBillDueDateEligibility(AccountNumber);
                    // The service call is awaited before the lock is taken, so no await happens
                    // while the lock is held.
                    lock (lockerObject)
                    {
                        // A new collection replaces the old one rather than clearing it, so
                        // bindings always see a list built fresh for the current account.
                        EligibleDateRanges = new ObservableCollection<string>();
                        if (eligibilityResponse is not null)
                        {
                            if (eligibilityResponse.isEligible is true)
                            {
                                //Hide Eligible-Not-For-Service frame 
                                IsEligibleForChangeBillDueDate = true;
                                IsEligibleNotForChangeBillDueDate = false;
                                IsChangeBillDueDateConfirmed = false;

                                // An eligible reply with no ranges leaves the list empty, so
                                // nothing can be picked and the request button stays disabled.
                                if (eligibilityResponse.eligibleDateRanges?.Count > 0)
                                {
                                    for (int i = 0; i < eligibilityResponse.eligibleDateRanges.Count; i++)
                                    {
                                        EligibleDateRanges.Add(eligibilityResponse.eligibleDateRanges[i].Fromdate + "-" + eligibilityResponse.eligibleDateRanges[i].Todate);
                                    }
                                }
                            }
                            else if (eligibilityResponse.isEligible is false)
                            { //Check eligibilty is false
                                IsEligibleForChangeBillDueDate = false;
                                IsEligibleNotForChangeBillDueDate = true;
                                IsChangeBillDueDateConfirmed = false;
                            }

                        }
                    }//lock

                }//string.IsNullOrEmpty acc
            }
            catch (HttpRequestExceptionEx ex)
            {
                // Turns the spinner off because failure ends this load. Callers such as
                // OnLoadInitializerAsync may turn it back on in their own finally blocks.
                IsActivityInProgress = false;
                string genericDescription = ex.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";
                await ShowAlertDialog(genericDescription, "Error");
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", Resx.AppResources.Error);
                App.Telemetry.Error(ex, this.GetType(), nameof(CheckEligibilityForChangeBillDueDate));
            }
        }
        /// <summary>
        /// Reads the due date of the current statement, with caching disabled, and uses it as both
        /// the current and the next due date until a change succeeds.
        /// </summary>
        private async Task GetCurrentDueDate()
        {
            try
            {
                var statementDetailResponse = await accountService.GetStatementDetailAsync(AccountNumber.ToString(), false);

                if (statementDetailResponse != null)
                {
                    var dt = statementDetailResponse?.statementDetail.statementDueDate;
                    // A missing date, or DateTime.MinValue, shows as an empty string rather than a
                    // date.
                    CurrentDueDate = dt != null && dt != DateTime.MinValue ? dt?.ToString("MM/dd/yyyy") : string.Empty;
                    NextStatementDueDate = currentDueDate;
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                string genericDescription = ex.ErrorDetails?.Message ?? Resx.AppResources.GenericErrorRetryMessage;
                await ShowAlertDialog(genericDescription, Resx.AppResources.Error);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(GetCurrentDueDate));
            }
            finally
            {
                // Leaves the spinner on when this runs inside OnLoadInitializerAsync, so only the
                // outer load turns it off.
                if (IsOnloadInitializerRunning)
                {
                    IsActivityInProgress = true;
                }
                else
                {
                    IsActivityInProgress = false;
                }
            }
        }
        /// <summary>
        /// useCache is false only when OnRefreshed calls this. It then marks the screen as
        /// refreshing and fetches the profile without the cache. The account list and the status
        /// are always requested with fixed arguments.
        /// </summary>
        public async Task OnLoadInitializerAsync(bool useCache = true)
        {

            try
            {
                // Without network access it shows the alert and returns before any busy flag is
                // set.
                if (!helper.HasNetworkAccess())
                {
                    await base.ShowAlertDialog(Resx.AppResources.InternetConnectivity, Resx.AppResources.Alert,Resx.AppResources.OKParameter);
                    return;
                }
                else
                {
                    IsActivityInProgress = true;
                }

                IsOnloadInitializerRunning = true;

                //Fetching Full Name.
                try
                {
                    // The customer name is fetched once and then read from Settings. A failure
                    // here is logged and does not stop the account load.
                    if (string.IsNullOrEmpty(Settings.UserFullName))
                    {
                        var user = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache: true);
                        AccountName = user?.FullName;
                        Settings.UserFullName = AccountName;
                    }
                    else
                    {
                        AccountName = Settings.UserFullName;
                    }
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, this.GetType(), nameof(OnLoadInitializerAsync));
                }

                var response = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, true);

                //Account Details
                if (response?.Accounts?.Count > 0)
                {
                    // The picker icon is shown only when there is more than one account to choose
                    // from.
                    if (response.Accounts.Count > 1)
                    {
                        IsAccountsPickerIconVisible = true;
                    }
                    else
                    {
                        IsAccountsPickerIconVisible = false;
                    }

                    ObservableCollection<AccountInfo> accountsList = new();
                    foreach (var accountInfo in response.Accounts)
                    {
                        accountsList.Add(accountInfo);
                    }
                    // The list is replaced when the count changes or when none of the new account
                    // numbers is already present. Otherwise the existing collection, and the
                    // picker's selection bound to it, are kept.
                    if (accountsList.Count != Accounts.Count || !accountsList.Any(q => Accounts.Any(p => p.AccountNumber == q.AccountNumber)))
                    {
                        Accounts = accountsList;
                    }

                    // The stored account is matched against the list by trimmed account number. An
                    // account that no longer belongs to the user falls back to the first one in
                    // the list, and that fallback is saved as the new last viewed account.
                    AccountInfo lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();
                    bool IsvalidAccountFound = false;
                    if (lastViewedAccount != null)
                    {
                        //Beacuase of duplication it would not set the account.
                        var accList = accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList();
                        if (accList.Count > 0)
                        {
                            IsvalidAccountFound = true;
                        }
                    }
                    if (lastViewedAccount == null || !IsvalidAccountFound)
                    {
                        lastViewedAccount = Accounts.FirstOrDefault();
                        appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                    }

                    if (!useCache)
                    {
                        IsUserRefreshing = true;
                    }

                    // When the account is already selected, assigning it again would not fire the
                    // setter, so the three loads run directly here. Otherwise the assignment
                    // starts them through ContractAccountSelectionChangedAsync.
                    if ((SelectedAccount?.AccountNumber) == lastViewedAccount?.AccountNumber)
                    {
                        await GetStatusAsync(AccountNumber.Trim(), false);
                        await CheckEligibilityForChangeBillDueDate();
                        await GetCurrentDueDate();
                    }
                    else
                    {
                        SelectedAccount = lastViewedAccount;
                    }

                    // Tells other screens, through the app manager and BillSettingsVM_Message,
                    // that the user is working with a specific account. The message carries this
                    // view model.
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                    WeakReferenceMessenger.Default.Send(new BillSettingsVM_Message(this));
                    currentProfile = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);
                }

            }
            catch (HttpRequestExceptionEx ex)
            {
                IsActivityInProgress = false;
                string genericDescription = ex.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";
                await ShowAlertDialog(genericDescription, Resx.AppResources.Error);

            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", Resx.AppResources.Error);
                App.Telemetry.Error(ex, this.GetType(), nameof(OnLoadInitializerAsync));
            }
            finally
            {
                // Leaves the spinner on if a status load started through the SelectedAccount
                // setter is still running. GetStatusAsync turns it off when that load ends.
                if (IsGetStatusExecuting)
                {
                    IsActivityInProgress = true;
                }
                else
                {
                    IsActivityInProgress = false;
                }

                IsOnloadInitializerRunning = false;
            }
        }
        /// <summary>
        /// OnLoadInitializerAsync handles its own errors, so the catch here only sees exceptions
        /// that escape it. IsUserRefreshing is cleared afterwards in either case.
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
                App.Telemetry.Error(ex, this.GetType(), nameof(OnRefreshed));
                await ShowAlertDialog("We had a problem fetching the data. Please try again.", "");
            }
            IsUserRefreshing = false;
        }
        /// <summary>
        /// The type is trimmed first. "AccountsSelectionChange" keeps everything, and any other
        /// value clears the account details, the list and the e-bill texts. A null type throws
        /// inside the try, and that exception is logged.
        /// </summary>
        public void ResetPage(string type)
        {
            try
            {
                if (!string.Equals(type.Trim(), "AccountsSelectionChange"))
                {
                    AccountName = string.Empty;
                    AccountNumber = string.Empty;
                    Address = string.Empty;
                    AddressLine2 = string.Empty;
                    UnitNumber = string.Empty;
                    Email = string.Empty;
                    Accounts.Clear();
                    PaymentBalance = string.Empty;
                    StatusMessage = string.Empty;
                    EbillButtonText = string.Empty;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ResetPage));
            }
        }

        /// <summary>
        /// Fills the address fields from the chosen account, stores it as last viewed, then loads
        /// the status, the due date eligibility and the current due date in sequence. A null value
        /// changes nothing, but it still clears the guard and checks for a newer selection.
        /// </summary>
        public async Task ContractAccountSelectionChangedAsync(AccountInfo value)
        {
            // This guards against re-entry. A second selection arriving while one is still loading
            // is loaded once the current load finishes.
            if (IsContractAccountChangedInProgress)
            {
                return;
            }
            try
            {
                IsContractAccountChangedInProgress = true;
                if (value != null)
                {
                    // Cleared first because the city, state and postal code are appended to it
                    // below.
                    AddressLine2 = string.Empty;
                    IsActivityInProgress = true;
                    ResetPage("AccountsSelectionChange");
                    appManager.SaveLastViewedAccountToLocalDB(value);
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                    AccountNumber = value.AccountNumber.Trim();
                    Address = value.unFormattedAddress?.line_1?.Trim();
                    // For example, city "City", state "ST" and postal code "12345" give "City, ST
                    // 12345". The state and postal code are added only when both are present.
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                    {
                        AddressLine2 += value.unFormattedAddress.city.Trim();
                    }
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                    {
                        if (!string.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                        {
                            AddressLine2 += ", " + value.unFormattedAddress.state + " " + value.unFormattedAddress.postal_code;
                        }
                    }
                    UnitNumber = value.UnitNumberDescription;                   
                    await GetStatusAsync(AccountNumber.Trim(), false);
                    await CheckEligibilityForChangeBillDueDate();
                    await GetCurrentDueDate();
                }
            }
            catch (HttpRequestExceptionEx)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", Resx.AppResources.Error);

            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", Resx.AppResources.Error);
                App.Telemetry.Error(ex, this.GetType(), nameof(ContractAccountSelectionChangedAsync));
            }
            finally
            {
                IsContractAccountChangedInProgress = false;
                // The spinner is turned off only when an account was actually loaded.
                if (value != null)
                {
                    IsActivityInProgress = false;
                }
                // Compares against the backing field by reference. If the selection moved on while
                // this load was running, the newest selection is loaded next.
                if (!ReferenceEquals(selectedAccount, value))
                {
                    ContractAccountSelectionChangedAsync(selectedAccount).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Loads the account details, with caching disabled, and sets EbillStatus and the
        /// enrollment view. A reply with no billConsolidator value leaves the previous status texts
        /// and flags unchanged.
        /// </summary>
        public async Task GetStatusAsync(string accountNumber, bool useCache = false)
        {
            IsGetStatusExecuting = true;
            IsActivityInProgress = true;
            try
            {
                // The useCache parameter is not passed on; the details are always requested with
                // false.
                var response = await accountService.GetAccountDetailsAsync(accountNumber, App.Locator.CredentialsService.AuthToken, false);

                if (response != null && response.billConsolidator != null)
                {
                    //Billing Consolidators
                    this.billConsolidator = response.billConsolidator;
                    //Ebil status
                    this.EbillStatus = response.Ebill;
                    try
                    {
                        ////Customize screen view
                        setupView(billConsolidator);

                    }
                    catch (HttpRequestExceptionEx exHTTP)
                    {

                        Console.WriteLine(exHTTP.Message);
                    }


                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                IsActivityInProgress = false;
                string genericDescription = ex.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";
                await ShowAlertDialog(genericDescription, "Error");

            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", Resx.AppResources.Error);
                App.Telemetry.Error(ex, this.GetType(), nameof(GetStatusAsync));
            }
            finally
            {

                // Same rule as in GetCurrentDueDate: while OnLoadInitializerAsync is running, the
                // spinner stays on for it to turn off.
                if (IsOnloadInitializerRunning)
                {
                    IsActivityInProgress = true;
                }
                else
                {
                    IsActivityInProgress = false;
                }

                IsGetStatusExecuting = false;
            }
            return;

        }

        #region Enrolling

        /// <summary>
        /// Last bill-consolidator value returned by GetStatusAsync. The parameter of setupView
        /// hides this field inside that method.
        /// </summary>
        string billConsolidator = string.Empty;
        public void setupView(string billConsolidator)
        {

            // Maps each known consolidator value to a status message and a view layout. An empty
            // string means the account has no e-bill delivery and shows the enroll button. Any
            // value not listed leaves the previous message, button text and flags in place.
            switch (billConsolidator)
            {
                case "DALSALIN Email":
                    {
                        StatusMessage = Resx.AppResources.StatusMessageEnrolledText;
                        EbillButtonText = Resx.AppResources.EbillButton_UnenrollText;
                        // The email line is set only when the profile and its address are already
                        // loaded. Otherwise Email keeps its previous value.
                        if(currentProfile != null)
                        {
                            if(currentProfile.EmailAddress != null)
                                Email = "Email: " + currentProfile.EmailAddress;
                        }
                        CustomizeEnrollingView(true, true, false);
                        break;
                    }
                // The enroll button is shown for an empty value, without the email line or the
                // enrollment message.
                case "":
                    {
                        StatusMessage = Resx.AppResources.StatusMessageUnenrolledText;
                        EbillButtonText = Resx.AppResources.EbillButton_EnrollText;
                        CustomizeEnrollingView(true, false, false);
                        break;
                    }
                // This and the remaining cases hide the enroll button and the email line and show
                // only the enrollment message.
                case "Doxo":
                    {
                        StatusMessage = Resx.AppResources.StatusMessageEnrolledDoxoText;
                        CustomizeEnrollingView(false, false, true);
                        break;
                    }
                case "Fiserv":
                    {
                        StatusMessage = Resx.AppResources.StatusMessageEnrolledBankText;
                        CustomizeEnrollingView(false, false, true);
                        break;
                    }
                case "Fiserv & Doxo":
                    {
                        StatusMessage = Resx.AppResources.StatusMessageEnrolledBankAndDoxoText;
                        CustomizeEnrollingView(false, false, true);
                        break;
                    }
                case "DALSALIN Email & Doxo":
                    {
                        StatusMessage = Resx.AppResources.StatusMessageEnrolledDALSALINAndDoxoText;
                        CustomizeEnrollingView(false, false, true);
                        break;
                    }
            }
            return;
        }


        #region Enrolling 3rd Phase Logic
        /// <summary>
        /// Sets the three visibility flags that decide whether the page shows the enroll or
        /// unenroll button, the email line and the enrollment message.
        /// </summary>
        private void CustomizeEnrollingView(bool showButton, bool showEmail, bool showEnrollmentMessage)
        {
            IsEligibleToEnroll = showButton;
            ShouldDisplayEmail = showEmail;
            ShouldDisplayEnrollmentMessageText = showEnrollmentMessage;
        }
        #endregion
        #endregion

        /// <summary>
        /// If the parameter is not a Picker, the cast throws, and the exception is logged.
        /// </summary>
        public void ExecuteTapAccountsDropDownIcon(object obj)
        {
            try
            {
                ((Picker)obj).Focus();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapAccountsDropDownIcon));
            }
        }

        /// <summary>
        /// Runs the eligibility check and then the due date lookup, in the same order as the
        /// account loads.
        /// </summary>
        async Task IntialiseChangeBillDueDateEligibilityAsync()
        {
            await CheckEligibilityForChangeBillDueDate();
            await GetCurrentDueDate();
        }
        /// <summary>
        /// The unboxing cast throws for a null or non-bool parameter. That exception is logged, and
        /// the spinner is still turned off in the finally block.
        /// </summary>
        async Task NavigateToSignUpOrOptOutAsync(object obj)
        {
            try
            {
                IsActivityInProgress = true;
                if (!(bool)obj)
                {
                    await navigationService.NavigateToAsync("EbillEnrollPage");
                }
                else
                {
                    await navigationService.NavigateToAsync("EbillUnenrollPage");
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(NavigateToSignUpOrOptOutAsync));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

    }



}
