/*
 * Drives a billing and payment history screen for one contract account at a time. OnAppearingAsync
 * or OnRefreshed fetch the customer name and the account list, pick the last viewed account and
 * assign SelectedAccount. That assignment runs ContractAccountSelectionChangedAsync, which resets
 * per-account state, fetches the balance and the history, and turns raw history records into
 * BillingAndPayment rows. TotalAccountHistory holds every row for the account, newest first, while
 * DisplayedAccountHistory holds what the activity filter, date filter or date sort currently
 * shows. IsActivityInProgress and IsContractAccountChangedInProgress are flags that several
 * methods set and clear, and the second one keeps account loads from overlapping.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Views;
using System.Web;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Properties with backing fields raise change notification through SetProperty, except
    /// IsMakePaymentEnabled, which writes its field directly and drives IsMakePaymentEnabledOpacity
    /// instead.
    /// </summary>
    public class BillingAndPaymentViewModel : ExtendedViewModelBase
    {
        private readonly IHelper helper;
        /// <summary>
        /// These are lowercased activityType values from the history response. A payment
        /// arrangement record whose activityType matches neither one gets no row.
        /// </summary>
        private const string ActivePA = "active";
        private const string DeactivePA = "deactive";
        /// <summary>
        /// OnLoadInitializerAsync fills this collection in place with Clear and Add, and ResetPage
        /// clears it, so the bound picker keeps the same collection instance.
        /// </summary>
        private ObservableCollection<AccountInfo> accounts = [];
        private bool isViewCurrentBillVisible;
        private string accountNumber;
        private string address;
        private string addressLine2;
        private IAccountService accountService;
        private ICustomerService customerService;
        private IAppManager appManager;
        /// <summary>
        /// Either the same instance as totalAccountHistory or a filtered or re-sorted copy of it;
        /// its property setter also recomputes listViewHeight.
        /// </summary>
        private ObservableCollection<BillingAndPayment> displayedAccountHistory;
        /// <summary>
        /// All rows built for the current account, sorted newest first after each history load;
        /// filters and the date range always start from this list.
        /// </summary>
        private ObservableCollection<BillingAndPayment> totalAccountHistory;
        /// <summary>
        /// The entries added in InitializeFilterItems double as filter keys matched against
        /// BillingAndPayment.Type.
        /// </summary>
        private List<string> activityFilterContent = [];
        private string accountName;
        private string unitNumber;
        private double? paymentBalance;
        private string balanceTitle;
        private bool shouldDisplayCreditText;
        /// <summary>
        /// The file name of this image is read back in ExecuteSortDate to decide the next sort
        /// direction. It starts on the descending icon because loaded history is ordered newest
        /// first.
        /// </summary>
        public ImageSource sortDateImageIcon = ImageSource.FromFile("sortdescending.png");
        private bool isDateFilterVisible;
        private DateTime fromDate;
        private DateTime toDate;
        private string amountLabel;
        private string activityFilterDdlSelectedItem;
        /// <summary>
        /// Keeps the last tapped row even after the list selection is cleared.
        /// OnBillLinkClickedAsync and OnBillInsertClickedAsync read its Id and BillInfo.
        /// </summary>
        private BillingAndPayment saveSelectedBillingAndPaymentItem;
        private BillingAndPayment selectedBillingAndPaymentItem;
        private bool isDetailPageVisible;
        private bool isAccountsPickerIconVisible;
        private bool isDatePickerErrorVisible;
        private bool isPaymentMethodVisible;
        private bool isPaymentDueDateVisible;
        private bool isDownloadsVisible;
        private int listViewHeight;
        private bool isBillingAndPaymentDescVisible;
        private bool isBillingAndPaymentDetailsDescVisible;
        private bool isMakePaymentEnabled;
        /// <summary>
        /// Either 1 or 0.5, set from the IsMakePaymentEnabled setter.
        /// </summary>
        private double isMakePaymentEnabledOpacity;
        private PaymentArrangement paymentArrangements;
        private bool isBillingAndPaymentListVisible = true;
        private ObservableCollection<Installment> installments;
        /// <summary>
        /// Public backing field of SelectedAccount. Code that reads it directly, such as the
        /// finally block of ContractAccountSelectionChangedAsync, sees the latest assigned account.
        /// Writing it directly would skip the account load that the property setter starts.
        /// </summary>
        public AccountInfo selectedAccount;
        /// <summary>
        /// The IsDetailPageVisible setter invokes this every time the detail view is made visible,
        /// so it must be assigned before any row is tapped.
        /// </summary>
        public Action DetailsPageCallBackForAccessibility;
        private HeaderBillingModel headerModel;
        private FooterBillingModel footerModel;
        private DateTime startDate;
        private DateTime endDate;
        /// <summary>
        /// True while ContractAccountSelectionChangedAsync is loading an account; a call that
        /// arrives meanwhile returns at once.
        /// </summary>
        public bool IsContractAccountChangedInProgress { get; set; }

        public ObservableCollection<AccountInfo> Accounts
        {
            get => accounts;
            set => SetProperty(ref accounts, value);
        }

        public bool IsViewCurrentBillVisible
        {
            get => isViewCurrentBillVisible;
            set => SetProperty(ref isViewCurrentBillVisible, value);
        }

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

        public AccountInfo SelectedAccount
        {
            get => selectedAccount;
            set
            {
                // SetProperty returns false when the new value equals the current one, so
                // re-assigning the selected account does not start another load.
                if (SetProperty(ref selectedAccount, value))
                {
                    // Execute is not awaited: the load runs in the background and the setter
                    // returns at once.
                    ContractAccountSelectionChanged?.Execute(value);
                }
            }
        }

        public double? PaymentBalance
        {
            get => paymentBalance;
            set => SetProperty(ref paymentBalance, value);
        }

        public string BalanceTitle
        {
            get => balanceTitle;
            set => SetProperty(ref balanceTitle, value);
        }

        public bool ShouldDisplayCreditText
        {
            get => shouldDisplayCreditText;
            set => SetProperty(ref shouldDisplayCreditText, value);
        }

        public ObservableCollection<BillingAndPayment> DisplayedAccountHistory
        {
            get => displayedAccountHistory;
            set
            {
                // SetProperty runs first so the list is updated before its height changes.
                SetProperty(ref displayedAccountHistory, value);
                if (displayedAccountHistory != null)
                {
                    // Height is the row count times the fixed cell height: for example, 6 rows
                    // give 6 × AccountHistoryListViewCellHeight. Adding to or removing from the
                    // same collection does not recompute it; only assigning a collection does.
                    ListViewHeight = displayedAccountHistory.Count * Utilities.Constants.AccountHistoryListViewCellHeight;
                }
                else
                {
                    // A null list, as left by ResetPage, collapses the list to zero height.
                    ListViewHeight = 0;
                }
            }
        }

        public ObservableCollection<BillingAndPayment> TotalAccountHistory
        {
            get => totalAccountHistory;
            set => SetProperty(ref totalAccountHistory, value);
        }

        public ImageSource SortDateImageIcon
        {
            get => sortDateImageIcon;
            set => SetProperty(ref sortDateImageIcon, value);
        }

        public bool IsDateFilterVisible
        {
            get => isDateFilterVisible;
            set => SetProperty(ref isDateFilterVisible, value);
        }

        public DateTime FromDate
        {
            get => fromDate;
            set => SetProperty(ref fromDate, value);
        }

        public DateTime ToDate
        {
            get => toDate;
            set => SetProperty(ref toDate, value);
        }

        public string AmountLabel
        {
            get => amountLabel;
            set => SetProperty(ref amountLabel, value);
        }
        public string ActivityFilterDdlSelectedItem
        {
            get => activityFilterDdlSelectedItem;
            set
            {
                // The filter below runs on every assignment, even when the value is unchanged,
                // because it is called outside the SetProperty check.
                SetProperty(ref activityFilterDdlSelectedItem, value);
                // An empty value, as ResetPage assigns, makes ExecuteActivityFilterSelection do
                // nothing, so clearing the picker leaves the lists as they are.
                ExecuteActivityFilterSelection(activityFilterDdlSelectedItem);
            }
        }

        public List<string> ActivityFilterContent
        {
            get => activityFilterContent;
            set => SetProperty(ref activityFilterContent, value);
        }
        public BillingAndPayment SaveSelectedBillingAndPaymentItem
        {
            get => saveSelectedBillingAndPaymentItem;
            set => SetProperty(ref saveSelectedBillingAndPaymentItem, value);
        }

        public BillingAndPayment SelectedBillingAndPaymentItem
        {
            get => selectedBillingAndPaymentItem;
            set
            {
                // Assigning null clears only the list selection; SaveSelectedBillingAndPaymentItem
                // keeps the previous row.
                SetProperty(ref selectedBillingAndPaymentItem, value);
                if (selectedBillingAndPaymentItem != null)
                {
                    SaveSelectedBillingAndPaymentItem = selectedBillingAndPaymentItem;
                    // Running the tap command from the setter lets a plain list selection open the
                    // detail view without a separate tap gesture.
                    TapBillingAndHistoryActivityLabel.Execute(selectedBillingAndPaymentItem);
                }
            }
        }

        public bool CanBillingContentVisible
        {
            // Backed by isBillingAndPaymentDescVisible, which the constructor sets to true
            // directly, without change notification.
            get => isBillingAndPaymentDescVisible;
            set => SetProperty(ref isBillingAndPaymentDescVisible, value);
        }

        public bool CanPaymentContentVisible
        {
            get => isBillingAndPaymentDetailsDescVisible;
            set => SetProperty(ref isBillingAndPaymentDetailsDescVisible, value);
        }

        public bool IsDetailPageVisible
        {
            get => isDetailPageVisible;
            set
            {
                SetProperty(ref isDetailPageVisible, value);
                // Showing the detail view calls the accessibility callback synchronously; hiding
                // it calls nothing.
                if (isDetailPageVisible)
                {
                    DetailsPageCallBackForAccessibility();
                }
            }
        }
        public bool IsBillingAndPaymentListVisible
        {
            get => isBillingAndPaymentListVisible;
            set => SetProperty(ref isBillingAndPaymentListVisible, value);
        }

        public bool IsAccountsPickerIconVisible
        {
            get => isAccountsPickerIconVisible;
            set => SetProperty(ref isAccountsPickerIconVisible, value);
        }

        public bool IsDatePickerErrorVisible
        {
            get => isDatePickerErrorVisible;
            set => SetProperty(ref isDatePickerErrorVisible, value);
        }

        public bool IsPaymentMethodVisible
        {
            get => isPaymentMethodVisible;
            set => SetProperty(ref isPaymentMethodVisible, value);
        }

        public bool IsPaymentDueDateVisible
        {
            get => isPaymentDueDateVisible;
            set => SetProperty(ref isPaymentDueDateVisible, value);
        }

        public bool IsDownloadsVisible
        {
            get => isDownloadsVisible;
            set => SetProperty(ref isDownloadsVisible, value);
        }

        public int ListViewHeight
        {
            get => listViewHeight;
            set => SetProperty(ref listViewHeight, value);
        }

        public bool IsMakePaymentEnabled
        {
            get => isMakePaymentEnabled;
            set
            {
                // The flag is stored without change notification. Binding to the enabled state
                // goes through the opacity it sets, so true gives 1 and false gives 0.5.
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
            get => isMakePaymentEnabledOpacity;
            set => SetProperty(ref isMakePaymentEnabledOpacity, value);
        }

        public ObservableCollection<Installment> Installments
        {
            get => installments;
            set => SetProperty(ref installments, value);
        }

        public HeaderBillingModel HeaderModel
        {
            get => headerModel;
            set => SetProperty(ref headerModel, value);
        }

        public FooterBillingModel FooterModel
        {
            get => footerModel;
            set => SetProperty(ref footerModel, value);
        }
        public PaymentArrangement PaymentArrangement
        {
            get => paymentArrangements;
            set => SetProperty(ref paymentArrangements, value);
        }
        public DateTime StartDate
        {
            get => startDate;
            set => SetProperty(ref startDate, value);
        }

        public DateTime EndDate
        {
            get => endDate;
            set => SetProperty(ref endDate, value);
        }

        /// <summary>
        /// InitializeCommands assigns each command property once in the constructor, and each one
        /// forwards to an Execute or On method of this class.
        /// </summary>
        public RelayCommand GetPaymentAndBillingList { get; set; }

        public RelayCommand<object> SortDate { get; set; }
        public RelayCommand<object> TapActivityFilterIcon { get; set; }
        public RelayCommand<object> TapActivityFilterAndroidDropDownIcon { get; set; }
        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
        public RelayCommand<object> TapActivityFilteriOSDropDownIcon { get; set; }

        public RelayCommand TapDateFilterIcon { get; set; }
        public RelayCommand ApplyDateFilter { get; set; }
        public RelayCommand ClearDateFilter { get; set; }
        public RelayCommand<object> TapBillingAndHistoryActivityLabel { get; set; }
        public RelayCommand BackToBillingAndPaymentList { get; set; }
        public RelayCommand TapAccountInfoControlMakePaymentBtn { get; set; }

        public RelayCommand BillLinkCommand { get; set; }

        public RelayCommand BillInsertCommand { get; set; }

        public RelayCommand PDFBillCommand { get; set; }

        /// <summary>
        /// Expression-bodied, so every read builds a new RelayCommand. useCache is the inverse of
        /// IsUserRefreshing when the command runs, so a pull-to-refresh bypasses cached data.
        /// </summary>
        private RelayCommand<AccountInfo> ContractAccountSelectionChanged =>
                    new RelayCommand<AccountInfo>(async x => await ContractAccountSelectionChangedAsync(x, !IsUserRefreshing));

        public BillingAndPaymentViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService, ICustomerService customerService, IAppManager appManager, IHelper helper)
            : base(navigationService, dialogService)
        {
            // Stays true until OnAppearingAsync clears it in its finally block.
            IsActivityInProgress = true;

            try
            {
                this.helper = helper;
                this.accountService = accountService;
                this.customerService = customerService;
                this.appManager = appManager;
                // Both date pickers start at the current moment, time of day included;
                // ExecuteClearDateFilter and ResetPage restore the same values.
                FromDate = DateTime.Now;
                ToDate = DateTime.Now;
                isBillingAndPaymentDescVisible = true;
                Installments = new ObservableCollection<Installment>();
                // This assigns ActivityFilterDdlSelectedItem, whose setter runs the filter while
                // TotalAccountHistory is still null. For All Activity that only sets the displayed
                // list to null and its height to 0.
                InitializeFilterItems();
                // Commands must exist before the messenger registration below, because a message
                // sets SelectedAccount, and the SelectedItem path relies on
                // TapBillingAndHistoryActivityLabel.
                InitializeCommands();

                // Each SelectedAccountChanged message goes through the SelectedAccount setter, so
                // it loads that account unless it is already selected. The weak registration does
                // not keep this view model alive.
                WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) =>
                {
                    SelectedAccount = account.Value;
                });
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), ".ctor");
            }
        }

        public override async Task OnAppearingAsync()
        {
            try
            {
                await base.OnAppearingAsync();
                // OnLoadInitializerAsync shows its own error dialogs; this finally only makes sure
                // the busy indicator is cleared either way.
                await OnLoadInitializerAsync();
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        public override Task OnDisappearingAsync()
        {
            // Clearing the selection on leave makes the assignment in the next
            // OnLoadInitializerAsync count as a change, so returning to the page reloads the
            // account even if it is the same one. The null assignment itself runs the command with
            // null, which fetches nothing.
            SelectedAccount = null;
            return base.OnDisappearingAsync();
        }

        private void InitializeFilterItems()
        {
            // These labels are compared with BillingAndPayment.Type in
            // ExecuteActivityFilterSelection, and PopulateBillingAndPaymentHistoryAsync sets Type
            // to the last four strings, so renaming one here needs the same change there.
            ActivityFilterContent.Add("All Activity");
            ActivityFilterContent.Add("Bills");
            ActivityFilterContent.Add("Payments");
            ActivityFilterContent.Add("Budget Payment Plan");
            ActivityFilterContent.Add("Payment Arrangements");
            // Selects All Activity, the first entry.
            ActivityFilterDdlSelectedItem = ActivityFilterContent.FirstOrDefault();
        }

        private void InitializeCommands()
        {
            GetPaymentAndBillingList = new RelayCommand(async () => await ExecuteGetPaymentAndBillingListAsync());
            SortDate = new RelayCommand<object>((x) => ExecuteSortDate(x));
            TapActivityFilterIcon = new RelayCommand<object>((obj) => ExecuteFilterActivityIcon(obj));
            TapDateFilterIcon = new RelayCommand(() => ExecuteTapDateFilterIcon());
            ApplyDateFilter = new RelayCommand(() => ExecuteApplyDateFilter());
            ClearDateFilter = new RelayCommand(() => ExecuteClearDateFilter());
            TapAccountsDropDownIcon = new RelayCommand<object>((obj) => ExecutePickerDropDownIcon(obj));
            TapActivityFilterAndroidDropDownIcon = new RelayCommand<object>((obj) => ExecutePickerDropDownIcon(obj));
            TapActivityFilteriOSDropDownIcon = new RelayCommand<object>((obj) => ExecutePickerDropDownIcon(obj));
            BackToBillingAndPaymentList = new RelayCommand(() => ExecuteBackToBillingAndPaymentList());
            TapBillingAndHistoryActivityLabel = new RelayCommand<object>((obj) => ExecuteTapBillingAndHistoryActivityLabel(obj));
            TapAccountInfoControlMakePaymentBtn = new RelayCommand(async () => await ExecuteTapMakePaymentAsync());
            BillLinkCommand = new RelayCommand(async () => await OnBillLinkClickedAsync());
            BillInsertCommand = new RelayCommand(async () => await OnBillInsertClickedAsync());
            PDFBillCommand = new RelayCommand(async () => await OnViewMyBillClickedAsync());
        }

        public async Task OnViewMyBillClickedAsync()
        {
            try
            {
                IsActivityInProgress = true;

                // Sends only the account number with BillViewType.None; unlike the bill link and
                // insert commands, no BillInfo is attached.
                BillInfoMapper orderInfo = new BillInfoMapper();
                orderInfo.AccountNumber = AccountNumber;
                orderInfo.BillType = BillViewType.None;
                await navigationService.NavigateToAsync(nameof(PDFView), parameter: orderInfo);
            }
            catch (Exception ex)
            {

                App.Telemetry.Error(ex, GetType(), nameof(OnViewMyBillClickedAsync));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        public async Task ExecuteTapMakePaymentAsync()
        {
            // Ignores the tap while another operation holds IsActivityInProgress, so a double tap
            // cannot start two payment authentications.
            if (IsActivityInProgress)
            {
                return;
            }
            try
            {
                IsActivityInProgress = true;

                // Passes the account number exactly as stored on selectedAccount, not the trimmed
                // AccountNumber property.
                await App.Locator.MakePaymentAuthenticationViewModel.ExecuteAuthenticatePayment(selectedAccount.AccountNumber);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapMakePaymentAsync));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        public void ExecuteTapBillingAndHistoryActivityLabel(object obj)
        {
            try
            {
                // An argument that is not a BillingAndPayment throws InvalidCastException, which
                // is only logged.
                var historyTappedItem = (BillingAndPayment)obj;
                // Bill rows show downloads and a due date; payment rows show the payment method
                // instead. Other types leave these flags as they were.
                if (string.Equals(historyTappedItem?.Type, "Bills"))
                {
                    IsPaymentMethodVisible = false;
                    IsDownloadsVisible = true;
                    IsPaymentDueDateVisible = true;
                    CanBillingContentVisible = true;
                    CanPaymentContentVisible = false;
                }
                else if (string.Equals(historyTappedItem?.Type, "Payments"))
                {
                    IsPaymentMethodVisible = true;
                    IsDownloadsVisible = false;
                    IsPaymentDueDateVisible = false;
                    // double.Parse uses the current culture. For example, an Amount of "40" shows
                    // the payment content, while "0" or "-40" hides it.
                    CanPaymentContentVisible = double.Parse(historyTappedItem.Amount) > 0;
                    CanBillingContentVisible = false;
                }

                // Budget Payment Plan and Payment Arrangements rows have no detail view, so the
                // list stays up. Every other type hides the list and shows the detail view, which
                // also invokes DetailsPageCallBackForAccessibility.
                if (historyTappedItem.Type == "Budget Payment Plan")
                {
                    IsBillingAndPaymentListVisible = true;
                    IsDetailPageVisible = false;
                }
                else if (historyTappedItem.Type == "Payment Arrangements")
                {
                    IsBillingAndPaymentListVisible = true;
                    IsDetailPageVisible = false;
                }
                else
                {
                    IsBillingAndPaymentListVisible = false;
                    IsDetailPageVisible = true;
                }
            }
            catch (Exception ex)
            {

                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapBillingAndHistoryActivityLabel));
            }
        }

        public void ExecuteBackToBillingAndPaymentList()
        {
            try
            {
                // Both content panels are hidden as well, so the next tapped row starts from a
                // clean state.
                IsBillingAndPaymentListVisible = true;
                IsDetailPageVisible = false;
                CanPaymentContentVisible = false;
                CanBillingContentVisible = false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteBackToBillingAndPaymentList));
            }
        }

        public void ExecutePickerDropDownIcon(object obj)
        {
            try
            {
                var currentPicker = (Picker)obj;
                // On Android a picker that already has focus is unfocused first, so the following
                // Focus call acts on an unfocused picker.
                if (DeviceInfo.Current.Platform == DevicePlatform.Android && currentPicker.IsFocused)
                {
                    currentPicker.Unfocus();
                }

                currentPicker.Focus();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecutePickerDropDownIcon));
            }
        }

        public void ExecuteClearDateFilter()
        {
            try
            {
                // Restores the full list, which also drops any activity filter, and resets the
                // icon to descending because TotalAccountHistory is stored newest first.
                DisplayedAccountHistory = TotalAccountHistory;
                SortDateImageIcon = ImageSource.FromFile("sortdescending.png");
                FromDate = DateTime.Now;
                ToDate = DateTime.Now;
                IsDatePickerErrorVisible = false;
                IsDateFilterVisible = false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteClearDateFilter));
            }
        }

        public void ExecuteApplyDateFilter()
        {
            try
            {
                // Bounds are compared as full DateTime values, time of day included, and both ends
                // are inclusive. When FromDate is later than ToDate, only the error label is shown
                // and the overlay stays open.
                if (FromDate <= toDate)
                {
                    IsDatePickerErrorVisible = false;
                    // Filters TotalAccountHistory, not the displayed list, so an active activity
                    // filter or sort is not carried into the result. A null TotalAccountHistory
                    // yields null and empties the list.
                    var filteredHistory = TotalAccountHistory?.Where(c => c.Date >= FromDate && c.Date <= ToDate)?.ToList();
                    if (filteredHistory == null)
                    {
                        DisplayedAccountHistory = null;
                    }
                    else
                    {
                        DisplayedAccountHistory = new ObservableCollection<BillingAndPayment>(filteredHistory);
                    }

                    // Closing the overlay only on success keeps the pickers open for correction
                    // after an error.
                    IsDateFilterVisible = false;
                }
                else
                {
                    IsDatePickerErrorVisible = true;
                }
            }
            catch (Exception ex)
            {

                App.Telemetry.Error(ex, GetType(), nameof(ExecuteApplyDateFilter));
            }
        }

        public void ExecuteTapDateFilterIcon()
        {
            try
            {
                IsDateFilterVisible = true;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapDateFilterIcon));
            }
        }

        public void ExecuteFilterActivityIcon(object obj)
        {
            try
            {
                // An argument that is not a Picker throws, and the exception is only logged.
                var currentPicker = (Picker)obj;
                currentPicker.Focus();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteFilterActivityIcon));
            }
        }

        public void ExecuteSortDate(object x)
        {
            try
            {
                // The sender is expected to pass the current SortDateImageIcon as the command
                // parameter.
                var imageSource = (ImageSource)x;

                const string FILE = "File";
                // Reads the File property by reflection, so the image source must be file based;
                // for any other source GetProperty returns null and the resulting exception is
                // logged.
                var file = imageSource.GetType().GetProperty(FILE).GetValue(imageSource, null);

                // Toggle example: with the descending icon showing, a tap sorts oldest first and
                // switches to the ascending icon, and the next tap sorts newest first again. Any
                // other file name changes nothing.
                if (string.Equals(file.ToString(), "sortdescending.png"))
                {
                    // Sorts only the displayed rows, so an active activity or date filter is kept,
                    // and assigns a new collection so the setter recomputes the height.
                    DisplayedAccountHistory = new ObservableCollection<BillingAndPayment>(DisplayedAccountHistory.OrderBy(c => c.Date).ToList());
                    SortDateImageIcon = ImageSource.FromFile("sortascending.png");
                }
                else if (string.Equals(file.ToString(), "sortascending.png"))
                {
                    DisplayedAccountHistory = new ObservableCollection<BillingAndPayment>(DisplayedAccountHistory.OrderByDescending(c => c.Date).ToList());
                    SortDateImageIcon = ImageSource.FromFile("sortdescending.png");
                }
            }
            catch (Exception ex)
            {

                App.Telemetry.Error(ex, GetType(), nameof(ExecuteSortDate));
            }
        }

        public async Task ExecuteGetPaymentAndBillingListAsync(bool useCache = true)
        {
            // Cleared in the finally block, including on the early return for missing network
            // access.
            IsActivityInProgress = true;

            try
            {
                if (!helper.HasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter, null);
                    return;
                }

                // If the app manager still has an account history refresh running, this waits for
                // it to finish before making its own request.
                if (App.Locator.AppManager.RefreshingAccountHistoryTaskAsync != null && !App.Locator.AppManager.RefreshingAccountHistoryTaskAsync.IsCompleted)
                {
                    await App.Locator.AppManager.RefreshingAccountHistoryTaskAsync;
                }

                // useCache is false on a pull-to-refresh, passed down from
                // ContractAccountSelectionChangedAsync.
                var accounts = await accountService.GetAccountHistoryDetailsForContactAccount(SelectedAccount.AccountNumber, App.Locator.CredentialsService.AuthToken, useCache);
                await PopulateBillingAndPaymentHistoryAsync(accounts);

            }
            catch (HttpRequestExceptionEx httpEx)
            {
                // The service's own error text is shown when the response carried one; otherwise a
                // generic message is shown.
                string customerMessage = httpEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";
                await ShowAlertDialog(customerMessage, AppResources.Error, "");
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Converts the raw response into display rows. Each record type maps to a fixed Type
        /// string that matches a filter label, then the merged list is sorted newest first and
        /// shown.
        /// </summary>
        private async Task PopulateBillingAndPaymentHistoryAsync(GetContractAccountHistoryResponse accountshistory)
        {
            // The mapping runs on a thread-pool thread, so the property setters and collection
            // adds below happen off the calling thread.
            await Task.Run(() =>
            {
                if (accountshistory != null)
                {                                        
                    if (accountshistory.orchestartionResponse?.Count > 0)
                    {
                        // The collection is created only if it is null and the response has
                        // records; otherwise rows are added to whatever TotalAccountHistory
                        // already holds.
                        TotalAccountHistory = TotalAccountHistory ?? new ObservableCollection<BillingAndPayment>();
                    }
                }

                // Records are split by an exact, case-sensitive match on their type field; a
                // record whose type is none of these four strings gets no row.
                var bills = accountshistory.orchestartionResponse.Where(x => x.type == "Bill due");
                var payments = accountshistory.orchestartionResponse.Where(x => x.type == "Payment");
                var budgetBillings = accountshistory.orchestartionResponse.Where(x => x.type == "BudgetBill");
                var paymentArrangements = accountshistory.orchestartionResponse.Where(x => x.type == "PaymentArrangement");

                // Each bill gets exactly one row. CancelledBill true with CorrectedBill false
                // gives a cancelled row, whatever FinalBill is. CancelledBill false with
                // CorrectedBill true and FinalBill false gives a corrected row. CancelledBill
                // false with FinalBill true gives a final row, corrected or not. Any other mix,
                // such as a null CancelledBill or a bill both cancelled and corrected, falls
                // through to the plain row with notes hidden. For example, cancelled false,
                // corrected true and final true lands in the final branch.
                foreach (var bill in bills)
                {
                    // An unparsable due date leaves this empty, so the row reads just "Bill due ".
                    var dueDate = string.Empty;

                    if (DateTime.TryParse(bill.dueDate, out var parsedDate))
                    {
                        // The M/d/yy pattern writes month and day without leading zeros and a
                        // two-digit year.
                        dueDate = parsedDate.ToString("M/d/yy");
                    }

                    // Capture the Cancelled Bill data.
                    if ((bill.CancelledBill is not null && bill.CancelledBill == true) && (!bill.CorrectedBill && !bill.FinalBill) || (bill.CancelledBill == true && !bill.CorrectedBill && bill.FinalBill))
                    {
                        // Cancelled rows use the NA resource text for BillActivity. PaymentDueDate
                        // on every bill row is the current date at load time, in M/d/yy.
                        TotalAccountHistory.Add(new BillingAndPayment
                        {
                            Amount = bill.amount.ToString(),
                            Date = Convert.ToDateTime(bill.activityDate),
                            Activity = $"Cancelled bill",
                            BillActivity = AppResources.NAText,
                            Id = bill.id,
                            Type = "Bills",
                            PaymentDueDate = DateTime.Now.ToString("M/d/yy"),
                            BillType = "Cancelled bill",
                            ISVisibleNotes = true
                        });
                    }


                    // Capture the Corrected Bill data.
                    else if (bill.CorrectedBill && bill.CancelledBill is not null && bill.CancelledBill == false && !bill.FinalBill)
                    {
                        // Corrected rows show the same Activity text as plain bills; only BillType
                        // and the visible notes tell them apart.
                        TotalAccountHistory.Add(new BillingAndPayment
                        {
                            Amount = bill.amount.ToString(),
                            Date = Convert.ToDateTime(bill.activityDate),
                            Activity = $"Bill due " + dueDate,
                            BillActivity = $"Bill due " + dueDate,
                            Id = bill.id,
                            Type = "Bills",
                            PaymentDueDate = DateTime.Now.ToString("M/d/yy"),
                            BillType = "Corrected bill",
                            ISVisibleNotes = true
                        });
                    }

                    // Capture the Final Bill data.
                    else if (bill.FinalBill && !bill.CorrectedBill && bill.CancelledBill is not null && bill.CancelledBill == false || bill.FinalBill && bill.CorrectedBill && bill.CancelledBill is not null && bill.CancelledBill == false)
                    {
                        // Final rows change only the Activity text; BillActivity keeps the plain
                        // "Bill due" wording.
                        TotalAccountHistory.Add(new BillingAndPayment
                        {
                            Amount = bill.amount.ToString(),
                            Date = Convert.ToDateTime(bill.activityDate),
                            Activity = $"Final bill due " + dueDate,
                            BillActivity = $"Bill due " + dueDate,
                            Id = bill.id,
                            Type = "Bills",
                            PaymentDueDate = DateTime.Now.ToString("M/d/yy"),
                            BillType = "Final bill",
                            ISVisibleNotes = true
                        });
                    }
                    else
                    {
                        // Plain bill rows set no BillType and hide notes.
                        TotalAccountHistory.Add(new BillingAndPayment
                        {
                            Amount = bill.amount.ToString(),
                            Date = Convert.ToDateTime(bill.activityDate),
                            Activity = $"Bill due " + dueDate,
                            Id = bill.id,
                            BillActivity = $"Bill due " + dueDate,
                            Type = "Bills",
                            PaymentDueDate = DateTime.Now.ToString("M/d/yy"),
                            ISVisibleNotes = false
                        });
                    }
                }

                // Payment rows carry no Id or BillType. Their Amount string is what
                // ExecuteTapBillingAndHistoryActivityLabel parses to decide whether payment
                // content is shown.
                foreach (var payment in payments)
                {
                    TotalAccountHistory.Add(new BillingAndPayment
                    {
                        Amount = payment.amount.ToString(),
                        Date = Convert.ToDateTime(payment.activityDate),
                        Activity = $"Payment posted",
                        Type = "Payments",
                        ISVisibleNotes = false
                    });
                }

                foreach (var budgetBilling in budgetBillings)
                {
                    // ToLower makes the match case-insensitive. Any activityType other than
                    // unenroll, including an unknown one, is shown as enrolled, and Amount is the
                    // literal "NoAmount" for these rows.
                    if (budgetBilling.activityType.ToLower() == "unenroll")
                    {
                        TotalAccountHistory.Add(new BillingAndPayment
                        {
                            Amount = "NoAmount",
                            Date = Convert.ToDateTime(budgetBilling.activityDate),
                            Activity = $"Unenrolled: Budget Billing",
                            ActivityType = budgetBilling.activityType,
                            Type = "Budget Payment Plan",
                            ISVisibleNotes = false
                        });
                    }
                    else
                    {
                        TotalAccountHistory.Add(new BillingAndPayment
                        {
                            Amount = "NoAmount",
                            Date = Convert.ToDateTime(budgetBilling.activityDate),
                            Activity = $"Enrolled: Budget Billing",
                            ActivityType = budgetBilling.activityType,
                            Type = "Budget Payment Plan",
                            ISVisibleNotes = false
                        });
                    }
                }

                foreach (var paymentArrangement in paymentArrangements)
                {
                    // Only active and deactive produce rows; unlike the budget billing loop, other
                    // activity types are skipped.
                    if (paymentArrangement.activityType.ToLower() == ActivePA)
                    {
                        TotalAccountHistory.Add(new BillingAndPayment
                        {
                            Amount = "NoAmount",
                            Date = Convert.ToDateTime(paymentArrangement.activityDate),
                            ActivityType = paymentArrangement.activityType,
                            Id = paymentArrangement.id,
                            Activity = "Payment Arrangement Enrollment",
                            Type = "Payment Arrangements",
                            ISVisibleNotes = false
                        });
                    }
                    else if (paymentArrangement.activityType.ToLower() == DeactivePA)
                    {
                        TotalAccountHistory.Add(new BillingAndPayment
                        {
                            Amount = "NoAmount",
                            Date = Convert.ToDateTime(paymentArrangement.activityDate),
                            ActivityType = paymentArrangement.activityType,
                            Id = paymentArrangement.id,
                            Activity = "Payment Arrangement Unenrollment",
                            Type = "Payment Arrangements",
                            ISVisibleNotes = false
                        });
                    }
                }

                if (TotalAccountHistory?.Count > 0)
                {
                    // Re-sorting into a new collection keeps the newest-first order that
                    // SortDateImageIcon and ExecuteClearDateFilter assume.
                    TotalAccountHistory = new ObservableCollection<BillingAndPayment>(TotalAccountHistory.OrderByDescending(a => a.Date).ToList());
                    DisplayedAccountHistory = DisplayedAccountHistory ?? new ObservableCollection<BillingAndPayment>();
                    // The displayed list becomes the same instance as the full list, which also
                    // sets ListViewHeight through the setter.
                    DisplayedAccountHistory = TotalAccountHistory;
                }

                // The title and the credit flag come from selectedAccount.PayAmount, not from the
                // PaymentBalance fetched in GetBalanceAsync. A PayAmount of -12.5 shows the credit
                // text; 0 or more hides it.
                BalanceTitle = App.Locator.Helper.GetBalanceTitleString(selectedAccount.PayAmount);
                ShouldDisplayCreditText = selectedAccount.PayAmount < 0;
            });
        }

        /// <summary>
        /// Loads the customer name and the account list, then picks the account to show. useCache
        /// is false only when called from OnRefreshed.
        /// </summary>
        public async Task OnLoadInitializerAsync(bool useCache = true)
        {
            try
            {
                IsViewCurrentBillVisible = false;
                // An empty type takes the full reset branch, which also clears Accounts, the
                // customer name and the address fields.
                ResetPage(string.Empty);
                // Any failure while getting the name is swallowed, so the account list below still
                // loads with an empty or stale name.
                try
                {
                    // Once fetched, the name is kept in Settings, and later loads, including
                    // refreshes, read it from there without calling the service.
                    if (string.IsNullOrEmpty(Settings.UserFullName))
                    {
                        var name = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                        AccountName = name?.FullName;
                        Settings.UserFullName = AccountName;
                    }
                    else
                    {
                        AccountName = Settings.UserFullName;
                    }
                }
                catch (Exception)
                {
                }

                var accounts = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache);

                // With no accounts, or a null response, the page stays in its reset state and
                // nothing is selected.
                if (accounts?.Accounts?.Count > 0)
                {

                    // The drop-down icon is shown only when there is more than one account to
                    // choose from.
                    if (accounts.Accounts.Count > 1)
                    {
                        IsAccountsPickerIconVisible = true;
                    }
                    else
                    {
                        IsAccountsPickerIconVisible = false;
                    }

                    Accounts.Clear();

                    foreach (var accountResponse in accounts.Accounts)
                    {
                        Accounts.Add(accountResponse);
                    }

                    // Returns null when no account was saved, which leads to the fallback below.
                    var lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();
                    bool isValidDBLastContractAccount = false;

                    // Stored and list account numbers are compared trimmed. A stored
                    // account that is no longer in the list falls back to the first account and is
                    // saved as the new last viewed account.
                    if (lastViewedAccount is not null && Accounts.Where(ul => ul.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
                    {
                        isValidDBLastContractAccount = true;
                    }

                    if (lastViewedAccount == null || !isValidDBLastContractAccount)
                    {
                        lastViewedAccount = Accounts.FirstOrDefault();
                        appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                    }
                                                                               
                    // Assigning SelectedAccount starts the account load through the setter's
                    // command, but only when the value differs from the current one.
                    SelectedAccount = lastViewedAccount;
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;

                    // Listeners receive this instance right after selection. The load started
                    // above is not awaited, so it may still be running when the message goes out.
                    WeakReferenceMessenger.Default.Send(new BillingAndPaymentVM_Message(this));
                }
            }
            catch (HttpRequestExceptionEx httpEx)
            {
                // Both catch blocks show the same generic message and neither logs the exception.
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
        }

        /// <summary>
        /// type is trimmed and compared exactly. Only AccountsSelectionChange keeps the account
        /// list, the customer name, address fields and the picker icon; any other string, including
        /// empty, resets everything. A null type throws on Trim, and the exception is logged.
        /// </summary>
        public void ResetPage(string type)
        {
            try
            {

                if (string.Equals(type.Trim(), "AccountsSelectionChange"))
                {
                    AccountNumber = string.Empty;
                    // The balance resets to double.MinValue rather than null; GetBalanceAsync
                    // writes the same value before it fetches.
                    PaymentBalance = double.MinValue;
                    BalanceTitle = string.Empty;
                    // Setting the displayed list to null also sets ListViewHeight to 0 through the
                    // setter.
                    DisplayedAccountHistory = null;
                    TotalAccountHistory = null;
                    FromDate = DateTime.Now;
                    ToDate = DateTime.Now;
                    // An empty filter makes ExecuteActivityFilterSelection return without changes,
                    // so the picker is cleared without rebuilding the lists.
                    ActivityFilterDdlSelectedItem = string.Empty;
                    SaveSelectedBillingAndPaymentItem = null;
                    // Returns to the list view, since the detail view would otherwise show a row
                    // from the previous account.
                    IsBillingAndPaymentListVisible = true;
                    IsDetailPageVisible = false;
                    IsDatePickerErrorVisible = false;
                }
                else
                {
                    AccountName = string.Empty;
                    AccountNumber = string.Empty;
                    Address = string.Empty;
                    AddressLine2 = string.Empty;
                    UnitNumber = string.Empty;
                    Accounts.Clear();
                    PaymentBalance = double.MinValue;
                    BalanceTitle = string.Empty;
                    DisplayedAccountHistory = null;
                    TotalAccountHistory = null;
                    FromDate = DateTime.Now;
                    ToDate = DateTime.Now;
                    ActivityFilterDdlSelectedItem = string.Empty;
                    IsAccountsPickerIconVisible = false;
                    SaveSelectedBillingAndPaymentItem = null;
                    IsBillingAndPaymentListVisible = true;
                    IsDetailPageVisible = false;
                    IsDatePickerErrorVisible = false;
                }
            }
            catch (Exception ex)
            {

                App.Telemetry.Error(ex, GetType(), "ResetPage");
            }
        }

        /// <summary>
        /// Loads everything for one account: resets per-account state, fills the header fields,
        /// then fetches balance and history in that order. useCache false forces fresh data.
        /// </summary>
        public async Task ContractAccountSelectionChangedAsync(AccountInfo accountInfo, bool useCache = true)
        {
            // Cleared even when the call returns early below.
            IsViewCurrentBillVisible = false;

            // A reentrant call returns at once. A selection made during a load keeps the new
            // SelectedAccount, and its data is fetched once the current load finishes.
            if (IsContractAccountChangedInProgress)
            {
                return;
            }

            IsActivityInProgress = true;
            IsContractAccountChangedInProgress = true;
            try
            {
                // A null account, as sent by OnDisappearingAsync, only toggles the flags and
                // fetches nothing.
                if (accountInfo != null)
                {
                    // Emptied first because the lines below append to it.
                    AddressLine2 = string.Empty;
                    ResetPage("AccountsSelectionChange");
                    // Saving before the fetches makes this account the one OnLoadInitializerAsync
                    // selects next time, even if the fetches fail.
                    appManager.SaveLastViewedAccountToLocalDB(accountInfo);
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                    // Trimmed here, and the trimmed value is what the balance call, the history
                    // view and the PDF commands use.
                    AccountNumber = accountInfo.AccountNumber.Trim();
                    Address = accountInfo.unFormattedAddress?.line_1?.Trim();
                    // A missing address object leaves the second line empty, as with line_1
                    // above.
                    if (!string.IsNullOrEmpty(accountInfo?.unFormattedAddress?.city))
                    {
                        AddressLine2 += accountInfo.unFormattedAddress.city.Trim();
                    }

                    if (!string.IsNullOrEmpty(accountInfo?.unFormattedAddress?.state))
                    {
                        if (!string.IsNullOrEmpty(accountInfo?.unFormattedAddress?.postal_code))
                        { 
                            // The state and postal code are appended only when both are present.
                            // For example, city C, state S and postal code P give "C, S P"; with
                            // an empty city the line starts with ", ".
                            AddressLine2 = AddressLine2 + ", " + accountInfo.unFormattedAddress.state + " " + accountInfo.unFormattedAddress.postal_code; 
                        }
                    }

                    // An empty or missing second address line gives an empty string; otherwise,
                    // for example, "4B" becomes "Unit 4B".
                    UnitNumber = string.IsNullOrEmpty(accountInfo.unFormattedAddress?.line_2) ? "" : "Unit " + accountInfo.unFormattedAddress?.line_2;
                    // GetBalanceAsync clears IsActivityInProgress in its finally block and
                    // ExecuteGetPaymentAndBillingListAsync sets it again right after, so the
                    // indicator can drop briefly between the two.
                    await GetBalanceAsync(AccountNumber.Trim(), useCache);
                    await ExecuteGetPaymentAndBillingListAsync(useCache);
                }


            }
            catch (HttpRequestExceptionEx httpEx)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            finally
            {
                // The flag is cleared before the check below, so the follow-up call is not turned
                // away as reentrant.
                IsContractAccountChangedInProgress = false;
                IsActivityInProgress = false;
                // If SelectedAccount changed while this load ran, the newer account is loaded now.
                // The call is not awaited, so this method returns before that load ends.
                if (!ReferenceEquals(selectedAccount, accountInfo))
                {
                    ContractAccountSelectionChangedAsync(selectedAccount, !IsUserRefreshing).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Fetches the amount due and the account details for one account number, then sets
        /// PaymentBalance and whether Make Payment is enabled.
        /// </summary>
        public async Task GetBalanceAsync(string accountNumber, bool useCache = true)
        {
            try
            {
                PaymentBalance = double.MinValue;
                // The button starts disabled, so a failed or empty details response leaves
                // payments off.
                IsMakePaymentEnabled = false;
                // Both service calls start here, before any await, so they run at the same time.
                // The Task.Run wrappers only await the tasks that are already running.
                var gettingBalanceTask = accountService.GetBalanceDue(accountNumber);
                var accountDetailsTask = accountService.GetAccountDetailsAsync(accountNumber, App.Locator.CredentialsService.AuthToken, useCache);
                // ConfigureAwait(false) lets the code after WhenAll continue off the calling
                // thread, so the property sets below may not run on the UI thread.
                await Task.WhenAll(
                    new List<Task>
                    {
                        Task.Run(() => gettingBalanceTask),
                        Task.Run(() => accountDetailsTask),
                    })
                    .ConfigureAwait(false);

                // Result does not block here, because WhenAll has already completed both tasks; a
                // faulted task has already thrown at the await above.
                var balanceDueResult = gettingBalanceTask.Result;
                var accountDetailsResult = accountDetailsTask.Result;

                if (balanceDueResult is not null)
                {
                    PaymentBalance = balanceDueResult.amountDue;
                }

                if (accountDetailsResult is not null)
                {
                    // An account with the bankruptcy indicator set keeps Make Payment disabled;
                    // any other details response enables it.
                    if (accountDetailsResult.BankruptcyIndicator)
                    {
                        IsMakePaymentEnabled = false;
                    }
                    else
                    {
                        IsMakePaymentEnabled = true;
                    }
                }
            }
            catch (HttpRequestExceptionEx httpEx)
            {
                string customerMessage = httpEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.";
                // The service's own message is shown when the response carried one; otherwise a
                // generic message is shown.
                await ShowAlertDialog(customerMessage, "Error", "");
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive against Type. For example, Payments keeps only rows
        /// built from Payment records. Empty input leaves the lists as they are.
        /// </summary>
        public void ExecuteActivityFilterSelection(string selectedFilterItem)
        {
            IsActivityInProgress = true;

            try
            {

                if (!string.IsNullOrEmpty(selectedFilterItem))
                {
                    if (string.Equals(selectedFilterItem, "All Activity"))
                    {
                        // All Activity shows the full list as the same instance, so a later sort
                        // replaces it with a copy.
                        DisplayedAccountHistory = TotalAccountHistory;
                    }
                    else
                    {
                        // With a null TotalAccountHistory, Where throws; the exception is logged
                        // and the displayed list stays as it was.
                        DisplayedAccountHistory = new ObservableCollection<BillingAndPayment>(TotalAccountHistory.Where(c => c.Type == selectedFilterItem).ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteActivityFilterSelection));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        public bool BackButtonPressed()
        {
            // Returns true when it closed the open date filter overlay. Otherwise the field is
            // already false, so the result is false and the caller handles the back press.
            if (isDateFilterVisible)
            {
                IsDateFilterVisible = false;
                return true;
            }

            return isDateFilterVisible;
        }

        public async override Task OnRefreshed()
        {
            // While this is true, account loads started through the SelectedAccount command get
            // useCache false, so the refresh fetches fresh data throughout.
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
            // Reset after the load; account loads still running in the background read the flag
            // when they start.
            IsUserRefreshing = false;
        }

        public async Task OnBillLinkClickedAsync()
        {
            try
            {
                var billInfoObject = new BillInfoMapper();
                billInfoObject.AccountNumber = AccountNumber;
                billInfoObject.BillType = BillViewType.HistoryBillView;
                // Fetches billing history with 500 as the count argument and looks for the
                // statement whose StatementToken equals the saved row's Id.
                var billingHistoryItems = await accountService.GetBillingHistoryAsync(AccountNumber, 500, App.Locator.CredentialsService.AuthToken);
                var parsedrecentBillDataLive = billingHistoryItems?.Where(x => x.StatementToken == SaveSelectedBillingAndPaymentItem.Id)?.FirstOrDefault();
                if (parsedrecentBillDataLive != null)
                {
                    billInfoObject.BillInfo = parsedrecentBillDataLive;
                }
                else
                {
                    // When no statement matches, the alert is shown, but the method still deletes
                    // statements and navigates, with no BillInfo attached.
                    await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                }
                // Stored statements are deleted before the PDF view opens.
                App.Locator.Helper.DeleteAllStatements();
                await NavigateToPDFViewScreenAsync(billInfoObject);

            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnBillLinkClickedAsync));
            }
        }

        public async Task OnBillInsertClickedAsync()
        {
            try
            {
                var billInfoObject = new BillInfoMapper();
                billInfoObject.AccountNumber = this.AccountNumber;
                billInfoObject.BillType = BillViewType.HistoryBillInsertView;
                // Prefilled from the saved row, then replaced by the matching statement from the
                // fetched history.
                billInfoObject.BillInfo = SaveSelectedBillingAndPaymentItem.BillInfo;
                var billingHistoryItems = await accountService.GetBillingHistoryAsync(AccountNumber, 500, App.Locator.CredentialsService.AuthToken);
                var parsedrecentBillDataLive = billingHistoryItems?.Where(x => x.StatementToken == SaveSelectedBillingAndPaymentItem.Id)?.FirstOrDefault();
                if (parsedrecentBillDataLive != null)
                {
                    billInfoObject.BillInfo = parsedrecentBillDataLive;
                }
                else
                {
                    await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                    // Unlike OnBillLinkClickedAsync, a missing match stops here, without deleting
                    // statements or navigating.
                    return;
                }
                App.Locator.Helper.DeleteAllStatements();
                await NavigateToPDFViewScreenAsync(billInfoObject);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnBillInsertClickedAsync));
            }
        }

        public async Task NavigateToPDFViewScreenAsync(BillInfoMapper billInfoObject)
        {
            // Both bill commands navigate to the PDF view through this method, with the
            // BillInfoMapper as the navigation parameter.
            await navigationService.NavigateToAsync(nameof(PDFView), parameter: billInfoObject);
        }
    }
}
