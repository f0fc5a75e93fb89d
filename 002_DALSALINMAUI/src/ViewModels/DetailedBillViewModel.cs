/*
 * Drives a detailed bill page. It loads the last-viewed contract account, fetches a bill summary
 * for it, and turns that summary into display strings, amounts, list rows and visibility flags for
 * binding. OnLoadInitializer resets the page, picks the stored account, fetches through
 * ContractAccountSelectionChangedAsync and then fills the account picker. Changing
 * SelectedAccount, by binding or by a SelectedAccountChanged message, repeats the fetch. The
 * fetched summary is held in billSummary, which UpdatePageView and its section helpers all read.
 * Commands open the picker, start payment authentication, follow quick links to history,
 * arrangement and PDF pages, and open a help URL.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Utilities;
using CommunityToolkit.Mvvm.Messaging;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Derives from ExtendedViewModelBase, which supplies the navigationService, ShowAlertDialog,
    /// IsActivityInProgress and isRedirected members this class uses.
    /// </summary>
    public class DetailedBillViewModel : ExtendedViewModelBase
    {
        #region Private Fields

        private IAccountService accountService;
        private IAppManager appManager;
        private ICustomerService customerService;
        private IHelper helper;
        private IInstallmentService installmentService;
        private ISitecoreContentService sitecoreContentService;
        /// <summary>
        /// Page labels, taken from App.SitecoreContent by UpdatePageView when still null; the
        /// label-building helpers read it and assume it is set.
        /// </summary>
        private BillingDetailPageItem sitecoreContent;
        /// <summary>
        /// Picker items, rebuilt by UpdatePickerView from AppSession.Accounts.
        /// </summary>
        private ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();
        private double paymentBalance;
        private string balanceTitle;
        private string accountNumber;
        private string accountName;
        private string address;
        private string addressLine2;
        private string unitNumber;
        private AccountInfo selectedAccount;
        private bool isAccountsPickerIconVisible;
        /// <summary>
        /// Starts true, but the matching opacity field starts at 0 until the setter first runs.
        /// </summary>
        private bool isMakePaymentEnabled = true;
        private double isMakePaymentEnabledOpacity;
        private string paymentDueDate;
        private string lastBillDate;
        private string issuedDate;
        private string totalPreviousChargesKey;
        private string previousTotalBalance;
        private string paymentReceivedKey;
        private string paymentDueKey;
        private string pastDueString;
        private string totalCurrentBillPaymentsReceivedString;
        private string totalCurrentChargesString;
        private string previousPaymentReceivedString;
        /// <summary>
        /// The last fetched summary, shared by UpdatePageView and every section helper;
        /// ClearBillSummary sets it to null and ContractAccountSelectionChangedAsync replaces it.
        /// </summary>
        public BillSummary billSummary;
        private double? amountOfLastBillValue;
        private double? totalPreviousChargesValue;
        private double? pastDueAmountValue;
        private double? totalDueAmountValue;
        private double? budgetPaymentPlanAmountValue;
        private StatementDetail statementDetail;
        private ObservableCollection<StatementCurrentCharges> currentChargesList = new ObservableCollection<StatementCurrentCharges>();
        private ObservableCollection<Payment> paymentReceivedList = new ObservableCollection<Payment>();
        private bool isNoBillGeneratedContVisible;
        private bool isRecentActivitySectionVisible;
        private bool isPreviousChargesVisible;
        private bool isCurrentChargesVisible;
        private bool isNoPaymentReceivedVisible;
        private bool isBudgetPaymentPlanSectionVisible;
        private bool isPaymentRecivedVisible;
        private bool isCreditTextVisible;
        private bool isPaymentAlertTextVisible;
        private bool isTotalDueDateAlertTextVisible;
        /// <summary>
        /// Pixel heights for the two lists, computed as row count times a fixed row height.
        /// </summary>
        private int billChargesListViewHeight;
        private int paymentsListViewHeight;
        private bool isBillSummaryVisible = true;
        #endregion

        #region Constructor
        /// <summary>
        /// The bill summary is not loaded here; loading starts in OnAppearingAsync through
        /// OnLoadInitializer.
        /// </summary>
        public DetailedBillViewModel(
            IDalsalinNavigationService navigationService,
            IDialogService dialogService,
            IAccountService accountService,
            IAppManager appManager,
            ICustomerService customerService,
            IHelper helper,
            IInstallmentService installmentService,
            ISitecoreContentService sitecoreContentService)
           : base(navigationService, dialogService)
        {
            this.accountService = accountService;
            this.customerService = customerService;
            this.appManager = appManager;
            this.helper = helper;
            this.installmentService = installmentService;
            this.sitecoreContentService = sitecoreContentService;
            // The picker is passed as the command parameter, so the handler can focus it.
            TapAccountsDropDownIcon = new RelayCommand<object>(obj => this.ExecuteTapAccountsDropDownIcon(obj));
            TapAccountInfoControlMakePaymentBtn = new RelayCommand(async () => await ExecuteTapMakePaymentAsync());
            TapQuickLinksCommand = new RelayCommand<object>(async obj => await ExecuteTapQuickLinksCommandAsync(obj));
            TapHelpLink = new RelayCommand(async () => await ExecuteTapHelpLinkAsync());
            ViewCurrentBillCommand = new RelayCommand(async () => await ViewCurrentBillCommandAsync());

            // Another page can switch accounts by sending SelectedAccountChanged; assigning
            // through the property starts a reload whenever the account actually changes.
            WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) =>
            {
                SelectedAccount = account.Value;
            });
        }
        #endregion

        #region Public Fields

        public BillingDetailPageItem SitecoreContent
        {
            get => sitecoreContent;
            set => SetProperty(ref sitecoreContent, value);
        }

        /// <summary>
        /// Writes the field without SetProperty, so bindings see the change only through
        /// IsMakePaymentEnabledOpacity, which becomes 1 when enabled and 0.5 when disabled.
        /// </summary>
        public bool IsMakePaymentEnabled
        {
            get { return isMakePaymentEnabled; }
            set
            {
                isMakePaymentEnabled = value;
                if (isMakePaymentEnabled)
                {
                    IsMakePaymentEnabledOpacity = 1;
                }
                else
                {
                    IsMakePaymentEnabledOpacity = 0.5;
                }
            }
        }

        public double IsMakePaymentEnabledOpacity
        {
            get { return isMakePaymentEnabledOpacity; }
            set { SetProperty(ref isMakePaymentEnabledOpacity, value); }
        }

        public ObservableCollection<AccountInfo> Accounts
        {
            get { return accounts; }
            set { SetProperty(ref accounts, value); }
        }

        public StatementDetail StatementDetail
        {
            get { return statementDetail; }
            set { SetProperty(ref statementDetail, value); }
        }

        public ObservableCollection<StatementCurrentCharges> CurrentChargesList
        {
            get => currentChargesList; set => SetProperty(ref currentChargesList, value);
        }

        public ObservableCollection<Payment> PaymentReceivedList
        {
            get => paymentReceivedList; set => SetProperty(ref paymentReceivedList, value);
        }

        public string AccountNumber
        {
            get => accountNumber;
            set => SetProperty(ref accountNumber, value);
        }

        public string AccountName
        {
            get => accountName;
            set => SetProperty(ref accountName, value);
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

        /// <summary>
        /// A changed value starts ContractAccountSelectionChangedAsync without awaiting it. Setting
        /// the same account again does nothing, because SetProperty returns false.
        /// </summary>
        public AccountInfo SelectedAccount
        {
            get => selectedAccount;
            set
            {
                if (SetProperty(ref selectedAccount, value))
                {
                    // Internal code that must not trigger this reload writes selectedAccount
                    // directly instead of using this property.
                    _ = ContractAccountSelectionChangedAsync(value).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification.
        /// </summary>
        public bool IsContractAccountChangedInProgress { get; set; }

        public double PaymentBalance
        {
            get => paymentBalance;
            set => SetProperty(ref paymentBalance, value);
        }

        public double? TotalDueAmountValue
        {
            get => totalDueAmountValue; set
            {
                SetProperty(ref totalDueAmountValue, value);
            }
        }

        public double? PastDueAmountValue
        {
            get => pastDueAmountValue; set
            {
                SetProperty(ref pastDueAmountValue, value);
            }
        }

        public double? BudgetPaymentPlanAmountValue
        {
            get => budgetPaymentPlanAmountValue; set
            {
                SetProperty(ref budgetPaymentPlanAmountValue, value);
            }
        }

        public double? TotalPreviousChargesValue
        {
            get => totalPreviousChargesValue; set
            {
                SetProperty(ref totalPreviousChargesValue, value);
            }
        }

        public double? AmountOfLastBillValue
        {
            get => amountOfLastBillValue; set
            {
                SetProperty(ref amountOfLastBillValue, value);
            }
        }

        public string BalanceTitle
        {
            get => balanceTitle;
            set => SetProperty(ref balanceTitle, value);
        }

        public string TotalCurrentBillPaymentsReceivedString
        {
            get => totalCurrentBillPaymentsReceivedString;
            set => SetProperty(ref totalCurrentBillPaymentsReceivedString, value);
        }

        public string PreviousPaymentReceivedString
        {
            get => previousPaymentReceivedString;
            set => SetProperty(ref previousPaymentReceivedString, value);
        }
        public string TotalCurrentChargesString
        {
            get => totalCurrentChargesString;
            set => SetProperty(ref totalCurrentChargesString, value);
        }

        public string PastDueString
        {
            get => pastDueString;
            set => SetProperty(ref pastDueString, value);
        }

        public string TotalPreviousChargesKey
        {
            get => totalPreviousChargesKey;
            set => SetProperty(ref totalPreviousChargesKey, value);
        }

        public string PaymentReceivedKey
        {
            get => paymentReceivedKey;
            set => SetProperty(ref paymentReceivedKey, value);
        }

        public string PaymentDueKey
        {
            get => paymentDueKey;
            set => SetProperty(ref paymentDueKey, value);
        }

        public string IssuedDate
        {
            get => issuedDate;
            set => SetProperty(ref issuedDate, value);
        }

        public string LastBillDate
        {
            get => lastBillDate;
            set => SetProperty(ref lastBillDate, value);
        }

        public string PaymentDueDate
        {
            get => paymentDueDate;
            set => SetProperty(ref paymentDueDate, value);
        }

        public string PreviousTotalBalance
        {
            get => previousTotalBalance;
            set => SetProperty(ref previousTotalBalance, value);
        }

        public int BillChargesListViewHeight
        {
            get { return billChargesListViewHeight; }
            set { SetProperty(ref billChargesListViewHeight, value); }
        }

        public int PaymentsListViewHeight
        {
            get { return paymentsListViewHeight; }
            set { SetProperty(ref paymentsListViewHeight, value); }
        }

        public bool IsAccountsPickerIconVisible
        {
            get { return isAccountsPickerIconVisible; }
            set { SetProperty(ref isAccountsPickerIconVisible, value); }
        }

        public bool IsBillSummaryVisible
        {
            get { return isBillSummaryVisible; }
            set { SetProperty(ref isBillSummaryVisible, value); }
        }

        public bool IsCurrentChargesVisible
        {
            get { return isCurrentChargesVisible; }
            set { SetProperty(ref isCurrentChargesVisible, value); }
        }

        public bool IsPreviousChargesVisible
        {
            get { return isPreviousChargesVisible; }
            set { SetProperty(ref isPreviousChargesVisible, value); }
        }

        public bool IsNoBillGeneratedContVisible
        {
            get { return isNoBillGeneratedContVisible; }
            set { SetProperty(ref isNoBillGeneratedContVisible, value); }
        }

        public bool IsRecentActivitySectionVisible
        {
            get { return isRecentActivitySectionVisible; }
            set { SetProperty(ref isRecentActivitySectionVisible, value); }
        }

        public bool IsNoPaymentReceivedVisible
        {
            get { return isNoPaymentReceivedVisible; }
            set { SetProperty(ref isNoPaymentReceivedVisible, value); }
        }

        public bool IsBudgetPaymentPlanSectionVisible
        {
            get { return isBudgetPaymentPlanSectionVisible; }
            set { SetProperty(ref isBudgetPaymentPlanSectionVisible, value); }
        }

        public bool IsPaymentRecivedVisible
        {
            get { return isPaymentRecivedVisible; }
            set { SetProperty(ref isPaymentRecivedVisible, value); }
        }

        public bool IsCreditTextVisible
        {
            get { return isCreditTextVisible; }
            set { SetProperty(ref isCreditTextVisible, value); }
        }

        public bool IsPaymentAlertTextVisible
        {
            get { return isPaymentAlertTextVisible; }
            set { SetProperty(ref isPaymentAlertTextVisible, value); }
        }

        public bool IsTotalDueDateAlertTextVisible
        {
            get { return isTotalDueDateAlertTextVisible; }
            set { SetProperty(ref isTotalDueDateAlertTextVisible, value); }
        }

        /// <summary>
        /// Plain auto-property with no change notification; it is not set anywhere in this class.
        /// </summary>
        public bool IsMakePaymentBalanceControlContentVisible { get; set; }

        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
        public RelayCommand TapAccountInfoControlMakePaymentBtn { get; set; }
        public RelayCommand<object> TapQuickLinksCommand { get; set; }
        public RelayCommand TapHelpLink { get; set; }

        #endregion

        #region Command Methods
        public RelayCommand ViewCurrentBillCommand { get; set; }

        // To Show Account Picker when User Tap Dropdown Icon
        public void ExecuteTapAccountsDropDownIcon(object obj)
        {
            // The cast throws if the parameter is not a Picker; the exception is only logged.
            try
            {
                ((Picker)obj).Focus();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ExecuteTapAccountsDropDownIcon");
            }
        }
        #endregion

        #region Public Methods
        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
            // When the base class marks the page as redirected, the reload is skipped and the
            // current contents stay on screen.
            if (isRedirected)
            {
                return;
            }
            await OnLoadInitializer();

        }

        /// <summary>
        /// Clears account identity, picker state and the bill summary. Setting SelectedAccount to
        /// null goes through its setter, but ContractAccountSelectionChangedAsync returns at once
        /// on null, so no fetch starts.
        /// </summary>
        public void ResetPage()
        {
            try
            {
                AccountName = string.Empty;
                AccountNumber = string.Empty;
                Address = string.Empty;
                AddressLine2 = string.Empty;
                UnitNumber = string.Empty;
                // Clears the existing collection in place before any replacement, so a bound
                // picker empties immediately.
                Accounts.Clear();
                PaymentBalance = 0;
                BalanceTitle = string.Empty;
                IsAccountsPickerIconVisible = false;
                SelectedAccount = null;
                ClearBillSummary();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ResetPage");
            }
        }

        /// <summary>
        /// Blanks every bill-derived label, amount and list and hides the summary sections. The old
        /// collections are cleared in place and then replaced by new empty ones, so views bound to
        /// either instance end up empty.
        /// </summary>
        public void ClearBillSummary()
        {
            billSummary = null;
            try
            {
                IssuedDate = string.Empty;
                TotalPreviousChargesKey = string.Empty;
                TotalCurrentChargesString = string.Empty;
                LastBillDate = string.Empty;
                PaymentDueDate = string.Empty;
                PaymentReceivedKey = string.Empty;
                PaymentDueKey = string.Empty;
                TotalCurrentBillPaymentsReceivedString = string.Empty;
                PreviousPaymentReceivedString = string.Empty;
                TotalPreviousChargesValue = null;
                TotalDueAmountValue = null;
                AmountOfLastBillValue = 0;
                currentChargesList.Clear();
                paymentReceivedList.Clear();
                IsBillSummaryVisible = false;
                IsPreviousChargesVisible = false;
                IsNoBillGeneratedContVisible = false;
                IsCreditTextVisible = false;
                IsPaymentAlertTextVisible = false;
                IsTotalDueDateAlertTextVisible = false;

                CurrentChargesList = new ObservableCollection<StatementCurrentCharges>();
                PaymentReceivedList = new ObservableCollection<Payment>();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ClearBillSummary");
            }
        }

        /// <summary>
        /// Runs the full load in a fixed order: reset, choose the stored account, check the
        /// network, fetch the bill for that account, fill the picker, then announce this instance.
        /// useCache is passed only to the customer-name lookup.
        /// </summary>
        public async Task OnLoadInitializer(bool useCache = true)
        {
            try
            {
                ResetPage();
                var lastViewedAccountFromLocalDB = appManager.GetLastViewedAccountFromLocalDB();
                // When the selected account number differs from the stored last-viewed one,
                // useCache is set to false for the customer-name lookup.
                if (SelectedAccount?.AccountNumber != lastViewedAccountFromLocalDB?.AccountNumber)
                {
                    useCache = false;
                }
                // Assigns the field, not the property, so the setter's fire-and-forget reload does
                // not start; the fetch is awaited explicitly below instead.
                selectedAccount = lastViewedAccountFromLocalDB;

                if (helper.HasNetworkAccess())
                {
                    IsActivityInProgress = true;

                }
                else
                {
                    // Without network access the page stays reset, an alert is shown and nothing
                    // is fetched.
                    await base.ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter, null);
                    IsActivityInProgress = false;
                    return;
                }

                IsBillSummaryVisible = false;
                IsPreviousChargesVisible = false;
                IsCurrentChargesVisible = false;
                IsPaymentRecivedVisible = false;
                IsNoBillGeneratedContVisible = false;

                // UpdateUserNameIfNeeded returns void, so the load continues without waiting for
                // the name to arrive.
                UpdateUserNameIfNeeded(useCache);

                // Saves the account, fetches its summary and renders it; a null stored account
                // makes this return without fetching.
                await this.ContractAccountSelectionChangedAsync(SelectedAccount);

                // The picker is filled after the bill fetch; it also repairs the stored
                // last-viewed account if that account is no longer in the session list.
                UpdatePickerView();
                IsBillSummaryVisible = true;
                appManager.IsUserNavigatingThroughSpecificContractAccount = true;

                // Broadcasts this view model instance to any registered recipient once the page
                // has loaded.
                WeakReferenceMessenger.Default.Send<DetailedBillVM_Message>(new DetailedBillVM_Message(this));
                IsActivityInProgress = false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "OnLoadInitializer");
            }
        }

        /// <summary>
        /// Delegates the fetch to BillSummaryFetcher. On any exception it shows an error alert,
        /// logs the exception and returns null, which UpdatePageView later reports with
        /// BillSummaryErrorText.
        /// </summary>
        public async Task<BillSummary> UpdateBillSummary(IAccountService accountService, AccountInfo accountInfo)
        {
            try
            {
                var billSummaryFetcher = new BillSummaryFetcher(accountService, accountInfo);

                var billSummary = await billSummaryFetcher.FetchBillSummary();
                return billSummary;
            }
            catch (Exception ex)
            {
                await base.ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(ex, GetType(), "UpdateBillSummary");
                return null;
            }
        }

        /// <summary>
        /// Renders billSummary into the bound properties. It needs a selected account, a summary
        /// and page labels; when any is missing it shows an error alert and changes nothing. The
        /// section helpers at the end run only after PaymentBalance, the statement and the labels
        /// are in place.
        /// </summary>
        public async void UpdatePageView()
        {
            if (this.SitecoreContent == null)
            {
                if (App.SitecoreContent?.BillingDetailPageItem != null)
                {
                    this.SitecoreContent = App.SitecoreContent?.BillingDetailPageItem;
                }
            }
            if (selectedAccount == null || billSummary == null || SitecoreContent == null)
            {
                await base.ShowAlertDialog(AppResources.BillSummaryErrorText, AppResources.Error, "");
                return;
            }
            AddressLine2 = string.Empty;

            // Throws if the account number is null; that exception is not caught here.
            AccountNumber = selectedAccount.AccountNumber.Trim();

            Address = selectedAccount.unFormattedAddress?.line_1?.Trim();

            // A missing unFormattedAddress leaves AddressLine2 empty. City and state are appended
            // only when present. Example:
            // "Springfield" + ", IL 62701" gives "Springfield, IL 62701".
            if (!string.IsNullOrEmpty(selectedAccount.unFormattedAddress?.city))
            {
                AddressLine2 += selectedAccount.unFormattedAddress.city.Trim();
            }

            if (!string.IsNullOrEmpty(selectedAccount.unFormattedAddress?.state))
            {
                if (!string.IsNullOrEmpty(selectedAccount.unFormattedAddress?.postal_code))
                {
                    // The state and postal code are appended only together; a state without a
                    // postal code adds nothing.
                    AddressLine2 += ", " + selectedAccount.unFormattedAddress.state + " " + selectedAccount.unFormattedAddress.postal_code;
                }
            }

            UnitNumber = selectedAccount.UnitNumberDescription;

            IsBillSummaryVisible = true;
            IsRecentActivitySectionVisible = true;
            IsPaymentRecivedVisible = true;
            IsPaymentAlertTextVisible = true;
            IsTotalDueDateAlertTextVisible = true;
            // Payment is disabled, and the button dimmed, for accounts with the bankruptcy
            // indicator set.
            IsMakePaymentEnabled = !billSummary.accountInfo.BankruptcyIndicator;
            // Sets the field without notification; the value is read later by the payment
            // arrangement and bill insert actions.
            statementDetail = billSummary.currentStatement;
            // A missing balance-due response shows a zero balance. A negative balance is a credit
            // and shows the credit text.
            PaymentBalance = billSummary.balanceDueResponse != null ? billSummary.balanceDueResponse.amountDue : 0.0;
            IsCreditTextVisible = PaymentBalance < 0;

            BalanceTitle = App.Locator.Helper.GetBalanceTitleString(PaymentBalance);
            // A positive balance uses one recent-activity label; a zero or credit balance uses the
            // other.
            PaymentDueKey = PaymentBalance > 0 ? SitecoreContent.RecentActivityLabel2 : SitecoreContent.RecentActivityLabel4;

            UpdatePaymentDueDate(billSummary.accountInfo.LastStatementDueDate, PaymentBalance);

            // Sums the payments dated within the current statement period and shows them as a
            // deduction.
            PreviousPaymentReceivedString = GetPaymentReceivedString(PayementReceived());

            PreviousTotalBalance = GetAmountString(billSummary.currentStatement.previousTotalBalance);

            // The total due mirrors the current balance, not a statement field.
            TotalDueAmountValue = PaymentBalance;
            LastBillDate = GenerateLastBillDate(billSummary.currentStatement.statementDate);
            // Prefixes "Issued " only when a bill date exists, so an account with no statement
            // shows nothing.
            IssuedDate = LastBillDate == string.Empty ? string.Empty : "Issued " + LastBillDate;

            PreviousCharges();
            PaymentsReceived();
            CurrentCharges();
            BudgetPaymentPlan();
        }

        /// <summary>
        /// Formats an amount for display with two decimals and a leading dollar sign.
        /// </summary>
        public string GetAmountString(double? amount)
        {
            if (!amount.HasValue)
            {
                return "";
            }
            // Negative amounts are credits. For example, -12.5 gives "-$12.50 CR" and 40 gives
            // "$40.00". A null amount gives an empty string, so the row shows blank. A negated zero
            // (no payments received) shows as "$0.00".
            if (amount >= 0)
            {
                return string.Format("${0:0.00}", Math.Abs(amount.Value));
            }
            return string.Format("-${0:0.00} CR", -amount);
        }
        /// <summary>
        /// Formats the period's received payments as a deduction. For example, 75 gives "-$75.00",
        /// and 0 gives "$0.00" with no minus sign; null gives an empty string.
        /// </summary>
        public string GetPaymentReceivedString(double? amount)
        {
            if (!amount.HasValue)
            {
                return "";
            }
            if (amount != 0)
            {
                return string.Format("-${0:0.00}", amount);
            }
            return string.Format("${0:0.00}", amount);
        }
        /// <summary>
        /// Shows the due date only when the statement has a real due date and something is owed; a
        /// zero or credit balance blanks it.
        /// </summary>
        public void UpdatePaymentDueDate(DateTime date, double paymentBalance)
        {
            if (DateTimeExtension.IsDefaultDate(date) || paymentBalance <= 0)
            {
                PaymentDueDate = string.Empty;
                return;
            }
            // Uses a month without a leading zero and a two-digit day and year, formatted with the
            // current culture.
            PaymentDueDate = date.ToString("M/dd/yy");
        }

        /// <summary>
        /// Returns an empty string for the default date. Otherwise it formats the UTC form of the
        /// date as "M/d/yy" in the en-US culture, so the output does not vary with device settings.
        /// </summary>
        public string GenerateLastBillDate(DateTime date)
        {
            if (DateTimeExtension.IsDefaultDate(date))
            {
                return string.Empty;
            }
            var culture = new System.Globalization.CultureInfo("en-US");
            string format = "M/d/yy";
            return Convert.ToDateTime(date.ToUniversalTime()).ToString(format, culture);
        }

        /// <summary>
        /// Builds the current-charges rows, sizes the list to fit them, and hides the section when
        /// every charge is zero. For example, three non-zero charges give a height of three times
        /// Constants.BillSummaryChargesListViewCellHeight.
        /// </summary>
        private void CurrentCharges()
        {
            UpdateCurrentCharges();
            BillChargesListViewHeight = CurrentChargesList.Count * Constants.BillSummaryChargesListViewCellHeight;
            IsCurrentChargesVisible = CurrentChargesList.Count > 0;
            // The total shown is the statement amount, not the sum of the listed rows.
            TotalCurrentChargesString = GetAmountString(billSummary.currentStatement.statementAmount);
        }

        /// <summary>
        /// Adds up the payments whose DateApplied falls within the statement period, both ends
        /// inclusive. For example, payments of 50 and 25 inside the period and one of 10 before it
        /// give 75. An empty history gives 0.
        /// </summary>
        public double PayementReceived()
        {
            var filteredItems = billSummary.paymentsHistory
                            .Where(i => i.DateApplied <= billSummary.currentStatement.statementDate && i.DateApplied >= billSummary.currentStatement.previousStatementDate)
                            .ToList();
            double sum = 0;
            foreach (Payment p in filteredItems)
            {
                sum += p.Amount;
            }
            return sum;
        }

        /// <summary>
        /// Labels the previous-charges row with the prior statement date in parentheses and shows
        /// that statement's amount. A default prior date leaves only the label text.
        /// </summary>
        private void PreviousCharges()
        {
            IsPreviousChargesVisible = true;
            string date = string.Empty;
            if (!DateTimeExtension.IsDefaultDate(billSummary.currentStatement.previousStatementDate))
            {
                date = billSummary.currentStatement.previousStatementDate.ToString("(MM/dd/yyyy)");
            }
            TotalPreviousChargesKey = this.SitecoreContent.PreviousChargesLabel1 + " " + date;
            TotalPreviousChargesValue = billSummary.currentStatement.previousStatementAmount;
        }

        /// <summary>
        /// Lists the summary's received payments at 25 pixels per row. For example, four payments
        /// give 100, and an empty list gives 0, which shows the no-payments text.
        /// </summary>
        public void PaymentsReceived()
        {
            PaymentReceivedList = new ObservableCollection<Payment>(billSummary.paymentsReceived);
            PaymentsListViewHeight = PaymentReceivedList.Count * 25;
            IsNoPaymentReceivedVisible = PaymentsListViewHeight == 0;
            // The total is negated so it reads as a credit: 120 received becomes -120 and displays
            // as "-$120.00 CR".
            TotalCurrentBillPaymentsReceivedString = GetAmountString(-billSummary.totalPaymentsReceivedAmount);
        }

        /// <summary>
        /// The budget plan section follows the app-wide enrollment flag. When not enrolled, the
        /// previous amount value is left as it was.
        /// </summary>
        public void BudgetPaymentPlan()
        {
            IsBudgetPaymentPlanSectionVisible = App.isbudgetBillEnrolled;
            if (IsBudgetPaymentPlanSectionVisible)
            {
                BudgetPaymentPlanAmountValue = billSummary.currentStatement.budgetBillCurrentBudgetBal;
            }
        }

        /// <summary>
        /// Requests the customer name with the current auth token. On failure it shows an error
        /// alert, logs the exception and returns null.
        /// </summary>
        public async Task<CustomerNameResponse> FetchingUserName(bool useCache = true)
        {
            try
            {
                var customerNameResponse = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                return customerNameResponse;
            }
            catch (Exception ex)
            {
                await base.ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(ex, GetType(), "FetchingUserName");
                return null;
            }
        }

        /// <summary>
        /// Prefers the name cached in Settings. Otherwise it fetches the name and caches the
        /// result, which may be null when the fetch fails.
        /// </summary>
        private async void UpdateUserNameIfNeeded(bool useCache = true)
        {
            if (!string.IsNullOrEmpty(Settings.UserFullName))
            {
                AccountName = Settings.UserFullName;
            }
            else
            {
                var cutsomerNameResult = await FetchingUserName(useCache);
                AccountName = cutsomerNameResult?.FullName;
                Settings.UserFullName = AccountName;
            }
        }

        /// <summary>
        /// Keeps the stored last-viewed account valid against the given list. When none is stored,
        /// or the stored one is not in the list, the first account is saved instead, or null when
        /// the list is empty.
        /// </summary>
        private void UpdatingLastViewedAccount(ObservableCollection<AccountInfo> accounts)
        {
            try
            {
                var lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();

                bool found = false;
                if (lastViewedAccount != null)
                {
                    // Account numbers and the stored number are both trimmed before comparing.
                    List<AccountInfo> lViewedAcc = accounts?.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList();
                    if (lViewedAcc?.Count > 0)
                    {
                        // Only whether a match exists matters; the matching entries themselves are
                        // not used.
                        found = true;
                    }
                }
                if (lastViewedAccount == null || !found)
                {
                    lastViewedAccount = accounts?.FirstOrDefault();
                    appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "UpdatingLastViewedAccount");
            }
        }

        /// <summary>
        /// Fills the picker from AppSession.Accounts and returns early for an empty list.
        /// </summary>
        private void UpdatePickerView()
        {
            var accounts = AppSession.Accounts;
            if (accounts?.Count == 0)
            {
                return;
            }
            // The dropdown icon appears only when there is more than one account to choose from.
            if (accounts?.Count > 1)
            {
                IsAccountsPickerIconVisible = true;
            }
            else
            {
                IsAccountsPickerIconVisible = false;
            }

            // Copies the accounts in the order AppSession holds them; no sorting happens here.
            ObservableCollection<AccountInfo> sortedAccountInfo = new ObservableCollection<AccountInfo>();
            foreach (var account in accounts)
            {
                sortedAccountInfo.Add(account);
            }

            Accounts = sortedAccountInfo;
            UpdatingLastViewedAccount(Accounts);
        }

        /// <summary>
        /// Loads and renders the bill for an account and does nothing for null. The account is
        /// saved as last viewed before the fetch, so it is remembered even if the fetch fails.
        /// </summary>
        public async Task ContractAccountSelectionChangedAsync(AccountInfo accountInfo)
        {
            if (accountInfo == null)
            {
                return;
            }
            IsActivityInProgress = true;
            appManager.SaveLastViewedAccountToLocalDB(accountInfo);
            appManager.IsUserNavigatingThroughSpecificContractAccount = true;
            // Writes the field, not the property, so this method does not re-trigger itself
            // through the SelectedAccount setter.
            selectedAccount = accountInfo;

            try
            {
                billSummary = await UpdateBillSummary(accountService, selectedAccount);
                // UpdatePageView is async void and is not awaited, so its alerts are not caught by
                // this try block.
                UpdatePageView();
            }
            catch (Exception ex)
            {
                await base.ShowAlertDialog(AppResources.BillSummaryErrorText, AppResources.Error, "");
                App.Telemetry.Error(ex, GetType(), "ContractAccountSelectionChangedAsync");
            }
            finally
            {
                // Clears the busy flag on both success and failure.
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Builds one row each for electric, gas, lease, other charges and pledges, labelled from
        /// the page content, then drops rows whose amount is exactly zero. Without page content or
        /// a summary, the list becomes empty.
        /// </summary>
        public void UpdateCurrentCharges()
        {
            SitecoreContent = this.sitecoreContent;
            var currentChargesArr = new List<StatementCurrentCharges>();
            if (this.SitecoreContent != null && billSummary != null)
            {
                currentChargesArr.Add(new StatementCurrentCharges
                {
                    ChargeType = SitecoreContent.CurrentChargesLabel3,
                    Amount = billSummary.currentStatement.totalElecCharges
                });
                currentChargesArr.Add(new StatementCurrentCharges
                {
                    ChargeType = SitecoreContent.CurrentChargesLabel2,
                    Amount = billSummary.currentStatement.totalGasCharges
                });
                currentChargesArr.Add(new StatementCurrentCharges
                {
                    ChargeType = SitecoreContent.BillCurrLabel4,
                    Amount = billSummary.currentStatement.totalLeaseCharges
                });
                currentChargesArr.Add(new StatementCurrentCharges
                {
                    ChargeType = SitecoreContent.CurrentChargesLabel4,
                    Amount = billSummary.currentStatement.totalOtherCharges
                });
                currentChargesArr.Add(new StatementCurrentCharges
                {
                    ChargeType = SitecoreContent.BillCurrLabel6,
                    Amount = billSummary.currentStatement.totalPledges
                });
                // Iterates over a copy so rows can be removed from the original list during the
                // loop.
                foreach (var item in currentChargesArr.ToList())
                {
                    if (item.Amount == 0)
                    {
                        currentChargesArr.Remove(item);
                    }
                }
            }
            CurrentChargesList = new ObservableCollection<StatementCurrentCharges>(currentChargesArr);
        }


        /// <summary>
        /// Ignores taps while any activity is running, which stops duplicate payment flows from
        /// starting. It then hands the selected account number to the payment authentication view
        /// model.
        /// </summary>
        public async Task ExecuteTapMakePaymentAsync()
        {
            if (IsActivityInProgress)
            {
                return;
            }
            try
            {
                IsActivityInProgress = true;
                await App.Locator.MakePaymentAuthenticationViewModel.ExecuteAuthenticatePayment(this.SelectedAccount.AccountNumber);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ExecuteTapMakePaymentAsync");
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }
        /// <summary>
        /// Dispatches on the string key passed by the tapped quick link; an unknown key does
        /// nothing. Any exception not handled in a branch shows a generic alert and is logged.
        /// </summary>
        public async Task ExecuteTapQuickLinksCommandAsync(object obj)
        {
            try
            {
                if ((string)obj == "PaymentHistory")
                {
                    await this.navigationService.NavigateToAsync("BillingAndPaymentPage");
                    return;
                }
                if ((string)obj == "MakePaymentArrangement")
                {
                    IsActivityInProgress = true;

                    List<PaymentArrangement> paymentArrangements = new List<PaymentArrangement>();
                    try
                    {
                        // Without an account number no service call is made; the alert is shown
                        // and the busy flag cleared.
                        if (string.IsNullOrEmpty(AccountNumber))
                        {
                            await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                            IsActivityInProgress = false;
                            return;
                        }

                        // Fetches existing arrangements and the current balance due before
                        // deciding which page to open.
                        paymentArrangements = await installmentService.GetPaymentArrangement(AccountNumber, false);
                        await accountService.GetStatementDetailAsync(accountNumber.Trim(), true);
                        BalanceDueResponse balanceDue = await accountService.GetBalanceDue(accountNumber.Trim());

                        // An existing arrangement with installments opens the arrangement page
                        // with the first arrangement, the current statement and the balance.
                        if (paymentArrangements?.FirstOrDefault()?.ArrangementDetails.Installments.Count > 0)
                        {
                            var parameter = new ArrangementModel
                            {
                                AccountNumber = AccountNumber,
                                PaymentArrangement = paymentArrangements.FirstOrDefault(),
                                StatementDetails = this.StatementDetail,
                                BalanceDue = balanceDue
                            };
                            await this.navigationService.NavigateToAsync("PaymentArrangementPage", parameter);
                        }
                        else if (paymentArrangements == null || paymentArrangements.Count == 0)
                        {
                            // With no arrangements at all, the user goes through the eligibility
                            // check instead.
                            await CheckPaymentArrangementEligibilityAndProceedAsync();
                        }
                    }
                    catch (HttpRequestExceptionEx ex)
                    {
                        // HTTP errors show the server's message when one is present, or the
                        // generic text otherwise.
                        await base.ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", "", "");
                        App.Telemetry.Error(ex, GetType(), "ExecuteTapQuickLinksCommandAsync");
                    }
                    catch (Exception ex)
                    {
                        await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                        App.Telemetry.Error(ex, GetType(), "ExecuteTapQuickLinksCommandAsync");
                    }
                    finally
                    {
                        // Clears the busy flag on every path through the arrangement branch,
                        // including the early return above.
                        IsActivityInProgress = false;
                    }
                }
                else if ((string)obj == "ViewFullPDF")
                {
                    // Opens the PDF viewer with BillViewType.None, the same request the
                    // view-current-bill command sends.
                    var billDetailsToSend = new BillInfoMapper
                    {
                        AccountNumber = AccountNumber,
                        BillType = BillViewType.None
                    };
                    await this.navigationService.NavigateToAsync("PDFView", billDetailsToSend);
                }
                else if ((string)obj == "ViewBillInsertPDF")
                {
                    // Identifies the bill insert by the current statement's date, as "yyyy-MM-dd",
                    // and its document id.
                    var billDetailsToSend = new BillInfoMapper
                    {
                        AccountNumber = AccountNumber,
                        BillType = BillViewType.HistoryBillInsertView,
                        BillInfo = new Statement()
                        {
                            StatementDate = this.StatementDetail.statementDate.ToString("yyyy-MM-dd"),
                            StatementToken = this.StatementDetail.statementDocumentId.ToString()
                        }
                    };
                    // Stored statements are deleted before the viewer opens.
                    App.Locator.Helper.DeleteAllStatements();

                    await this.navigationService.NavigateToAsync("PDFView", billDetailsToSend);
                }
            }
            catch (Exception ex)
            {
                await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                App.Telemetry.Error(ex, GetType(), "ExecuteTapQuickLinksCommandAsync");
            }




        }

        /// <summary>
        /// Checks whether the account may create a new payment arrangement and routes by the
        /// answer. "Y" opens the creation page, "N" opens the ineligible page with a reason, any
        /// other value shows an alert, and a null response does nothing.
        /// </summary>
        public async Task CheckPaymentArrangementEligibilityAndProceedAsync()
        {
            try
            {
                var eligibilityResponse = await installmentService.GetEligibility(AccountNumber, InstallmentPlanType.EnergyStandard_PA1, "M", 6, false);

                if (eligibilityResponse != null)
                {
                    if (eligibilityResponse.Eligibility == Eligibility.Y.ToString())
                    {

                        var unbilledAmount = await accountService.GetStatementDetailAsync(accountNumber.Trim(), true);
                        var balanceDue = await accountService.GetBalanceDue(accountNumber.Trim());
                        // Only a null statement-detail result stops the flow here; the balance due
                        // is passed along as returned.
                        if (unbilledAmount == null)
                        {
                            await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                            return;
                        }
                        var parameters = new ArrangementModel()
                        {
                            AccountNumber = AccountNumber,
                            StatementDetails = StatementDetail,
                            InstallmentEligibility = eligibilityResponse,
                            BalanceDue = balanceDue
                        };

                        await this.navigationService.NavigateToAsync("CreatePaymentArrangementPage", parameters);
                    }
                    else if (eligibilityResponse.Eligibility == Eligibility.N.ToString())
                    {
                        var reason = eligibilityResponse.Reason;
                        // A known reason code replaces the service's reason text with the mapped
                        // text; unknown codes keep the service text.
                        if (Constants.PaymentArrangementEligiblityCodes.TryGetValue(eligibilityResponse.ReasonCode, out var paEligibilityReason))
                        {
                            reason = paEligibilityReason;
                        }

                        await this.navigationService.NavigateToAsync("PaymentArrangementIneligiblePage", reason);
                    }
                    else
                    {
                        await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                    }
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                // HTTP errors show the server message when present and are not logged, unlike
                // other exceptions.
                var errorMessage = ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";
                await base.ShowAlertDialog(errorMessage, "", "");
            }
            catch (Exception ex)
            {
                await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                App.Telemetry.Error(ex, GetType(), "CheckPaymentArrangementEligibilityAndProceedAsync");
            }
        }

        public async Task ExecuteTapHelpLinkAsync()
        {
            try
            {
                var url = SitecoreContent.BillHelpSectionUrl;

                if (!url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    url = "https://" + url;
                }

                await helper.OpenUrlAsync(url);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ExecuteTapHelpLinkAsync");
            }
        }

        /// <summary>
        /// Opens the PDF viewer for the current bill of the displayed account number with no
        /// special view type.
        /// </summary>
        public async Task ViewCurrentBillCommandAsync()
        {
            var billDetailsToSend = new BillInfoMapper
            {
                AccountNumber = AccountNumber,
                BillType = BillViewType.None,
            };
            await this.navigationService.NavigateToAsync("PDFView", billDetailsToSend);
        }
        #endregion
    }
}
