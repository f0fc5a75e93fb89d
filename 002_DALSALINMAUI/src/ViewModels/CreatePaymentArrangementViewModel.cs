/*
 * Drives the screen where a customer sets up a payment arrangement for one account. Loading
 * fetches the customer name and accounts, selects the last-viewed account, and builds weekly,
 * bi-weekly and monthly plan options from CMS content or built-in defaults. Turning a frequency on
 * rebuilds the choice of installment counts. Setting SelectedInstallmentNumberIndex fetches
 * eligibility for that count and turns it into rows of date choices and amounts.
 * LastUnmodifiedPaymentInstallments holds the rows the date-range methods build, and
 * PaymentInstallments holds on-screen copies of them. Edits pass through the calculator before
 * both lists are refreshed, and submitting sends the full row list, hidden rows included.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using System.Collections.ObjectModel;
using System.Windows.Input;
namespace DALSALIN.MAUI.ViewModels
{
    public class CreatePaymentArrangementViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Frequency codes passed to the installment service both when fetching eligibility and
        /// when creating the arrangement; whichever toggle is on picks the code.
        /// </summary>
        const string WeeklyFrequency = "W";
        const string BiWeeklyFrequency = "B";
        const string MonthlyFrequency = "M";
        /// <summary>
        /// Row count of the collapsed list. ShowMoreButtonText, IsShowMoreButtonVisible,
        /// ListViewHeight and the two row-list setters all compare against it.
        /// </summary>
        const int DefaultInstallmentDisplayCount = 4;
        const string ShowMoreText = "SHOW MORE ▼";
        const string ShowLessText = "SHOW LESS ▲";
        /// <summary>
        /// Caps on installment counts that replace the CMS or default maximums when
        /// IsNonComsumptionAccount is true for the selected account, that is when its number starts
        /// with 4 or 5.
        /// </summary>
        const int NonConsumptionWeeklyMaxInstallments = 12;
        const int NonConsumptionBiWeeklyMaxInstallments = 6;
        const int NonConsumptionMonthlyMaxInstallments = 3;

        /// <summary>
        /// Public field: InitializePaymentInstallments refills its Installments list from each
        /// eligibility result, and RecalculateDueAmountAsync calls ReCalculateDueAmount on it when
        /// an amount is edited.
        /// </summary>
        public IPaymentArrangementCalculator paymentArrangementCalculator;
        private readonly IAccountService accountService;
        private readonly ICustomerService customerService;
        private readonly IAppManager appManager;
        private readonly IInstallmentService installmentService;
        private readonly IHelper helper;
        private string accountNumber;
        private string accountName;
        private string address;
        private string addressLine2;
        private string paymentBalance;
        private string unitNumber;
        private bool isAccountsPickerIconVisible;
        /// <summary>
        /// Public backing field of SelectedAccount. OnDisappearingAsync sets it to null directly,
        /// which raises no change, so the next load's assignment counts as a change and refills the
        /// account fields.
        /// </summary>
        public AccountInfo selectedAccount;
        private bool isMakePaymentBalanceControlContentVisible;
        private InstallmentEligibility installmentEligibility;
        private DateTime lastInstallmentDueDate;
        private bool isSubmitEnabled;
        private bool isWeeklyToggled;
        private bool isBiWeeklyToggled;
        private bool isMonthlyToggled;
        private bool isEdit;
        /// <summary>
        /// Reentry guard for ContractAccountSelectionChanged; while it is true, further calls
        /// return at once.
        /// </summary>
        public bool IsContractAccountChangedInProgress { get; set; } = false;
        /// <summary>
        /// OnLoadInitializerAsync clears and refills this instance in place, so bindings that hold
        /// it see the new accounts.
        /// </summary>
        ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();
        public string AccountName
        {
            get => accountName;
            set
            {
                SetProperty(ref accountName, value);
            }

        }

        public string UnitNumber
        {
            get => unitNumber;
            set
            {
                SetProperty(ref unitNumber, value);
            }
        }

        public string AccountNumber
        {
            get => accountNumber;
            set
            {
                SetProperty(ref accountNumber, value);
            }

        }

        public string Address
        {
            get => address;
            set
            {
                SetProperty(ref address, value);
            }
        }

        public string AddressLine2
        {
            get => addressLine2;
            set
            {
                SetProperty(ref addressLine2, value);
            }
        }

        public string PaymentBalance
        {
            get => paymentBalance;
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    SetProperty(ref paymentBalance, $"{(Convert.ToDouble(value) >= 0 ? "" : "-")}${Math.Abs(Convert.ToDouble(value))}");
                }
                else
                {
                    // Null or empty becomes just "$", which is what ResetPage leaves behind.
                    SetProperty(ref paymentBalance, value = "$" + value);
                }

            }
        }

        public bool IsMakePaymentBalanceControlContentVisible
        {
            get => isMakePaymentBalanceControlContentVisible;
            set
            {
                SetProperty(ref isMakePaymentBalanceControlContentVisible, value);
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
        public ObservableCollection<AccountInfo> Accounts
        {
            set
            {
                SetProperty(ref accounts, value);
            }
            get => accounts;
        }
        public AccountInfo SelectedAccount
        {
            set
            {
                // ContractAccountSelectionChanged runs only when SetProperty reports an actual
                // change, so reselecting the same account does nothing.
                if (SetProperty(ref selectedAccount, value))
                {
                    ContractAccountSelectionChanged(value);
                }
            }
            get => selectedAccount;
        }

        public InstallmentEligibility InstallmentEligibility
        {
            get => installmentEligibility; set
            {
                SetProperty(ref installmentEligibility, value);
            }
        }
        public DateTime LastInstallmentDueDate
        {
            get => lastInstallmentDueDate; set
            {
                SetProperty(ref lastInstallmentDueDate, value);
            }
        }

        public bool IsSubmitEnabled
        {
            get => isSubmitEnabled; set
            {
                SetProperty(ref isSubmitEnabled, value);
            }
        }
        /// <summary>
        /// The three frequency toggles act as one radio group, and each setter does its work only
        /// when SetProperty reports a change. Turning weekly on clears the other two and rebuilds
        /// the installment-count choices from WeeklySelection. Turning it off while the others are
        /// also off turns monthly on, so one frequency stays selected.
        /// </summary>
        public bool IsWeeklyToggled
        {
            get => isWeeklyToggled;
            set
            {
                if (SetProperty(ref isWeeklyToggled, value) == true)
                {
                    if (isWeeklyToggled == true)
                    {
                        IsBiWeeklyToggled = false;
                        IsMonthlyToggled = false;
                        numberOfInstallmentsLabel = WeeklySelection.NumberOfPaymentText;
                        // The list holds counts from 2 up to MaximumInstallmentCount inclusive; a
                        // maximum of 12 gives 2 through 12, eleven entries.
                        numberOfInstallments = new List<int>();
                        for (int i = 2; i < WeeklySelection.MaximumInstallmentCount + 1; i++)
                        {
                            numberOfInstallments.Add(i);
                        }
                        OnPropertyChanged(nameof(NumberOfInstallmentsLabel));
                        OnPropertyChanged(nameof(NumberOfInstallments));
                        // The backing field is written instead of the property, so the setter's
                        // eligibility fetch does not run from here. A default count of 6 gives
                        // index 4, which picks the entry 6 from a list starting at 2.
                        selectedInstallmentNumberIndex = WeeklySelection.DefaultIntallmentCount - 2; //indexes start at 2 installments
                        OnPropertyChanged(nameof(SelectedInstallmentNumberIndex));
                        // Each frequency change shows the collapsed list size again.
                        maxDisplayedPayments = 4;
                        OnPropertyChanged(nameof(MaxDisplayedPayments));
                        IsSubmitEnabled = true;
                    }
                    else if (!IsWeeklyToggled && !IsBiWeeklyToggled && !isMonthlyToggled)
                    {
                        IsMonthlyToggled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as IsWeeklyToggled, using BiWeeklySelection. Under the non-consumption cap of
        /// 6 the choices are 2 through 6, and the default of 6 sits at index 4, the last entry.
        /// </summary>
        public bool IsBiWeeklyToggled
        {
            get => isBiWeeklyToggled;
            set
            {
                if (SetProperty(ref isBiWeeklyToggled, value) == true)
                {
                    if (isBiWeeklyToggled == true)
                    {
                        IsWeeklyToggled = false;
                        IsMonthlyToggled = false;
                        IsSubmitEnabled = true;
                        numberOfInstallmentsLabel = BiWeeklySelection.NumberOfPaymentText;
                        numberOfInstallments = new List<int>();
                        for (int i = 2; i < BiWeeklySelection.MaximumInstallmentCount + 1; i++)
                        {
                            numberOfInstallments.Add(i);
                        }
                        OnPropertyChanged(nameof(NumberOfInstallmentsLabel));
                        OnPropertyChanged(nameof(NumberOfInstallments));
                        selectedInstallmentNumberIndex = BiWeeklySelection.DefaultIntallmentCount - 2; //indexes start at 2 installments
                        OnPropertyChanged(nameof(SelectedInstallmentNumberIndex));
                        maxDisplayedPayments = 4;
                        OnPropertyChanged(nameof(MaxDisplayedPayments));
                    }
                    else if (!IsWeeklyToggled && !IsBiWeeklyToggled && !isMonthlyToggled)
                    {
                        // Clearing bi-weekly when no other frequency is on falls back to weekly.
                        IsWeeklyToggled = true;
                    }
                }

            }
        }

        /// <summary>
        /// Same steps as IsWeeklyToggled, using MonthlySelection. Under the non-consumption cap the
        /// choices are only 2 and 3, which is why OnLoadInitializerAsync also lowers the monthly
        /// default to 3, giving index 1.
        /// </summary>
        public bool IsMonthlyToggled
        {
            get => isMonthlyToggled;
            set
            {
                if (SetProperty(ref isMonthlyToggled, value) == true)
                {
                    if (isMonthlyToggled == true)
                    {

                        IsBiWeeklyToggled = false;
                        IsWeeklyToggled = false;
                        IsSubmitEnabled = true;
                        numberOfInstallmentsLabel = MonthlySelection.NumberOfPaymentText;
                        numberOfInstallments = new List<int>();
                        for (int i = 2; i < MonthlySelection.MaximumInstallmentCount + 1; i++)
                        {
                            numberOfInstallments.Add(i);
                        }
                        OnPropertyChanged(nameof(NumberOfInstallmentsLabel));
                        OnPropertyChanged(nameof(NumberOfInstallments));
                        selectedInstallmentNumberIndex = MonthlySelection.DefaultIntallmentCount - 2; //indexes start at 2 installments
                        OnPropertyChanged(nameof(SelectedInstallmentNumberIndex));
                        maxDisplayedPayments = 4;
                        OnPropertyChanged(nameof(MaxDisplayedPayments));
                    }
                    else if (!IsWeeklyToggled && !IsBiWeeklyToggled && !isMonthlyToggled)
                    {
                        // Clearing monthly when no other frequency is on falls back to weekly.
                        IsWeeklyToggled = true;
                    }
                }
            }
        }
        public bool IsEdit { get => isEdit; set => SetProperty(ref isEdit, value); }

        public string NumberOfInstallmentsLabel
        {
            get => numberOfInstallmentsLabel;
            set
            {
                SetProperty(ref numberOfInstallmentsLabel, value);
            }
        }
        /// <summary>
        /// Besides storing the list, also notifies MaxDisplayedPayments. The toggle setters write
        /// the backing field instead and raise NumberOfInstallments themselves.
        /// </summary>
        public List<int> NumberOfInstallments
        {
            set
            {
                SetProperty(ref numberOfInstallments, value);
                OnPropertyChanged(nameof(MaxDisplayedPayments));
            }
            get => numberOfInstallments;
        }

        /// <summary>
        /// Index into NumberOfInstallments, whose first entry is 2, so the chosen count is index +
        /// 2: the starting value 4 means 6 installments. Both the fetch and the submit send this +2
        /// value.
        /// </summary>
        int selectedInstallmentNumberIndex = 4;
        public int SelectedInstallmentNumberIndex
        {
            set
            {

                if (selectedInstallmentNumberIndex == -1)
                {
                    selectedInstallmentNumberIndex = 4;
                }

                // Every assignment, changed or not, then starts
                // FetchAndCalculatePaymentArrangementAsync without awaiting it, so the setter
                // returns at once. That method reports its own errors and returns early for -1.
                SetProperty(ref selectedInstallmentNumberIndex, value);

                // Fetch Instalments details for this selection
                var task = FetchAndCalculatePaymentArrangementAsync();
                task.ConfigureAwait(false);
            }
            get => selectedInstallmentNumberIndex;
        }

        /// <summary>
        /// Number of rows the list is sized for. The setter also refreshes the button text, list
        /// height and button visibility that depend on it.
        /// </summary>
        int maxDisplayedPayments = 4;
        public int MaxDisplayedPayments
        {
            set
            {
                SetProperty(ref maxDisplayedPayments, value);
                OnPropertyChanged(nameof(ShowMoreButtonText));
                OnPropertyChanged(nameof(ListViewHeight));
                OnPropertyChanged(nameof(IsShowMoreButtonVisible));
            }
            get => maxDisplayedPayments;
        }

        /// <summary>
        /// Reads "SHOW MORE" only when exactly the collapsed count of 4 is shown; any other count,
        /// including fewer rows, gives "SHOW LESS".
        /// </summary>
        public string ShowMoreButtonText
        {
            get => maxDisplayedPayments == DefaultInstallmentDisplayCount ? ShowMoreText : ShowLessText;
        }

        /// <summary>
        /// Depends on the picker index rather than the row count. Index 4 or more, meaning 6 or
        /// more installments, shows the button; 5 installments at index 3 do not.
        /// </summary>
        public bool IsShowMoreButtonVisible
        {
            get => selectedInstallmentNumberIndex > DefaultInstallmentDisplayCount - 1;
        }

        /// <summary>
        /// Assigned from outside. OnAppearingAsync and OnDisappearingAsync call it without a null
        /// check, so it must be set before the page appears.
        /// </summary>
        public IPAAccountBalanceViewModel PAAccountBalanceViewModel { get; set; }
        /// <summary>
        /// Stores the services and creates the three commands. The async lambdas passed to
        /// RelayCommand are not awaited by the command, so the handlers they call catch their own
        /// errors.
        /// </summary>
        public CreatePaymentArrangementViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService,
            ICustomerService customerService, IPaymentArrangementCalculator paymentArrangementCalculator,
            IInstallmentService installmentService, IAppManager appManager, IHelper helper)
    : base(navigationService, dialogService)
        {
            this.accountService = accountService;
            this.customerService = customerService;
            this.appManager = appManager;
            this.paymentArrangementCalculator = paymentArrangementCalculator;
            this.installmentService = installmentService;
            this.helper = helper;
            this.TapAgreeAndSubmitBtn = new RelayCommand(async () =>
            {
                await OnCreatePaymentAsync();
            });
            this.LearnMoreLink = new RelayCommand(async () =>
            {
                await OnLearnMoreClickAsync();
            });
            this.TapShowMore = new RelayCommand(OnShowMoreTap);

            IsEdit = false;
        }
        /// <summary>
        /// Opens a fixed account web page through helper; a failure is only logged, and nothing is
        /// shown to the user.
        /// </summary>
        private async Task OnLearnMoreClickAsync()
        {
            try
            {
                await helper.OpenUrlAsync("https://utility.example/myaccount");
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(OnLearnMoreClickAsync));
            }
        }
        public ICommand TapAgreeAndSubmitBtn { get; set; }
        public ICommand LearnMoreLink { get; set; }
        public ICommand TapShowMore { get; set; }

        public DALSALIN.MAUI.Models.Sitecore.PaymentArrangementSelection WeeklySelection { get; set; }
        public DALSALIN.MAUI.Models.Sitecore.PaymentArrangementSelection BiWeeklySelection { get; set; }
        public DALSALIN.MAUI.Models.Sitecore.PaymentArrangementSelection MonthlySelection { get; set; }
        string numberOfInstallmentsLabel = string.Empty;
        List<int> numberOfInstallments = new List<int>();
        /// <summary>
        /// Switches between the first four rows and the full list. With 10 rows and 4 shown,
        /// MaxDisplayedPayments is 4, so toTake is 10 and all rows appear. Tapping again with 10
        /// shown takes 4. With no rows, only the field is zeroed and the button text is refreshed.
        /// </summary>
        public void OnShowMoreTap()
        {
            int toTake = 0;

            if (PaymentInstallments != null)
            {
                // Brings the cached list up to date with the rows on screen, keeping any rows
                // hidden by show less.
                tempPaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(FullPaymentInstallments());

                // Four or fewer shown also covers short lists: 3 rows give toTake 3, and nothing
                // changes but the button text.
                if (MaxDisplayedPayments <= 4)
                {
                    toTake = tempPaymentInstallments.Count;
                }
                else
                {
                    toTake = tempPaymentInstallments.Count > DefaultInstallmentDisplayCount ? DefaultInstallmentDisplayCount : PaymentInstallments.Count;
                }

                // tempPaymentInstallments holds the full list including the rows on screen, so
                // collapsing and expanding both rebuild from it.
                PaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(tempPaymentInstallments.Take(toTake).ToList());
                // Must follow the PaymentInstallments assignment, because that setter clamps
                // MaxDisplayedPayments to 4 and this line sets the expanded count back.
                MaxDisplayedPayments = toTake;
            }
            else
            {
                maxDisplayedPayments = 0;
            }
            OnPropertyChanged(nameof(ShowMoreButtonText));
        }

        /// <summary>
        /// PaymentInstallments must not be null here. With 4 rows on screen and 10 in
        /// LastUnmodifiedPaymentInstallments, the result is the 4 on-screen objects followed by
        /// copies of rows 5 to 10. If the last list is null, only the on-screen rows are returned.
        /// </summary>
        private List<PaymentArrangementDetails> FullPaymentInstallments()
        {
            // Rows on screen first, then copies of the rows hidden by show less, taken from
            // LastUnmodifiedPaymentInstallments: a row taken off screen has its SelectedDate
            // cleared by its date picker, so its own object can't be used.
            var hidden = LastUnmodifiedPaymentInstallments?.Skip(PaymentInstallments.Count).Select(p => new PaymentArrangementDetails
            {
                Date = p.Date,
                AcutalDateUnFormatted = p.AcutalDateUnFormatted,
                SelectedDate = p.SelectedDate,
                Amount = p.Amount,
                heading = p.heading
            }) ?? Enumerable.Empty<PaymentArrangementDetails>();
            return PaymentInstallments.Concat(hidden).ToList();
        }

        /// <summary>
        /// Sets the busy flag before loading so the page shows activity at once; the balance view
        /// model is told only after loading finishes.
        /// </summary>
        public override async Task OnAppearingAsync()
        {
            IsActivityInProgress = true;
            await OnLoadInitializerAsync();
            PAAccountBalanceViewModel.OnAppearing(this);
        }
        /// <summary>
        /// Clears the selected account and the three plan selections so the next load rebuilds
        /// them. The frequency toggles and rows are left as they are, so on the next load a toggle
        /// assignment rebuilds the count choices only if it changes that toggle's value.
        /// </summary>
        public override async Task OnDisappearingAsync()
        {
            selectedAccount = null;
            WeeklySelection = null;
            BiWeeklySelection = null;
            MonthlySelection = null;
            PAAccountBalanceViewModel.Ondisappering();
            await base.OnDisappearingAsync();
        }
        /// <summary>
        /// Loads the page in order: reset, customer name, accounts, selected account, plan
        /// selections, caps, then the starting frequency. useCache is passed to both service calls.
        /// HTTP errors show the server message if there is one; other errors show a generic alert
        /// and are logged. The busy flag is cleared at the end either way.
        /// </summary>
        public async Task OnLoadInitializerAsync(bool useCache = true)
        {
            try
            {
                IsActivityInProgress = true;
                ResetPage(string.Empty);
                try
                {
                    // A stored name skips the service call, and a fetched name is stored in
                    // Settings for later loads. A failure here is logged and the load carries on
                    // with the accounts.
                    if (String.IsNullOrEmpty(Settings.UserFullName))
                    {
                        var customerNameResponse = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                        AccountName = customerNameResponse?.FullName;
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

                // With no accounts returned, the rest of the load is skipped and the page stays as
                // ResetPage left it.
                var accounts = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache);
                if (accounts != null && accounts.Accounts?.Count > 0)
                {
                    if (accounts.Accounts.Count > 1)
                    {
                        IsAccountsPickerIconVisible = false;
                    }
                    else
                    {
                        IsAccountsPickerIconVisible = false;
                    }
                    Accounts.Clear();
                    foreach (var account in accounts.Accounts)
                    {
                        Accounts.Add(account);
                    }
                    // The stored last-viewed account is kept only if its trimmed number matches a
                    // trimmed number in the list. Otherwise the first account is used and saved as
                    // the new last-viewed one.
                    var lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();

                    // check if last viewed account is not in account selector list
                    var isLastViewedAccountInList = false;
                    if (lastViewedAccount != null)
                    {
                        // Account numbers from the list and the stored last-viewed account number
                        // are both trimmed before comparison.
                        if (this.accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
                        {
                            isLastViewedAccountInList = true;
                        }
                    }

                    if (lastViewedAccount == null || !isLastViewedAccountInList)
                    {
                        lastViewedAccount = accounts.Accounts.FirstOrDefault();
                        appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                    }

                    // Assigning through the property runs ContractAccountSelectionChanged when the
                    // account differs from the current one, which fills the number, address and
                    // unit fields.
                    SelectedAccount = lastViewedAccount;
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;

                    // CMS selections are looked up by ItemName "Weekly", "Bi-Weekly" and
                    // "Monthly", and the result of Clone is cast back to the selection type.
                    if (App.SitecoreContent?.PaymentArrangementItem?.PaymentArrangementSelections?.Count > 0)
                    {
                        WeeklySelection = (DALSALIN.MAUI.Models.Sitecore.PaymentArrangementSelection)(App.SitecoreContent.PaymentArrangementItem.PaymentArrangementSelections.FirstOrDefault(x => x.ItemName == "Weekly")).Clone();
                        BiWeeklySelection = (DALSALIN.MAUI.Models.Sitecore.PaymentArrangementSelection)(App.SitecoreContent.PaymentArrangementItem.PaymentArrangementSelections.FirstOrDefault(x => x.ItemName == "Bi-Weekly")).Clone();
                        MonthlySelection = (DALSALIN.MAUI.Models.Sitecore.PaymentArrangementSelection)(App.SitecoreContent.PaymentArrangementItem.PaymentArrangementSelections.FirstOrDefault(x => x.ItemName == "Monthly")).Clone();
                    }
                    else
                    {
                        // Built-in selections used when no CMS content is present: maximums of 72
                        // weekly, 36 bi-weekly and 18 monthly installments, each with a default of
                        // 6.
                        WeeklySelection = new DALSALIN.MAUI.Models.Sitecore.PaymentArrangementSelection()
                        {
                            Heading = App.Current.Resources["PaymentArragementWeeklyHeader"].ToString(),
                            Description = App.Current.Resources["PaymentArragementWeeklyText"].ToString(),
                            MaximumInstallmentCount = 6 * 12,
                            DefaultIntallmentCount = 6
                        };

                        BiWeeklySelection = new DALSALIN.MAUI.Models.Sitecore.PaymentArrangementSelection()
                        {
                            Heading = App.Current.Resources["PaymentArrangementBiWeeklyHeader"].ToString(),
                            Description = App.Current.Resources["PaymentArrangementBiWeeklyText"].ToString(),
                            MaximumInstallmentCount = 3 * 12,
                            DefaultIntallmentCount = 6
                        };
                        MonthlySelection = new DALSALIN.MAUI.Models.Sitecore.PaymentArrangementSelection()
                        {
                            Heading = App.Current.Resources["PaymentArrangementMonthlyHeader"].ToString(),
                            Description = App.Current.Resources["PaymentArrangementMonthlyText"].ToString(),
                            MaximumInstallmentCount = 18, //18 months
                            DefaultIntallmentCount = 6
                        };
                    }
                    // Needs SelectedAccount to be set above. For non-consumption accounts the
                    // maximums drop to 12, 6 and 3. The monthly default also drops to 3, since a
                    // default of 6 would put index 4 outside the two-entry list 2 and 3.
                    if (IsNonComsumptionAccount(this.SelectedAccount.AccountNumber))
                    {
                        WeeklySelection.MaximumInstallmentCount = NonConsumptionWeeklyMaxInstallments;
                        BiWeeklySelection.MaximumInstallmentCount = NonConsumptionBiWeeklyMaxInstallments;
                        MonthlySelection.MaximumInstallmentCount = NonConsumptionMonthlyMaxInstallments;

                        MonthlySelection.DefaultIntallmentCount = NonConsumptionMonthlyMaxInstallments;
                    }
                    // The selection properties raise no change events of their own, so bindings
                    // are told here, after the caps have been applied.
                    OnPropertyChanged(nameof(WeeklySelection));
                    OnPropertyChanged(nameof(BiWeeklySelection));
                    OnPropertyChanged(nameof(MonthlySelection));

                    // An IsSelected value of "1" picks the starting frequency; otherwise monthly
                    // is used. The toggle setter then builds the count choices for it.
                    if (WeeklySelection.IsSelected == "1")
                    {
                        IsWeeklyToggled = true;
                    }
                    else if (BiWeeklySelection.IsSelected == "1")
                    {
                        IsBiWeeklyToggled = true;
                    }
                    else
                    {
                        IsMonthlyToggled = true;
                    }
                }

            }
            catch (HttpRequestExceptionEx ex)
            {
                // Clearing the flag before the dialog is awaited means the activity indicator is
                // off while the alert is shown; finally clears it again.
                IsActivityInProgress = false;
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
                App.Telemetry.Error(ex, this.GetType(), nameof(OnLoadInitializerAsync));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }
        /// <summary>
        /// The value "AccountsSelectionChange" clears only the account-specific fields and keeps
        /// the name and account list. Any other value, including the empty string used on load,
        /// clears everything and empties Accounts. PaymentBalance ends as "$" through its setter.
        /// type must not be null, because it is trimmed.
        /// </summary>
        public void ResetPage(string type)
        {
            if (string.Equals(type.Trim(), "AccountsSelectionChange"))
            {
                AccountNumber = string.Empty;
                PaymentBalance = string.Empty;
                UnitNumber = string.Empty;
            }
            else
            {
                AccountName = string.Empty;
                AccountNumber = string.Empty;
                Address = string.Empty;
                AddressLine2 = string.Empty;
                UnitNumber = string.Empty;
                Accounts.Clear();
                PaymentBalance = string.Empty;
            }
        }

        /// <summary>
        /// Fills the account fields for a newly selected account and saves it as the last viewed.
        /// The flag stops nested calls while it runs. An HTTP or other failure shows a generic
        /// alert; the alert tasks are started without awaiting, because this method is synchronous.
        /// </summary>
        public void ContractAccountSelectionChanged(AccountInfo value)
        {
            //added this condition since it keeps on triggering
            if (IsContractAccountChangedInProgress)
            {
                return;
            }

            try
            {
                IsContractAccountChangedInProgress = true;

                if (value != null)
                {
                    // ResetPage leaves AddressLine2 alone on an account change, and the lines
                    // below append to it, so it is emptied first.
                    AddressLine2 = string.Empty;
                    IsActivityInProgress = true;
                    ResetPage("AccountsSelectionChange");
                    appManager.SaveLastViewedAccountToLocalDB(value);
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                    AccountNumber = value.AccountNumber.Trim();
                    Address = value.unFormattedAddress?.line_1?.Trim();
                    // City C, state S and postal code P give "C, S P". A state without a postal
                    // code adds nothing, and with no city the line starts with ", ".
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                    {
                        AddressLine2 += value.unFormattedAddress.city.Trim();
                    }

                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                    {
                        if (!String.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                        {
                            AddressLine2 += ", " + value.unFormattedAddress.state + " " + value.unFormattedAddress.postal_code;
                        }

                    }
                    UnitNumber = value.UnitNumberDescription;
                }
            }
            catch (HttpRequestExceptionEx)
            {
                IsActivityInProgress = false;
                ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "").ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "").ConfigureAwait(false);
                App.Telemetry.Error(ex, this.GetType(), nameof(ContractAccountSelectionChanged));
            }
            finally
            {
                // The guard is released even after a failure. The busy flag is cleared only for a
                // non-null value, the only case that set it.
                IsContractAccountChangedInProgress = false;
                if (value != null)
                {
                    IsActivityInProgress = false;
                }
            }
        }
        /// <summary>
        /// Submits the arrangement. IsActivityInProgress doubles as a gate: a tap while another
        /// operation is busy is ignored without a message, and submitStarted ensures finally clears
        /// only a flag this call set. A zero installment sum also sends nothing.
        /// </summary>
        public async Task OnCreatePaymentAsync()
        {
            bool submitStarted = false;
            try
            {
                if (!IsActivityInProgress)
                {
                    IsActivityInProgress = true;
                    submitStarted = true;
                    if (SumOfInstallmentAmount != 0)
                    {
                        PaymentArrangement paymentArrangement = new PaymentArrangement();
                        ArrangementDetails arrangementDetails = new ArrangementDetails();
                        String paymentFrequency = string.Empty;

                        arrangementDetails.Installments = new List<Installment>();
                        // Uses the full list, so installments hidden by show less are submitted
                        // too.
                        var allInstallments = FullPaymentInstallments();
                        for (int i = 0; i < allInstallments.Count; i++)
                        {
                            // Amounts are stored like "$25.00", so splitting on '$' gives an empty
                            // first part and the number in amount[1].
                            var amount = allInstallments[i].Amount.Split('$');
                            // The picked display date's position in Date selects the service date
                            // at the same position in AcutalDateUnFormatted: picking the third
                            // entry gives index 2. A row whose SelectedDate is not in its own Date
                            // list gets index -1 and is left out of the request.
                            var index = allInstallments[i].Date.FindIndex(q => q == allInstallments[i].SelectedDate);
                            if (index >= 0 && index < allInstallments[i].AcutalDateUnFormatted.Count)
                                arrangementDetails.Installments.Add(new Installment
                                {
                                    DueDate = allInstallments[i].AcutalDateUnFormatted[index],
                                    AmountDue = Convert.ToDouble(amount[1])
                                });
                        }

                        // The toggles exclude each other, so one branch sets the arrangement type
                        // name and the matching frequency code.
                        if (IsWeeklyToggled)
                        {
                            arrangementDetails.ArrangementType = DALSALIN.MAUI.Models.ArrangementType.Weekly.ToString();
                            paymentFrequency = WeeklyFrequency;
                        }
                        else if (IsBiWeeklyToggled)
                        {
                            arrangementDetails.ArrangementType = DALSALIN.MAUI.Models.ArrangementType.BiWeekly.ToString();
                            paymentFrequency = BiWeeklyFrequency;
                        }
                        else if (IsMonthlyToggled)
                        {
                            arrangementDetails.ArrangementType = DALSALIN.MAUI.Models.ArrangementType.Monthy.ToString();
                            paymentFrequency = MonthlyFrequency;
                        }

                        paymentArrangement.ArrangementDetails = arrangementDetails;

                        // The count sent is the picker index + 2, so index 4 sends 6.
                        var createPaymentResponse = await installmentService.CreatePaymentArrangement(AccountNumber, paymentArrangement, paymentFrequency, SelectedInstallmentNumberIndex+2, false);
                        if (createPaymentResponse != null)
                        {
                            // Statement details are fetched after a create response arrives, so
                            // they can travel with the arrangement to the next page.
                            var statementDetailResult = await accountService.GetStatementDetailAsync(accountNumber.Trim(), IsUserRefreshing);
                            // Returned installments count as success and lead to navigation.
                            // Otherwise a Reason or ReasonCode is shown only when
                            // ArrangementDetails is null. A known ReasonCode is replaced by its
                            // text from Constants.PaymentArrangementEligiblityCodes, and the
                            // generic text is used if neither gives a message.
                            if (createPaymentResponse.ArrangementDetails?.Installments?.Count > 0)
                            {
                                var arrangementModel = new ArrangementModel();
                                arrangementModel.AccountNumber = SelectedAccount.AccountNumber;
                                arrangementModel.PaymentArrangement = createPaymentResponse;
                                arrangementModel.StatementDetails = statementDetailResult.statementDetail;

                                await navigationService.NavigateToAsync("PaymentArrangementPage", arrangementModel);
                            }
                            else if (!string.IsNullOrEmpty(createPaymentResponse.Reason) || !string.IsNullOrEmpty(createPaymentResponse.ReasonCode))
                            {
                                if (createPaymentResponse.ArrangementDetails == null)
                                {
                                    var message = createPaymentResponse.Reason;
                                    if (createPaymentResponse.ReasonCode != null && Constants.PaymentArrangementEligiblityCodes.TryGetValue(createPaymentResponse.ReasonCode, out var codeMessage))
                                    {
                                        message = codeMessage;
                                    }
                                    await ShowAlertDialog(message ?? "We're sorry, something went wrong. Please try again.", "Error", "OK");
                                }
                            }

                        }
                        else
                        {
                            await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "Error", "OK");
                        }
                    }

                }
            }
            catch (ServiceAuthenticationException ex)
            {
                // Shows the message from the authentication error's response.
                await ShowAlertDialog(ex.ErrorResponse.Message, "Error", "OK");
            }
            catch (HttpRequestExceptionEx ex)
            {
                await ShowAlertDialog(ex.ErrorDetails.Message ?? "We're sorry, something went wrong. Please try again.", "Error", "OK");
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                App.Telemetry.Error(ex, this.GetType(), nameof(OnCreatePaymentAsync));
            }
            finally
            {
                if (submitStarted)
                {
                    IsActivityInProgress = false;
                }
            }
        }
        /// <summary>
        /// 90 units per shown row, plus 24 when the list is collapsed and has more rows. With 10
        /// rows and 4 shown this gives 4 × 90 + 24 = 384; with all 10 shown it gives 900. No rows
        /// gives 0.
        /// </summary>
        public int ListViewHeight
        {
            get
            {
                if (paymentInstallments != null)
                {
                    var height = maxDisplayedPayments * 90;

                    if (PaymentInstallments.Count > DefaultInstallmentDisplayCount && MaxDisplayedPayments == DefaultInstallmentDisplayCount)
                    {
                        height += 24;
                    }

                    return height;
                }
                else
                {
                    return 0;
                }

            }
        }

        /// <summary>
        /// paymentInstallments holds what the screen binds to. tempPaymentInstallments is the full
        /// list that OnShowMoreTap cuts down from. lastUnmodifiedPaymentInstallments holds the rows
        /// the date-range methods build, used to restore hidden or rejected rows.
        /// </summary>
        private ObservableCollection<PaymentArrangementDetails> paymentInstallments;
        private ObservableCollection<PaymentArrangementDetails> tempPaymentInstallments;
        private ObservableCollection<PaymentArrangementDetails> lastUnmodifiedPaymentInstallments;
        /// <summary>
        /// Replacing the list resets MaxDisplayedPayments to at most 4, so each rebuild shows the
        /// collapsed size unless the caller sets it afterwards. The value must not be null, because
        /// its Count is read.
        /// </summary>
        public ObservableCollection<PaymentArrangementDetails> PaymentInstallments
        {
            get { return paymentInstallments; }
            set
            {
                SetProperty(ref paymentInstallments, value);
                MaxDisplayedPayments = paymentInstallments.Count > DefaultInstallmentDisplayCount ? DefaultInstallmentDisplayCount : paymentInstallments.Count;
                OnPropertyChanged(nameof(ListViewHeight));
            }
        }
        /// <summary>
        /// Applies the same clamp as PaymentInstallments; the date-range methods assign this, so
        /// building rows also resets the displayed count.
        /// </summary>
        public ObservableCollection<PaymentArrangementDetails> LastUnmodifiedPaymentInstallments
        {
            get { return lastUnmodifiedPaymentInstallments; }
            set
            {
                SetProperty(ref lastUnmodifiedPaymentInstallments, value);
                MaxDisplayedPayments = lastUnmodifiedPaymentInstallments.Count > DefaultInstallmentDisplayCount ? DefaultInstallmentDisplayCount : lastUnmodifiedPaymentInstallments.Count;
                OnPropertyChanged(nameof(ListViewHeight));
            }
        }

        private DateTime billDueDate;
        public DateTime BillDueDate
        {
            get { return billDueDate; }
            set { SetProperty(ref billDueDate, value); }
        }
        private double totalAmountDue;
        public double TotalAmountDue
        {
            get { return totalAmountDue; }
            set { SetProperty(ref totalAmountDue, value); }
        }

        /// <summary>
        /// Set to the sum of the fetched installments; OnCreatePaymentAsync submits nothing while
        /// it is 0.
        /// </summary>
        private double sumOfInstallmentAmount;
        public double SumOfInstallmentAmount
        {
            get { return sumOfInstallmentAmount; }
            set { SetProperty(ref sumOfInstallmentAmount, value); }
        }

        private bool isListViewHeadingVisible = true;
        public bool IsListViewHeadingVisible
        {
            get { return isListViewHeadingVisible; }
            set { SetProperty(ref isListViewHeadingVisible, value); }
        }
        private bool isListViewFooterVisible = true;
        public bool IsListViewFooterVisible
        {
            get { return isListViewFooterVisible; }
            set { SetProperty(ref isListViewFooterVisible, value); }
        }
        private bool isListViewVisible = true;
        public bool IsListViewVisible
        {
            get { return isListViewVisible; }
            set { SetProperty(ref isListViewVisible, value); }
        }


        /// <summary>
        /// The latest installment amounts, either from eligibility or from the calculator.
        /// RecalculateDueAmountAsync reads element 0 as the first amount before an edit, and
        /// ReCalculateAndAddDateRanges uses its Count to decide whether a separate first row
        /// exists.
        /// </summary>
        public List<Installment> OldInstallment { get; set; }
        /// <summary>
        /// Fetches eligibility for the chosen frequency and count, then rebuilds the rows. Monthly
        /// is used whenever neither weekly nor bi-weekly is on. Any failure is logged and its
        /// message shown. The busy flag is cleared in finally, even after the early return for -1.
        /// </summary>
        public async Task FetchAndCalculatePaymentArrangementAsync()
        {
            IsActivityInProgress = true;
            try
            {
                if (selectedInstallmentNumberIndex == -1)
                {
                    return;
                }
                String type = string.Empty;

                if (IsWeeklyToggled)
                {
                    type = WeeklyFrequency;
                }
                else if (IsBiWeeklyToggled)
                {
                    type = BiWeeklyFrequency;
                }
                else
                {
                    type = MonthlyFrequency;
                }
                InstallmentEligibility = await installmentService.GetEligibility(AccountNumber, InstallmentPlanType.EnergyStandard_PA1, type, SelectedInstallmentNumberIndex + 2, false);
                // Sum of the installments just fetched for this selection.
                SumOfInstallmentAmount = InstallmentEligibility?.Installments?.Sum(x => x.AmountDue) ?? 0;

                // Fills LastUnmodifiedPaymentInstallments, PaymentInstallments and the
                // calculator's list from the result.
                InitializePaymentInstallments(InstallmentEligibility);

                // Snapshot for OnShowMoreTap. MaxDisplayedPayments is then set to the full row
                // count, overriding the clamp to 4 applied while the rows were assigned.
                tempPaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(paymentInstallments);
                MaxDisplayedPayments = paymentInstallments?.Count ?? 0;

                OnPropertyChanged(nameof(ListViewHeight));
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(FetchAndCalculatePaymentArrangementAsync));
                await ShowAlertDialog(ex.Message, "Error", "OK");
            }
            finally { IsActivityInProgress = false; }
        }


        /// <summary>
        /// Applies an edited amount; a modifiedAmount such as "$40.00" yields "40.00" in amount[1].
        /// Each on-screen row becomes an installment, with its amount normalised by FormatAmountDue
        /// and an empty amount read as 0. The calculator then redistributes the amounts, and both
        /// row lists get the new values. Any exception, including the two named ones, shows its
        /// message and rebuilds the on-screen rows from copies of
        /// LastUnmodifiedPaymentInstallments.
        /// </summary>
        public async Task RecalculateDueAmountAsync(String modifiedAmount, int index)
        {
            try
            {
                IsActivityInProgress = true;
                var amount = modifiedAmount.Split('$');
                ArrangementDetails arrangementDetails = new ArrangementDetails();
                List<Installment> modifiedInstallments = new List<Installment>();

                // Read before recalculating, because UpdateViewAfterRecalculate replaces
                // OldInstallment; NotifyUIIfErrorAsync compares the edit against this earlier
                // first amount.
                double FirstInstallmentAmount = OldInstallment[0].AmountDue;
                foreach (PaymentArrangementDetails item in PaymentInstallments)
                {

                    string amt = FormatAmountDue(item);

                    modifiedInstallments.Add(new Installment
                    {
                        AmountDue = string.IsNullOrEmpty(amt) ? Convert.ToDouble("0.00") : Convert.ToDouble(amt.Substring(1)),
                        DueDate = item.SelectedDate
                    });
                }

                // These are three separate ifs, but the toggles exclude each other, so the
                // calculator runs once.
                if (IsWeeklyToggled)
                {
                    arrangementDetails.ArrangementType = DALSALIN.MAUI.Models.ArrangementType.Weekly.ToString();
                    arrangementDetails.Installments = modifiedInstallments;
                    var updatedInstallments = paymentArrangementCalculator.ReCalculateDueAmount(arrangementDetails).Installments;
                    UpdateViewAfterRecalculate(updatedInstallments);
                    await NotifyUIIfErrorAsync(index, amount[1], FirstInstallmentAmount, updatedInstallments);
                }

                if (IsBiWeeklyToggled)
                {
                    arrangementDetails.ArrangementType = DALSALIN.MAUI.Models.ArrangementType.BiWeekly.ToString();
                    arrangementDetails.Installments = modifiedInstallments;
                    var updatedInstallments = paymentArrangementCalculator.ReCalculateDueAmount(arrangementDetails).Installments;
                    UpdateViewAfterRecalculate(updatedInstallments);
                    await NotifyUIIfErrorAsync(index, amount[1], FirstInstallmentAmount, updatedInstallments);
                }

                if (IsMonthlyToggled)
                {
                    arrangementDetails.ArrangementType = DALSALIN.MAUI.Models.ArrangementType.Monthy.ToString();
                    arrangementDetails.Installments = modifiedInstallments;
                    var updatedInstallments = paymentArrangementCalculator.ReCalculateDueAmount(arrangementDetails).Installments;
                    UpdateViewAfterRecalculate(updatedInstallments);
                    await NotifyUIIfErrorAsync(index, amount[1], FirstInstallmentAmount, updatedInstallments);
                }
            }
            catch (FirstInstallmentLessThanFiftyPercentException ex)
            {
                // Assigning PaymentInstallments also collapses the list to at most 4 rows through
                // its setter.
                IsActivityInProgress = false;
                await ShowAlertDialog(ex.Message, "Error", "OK");
                List<PaymentArrangementDetails> psd = new List<PaymentArrangementDetails>();
                foreach (var payment in LastUnmodifiedPaymentInstallments)
                {
                    psd.Add(new PaymentArrangementDetails
                    {
                        Date = payment.Date,
                        AcutalDateUnFormatted = payment.AcutalDateUnFormatted,
                        SelectedDate = payment.SelectedDate,
                        Amount = payment.Amount,
                        heading = payment.heading
                    });
                }

                PaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(psd);
            }
            catch (SumOfInstallmentsMoreThanAmountDueException ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(ex.Message, "Error", "OK");
                List<PaymentArrangementDetails> psd = new List<PaymentArrangementDetails>();
                foreach (var payment in LastUnmodifiedPaymentInstallments)
                {
                    psd.Add(new PaymentArrangementDetails
                    {
                        Date = payment.Date,
                        AcutalDateUnFormatted = payment.AcutalDateUnFormatted,
                        SelectedDate = payment.SelectedDate,
                        Amount = payment.Amount,
                        heading = payment.heading
                    });
                }

                PaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(psd);
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(ex.Message, "Error", "OK");
                List<PaymentArrangementDetails> psd = new List<PaymentArrangementDetails>();
                foreach (var payment in LastUnmodifiedPaymentInstallments)
                {
                    psd.Add(new PaymentArrangementDetails
                    {
                        Date = payment.Date,
                        AcutalDateUnFormatted = payment.AcutalDateUnFormatted,
                        SelectedDate = payment.SelectedDate,
                        Amount = payment.Amount,
                        heading = payment.heading
                    });
                }

                PaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(psd);
            }

            IsActivityInProgress = false;
        }
        /// <summary>
        /// Rebuilds every row's date choices after a due date is picked. The on-screen rows become
        /// installments numbered 1, 2, 3 and so on in screen order. ReCalculateAndAddDateRanges
        /// turns them into new rows stored in LastUnmodifiedPaymentInstallments, and copies of
        /// those become the on-screen rows. Each amount must start with "$", since its first
        /// character is dropped before parsing.
        /// </summary>
        public void RecalculateDueDates(string modifiedDate, int installmentIndex)
        {
            var changedDate = LastUnmodifiedPaymentInstallments[installmentIndex].SelectedDate;
            List<Installment> modifiedInstallments = new List<Installment>();

            // SerialId must equal list position + 1, because the date-range code finds the next
            // installment as installments[SerialId].
            int serialId = 1;
            foreach (PaymentArrangementDetails item in PaymentInstallments)
            {
                modifiedInstallments.Add(new Installment
                {
                    AmountDue = Convert.ToDouble(item.Amount.Substring(1)),
                    DueDate = item.SelectedDate,
                    DueDate_Date_Format = item.Selected_Original_DateTime,
                    SerialId = serialId,
                });
                serialId++;
            }

            ReCalculateAndAddDateRanges(modifiedInstallments);

            List<PaymentArrangementDetails> psd = new List<PaymentArrangementDetails>();
            foreach (var payment in LastUnmodifiedPaymentInstallments)
            {
                psd.Add(new PaymentArrangementDetails
                {
                    Date = payment.Date,
                    AcutalDateUnFormatted = payment.AcutalDateUnFormatted,
                    SelectedDate = payment.SelectedDate,
                    Amount = payment.Amount,
                    heading = payment.heading
                });
            }
            this.PaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(psd);
        }

        /// <summary>
        /// Normalises an edited amount: "0" and "$" become "$0.00", "12" becomes "$12", and "$5.00"
        /// is unchanged. A null or empty amount is returned as is, which the caller reads as 0.
        /// </summary>
        public static string FormatAmountDue(PaymentArrangementDetails item)
        {
            var amt = item.Amount;
            if (amt == "0" || amt == "$")
                amt = "$0.00";
            if (!String.IsNullOrEmpty(amt))
            {
                if (!amt.Contains('$'))
                    amt = "$" + amt;
            }
            return amt;
        }
        /// <summary>
        /// Shows notices rather than errors. Raising the first row (index 0) above the previous
        /// first amount shows PaymentIncreasedToCoverBalanceText, and editing the last row shows
        /// BalanceDifferenceToPreceedingText. With a single installment both can show. A
        /// non-numeric amount throws, which the caller catches.
        /// </summary>
        public async Task NotifyUIIfErrorAsync(int index, string amount, double FirstInstallmentAmount, List<Installment> reCalculatedInstallments)
        {
            if (index == 0 && Convert.ToDouble(amount) > FirstInstallmentAmount)
            {
                await ShowAlertDialog(AppResources.PaymentIncreasedToCoverBalanceText, "Alert", "OK");
            }
            if (index == reCalculatedInstallments.Count - 1)
            {
                await ShowAlertDialog(AppResources.BalanceDifferenceToPreceedingText, "Alert", "OK");
            }
        }

        /// <summary>
        /// Copies recalculated amounts into both row lists as "$" plus two decimals, so 33.333
        /// becomes "$33.33". Rows change only when the on-screen count equals the returned count;
        /// OldInstallment is replaced either way.
        /// </summary>
        public void UpdateViewAfterRecalculate(List<Installment> installments)
        {
            OldInstallment = new List<Installment>();
            OldInstallment = installments;
            string amt = "$";
            if (PaymentInstallments.Count > 0 && installments?.Count > 0)
            {
                if (PaymentInstallments.Count == installments.Count)
                {
                    for (int i = 0; i < installments.Count; i++)
                    {
                        PaymentInstallments[i].Amount = string.Concat(amt, string.Format("{0:0.00}", installments[i].AmountDue));
                        LastUnmodifiedPaymentInstallments[i].Amount = string.Concat(amt, string.Format("{0:0.00}", installments[i].AmountDue));
                    }
                }
            }
        }
        /// <summary>
        /// Builds fresh rows from an eligibility result. OldInstallment takes the fetched
        /// installments and the calculator's list is emptied. CalculateAndAddDateRanges then fills
        /// LastUnmodifiedPaymentInstallments, and each of its rows is copied to the screen list and
        /// added to the calculator with the amount after its leading "$". The copies keep the two
        /// lists as separate objects. A failure is logged and its alert is started without
        /// awaiting.
        /// </summary>
        public void InitializePaymentInstallments(InstallmentEligibility installmentEligibility)
        {
            try
            {
                OldInstallment = new List<Installment>();
                OldInstallment = installmentEligibility.Installments;
                paymentArrangementCalculator.Installments = new List<Installment>();
                CalculateAndAddDateRanges(installmentEligibility);

                List<PaymentArrangementDetails> psd = new List<PaymentArrangementDetails>();
                foreach (var item in LastUnmodifiedPaymentInstallments)
                {
                    psd.Add(new PaymentArrangementDetails
                    {
                        Date = item.Date,
                        AcutalDateUnFormatted = item.AcutalDateUnFormatted,
                        SelectedDate = item.SelectedDate,
                        Amount = item.Amount,
                        heading = item.heading
                    });
                    paymentArrangementCalculator.Installments.Add(new Installment { AmountDue = Convert.ToDouble(item.Amount.Remove(0, 1)), DueDate = item.SelectedDate, DueDate_Date_Format = item.Selected_Original_DateTime });
                }

                PaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(psd);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(InitializePaymentInstallments));
                var isTask = base.ShowAlertDialog(ex.Message, "Error", "OK");
                isTask.ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Builds one row per installment, chosen by SerialId, which must run from 1 to n in list
        /// order. The first of several rows offers the eight days from tomorrow in UTC. A middle
        /// row offers the days strictly between the previous row's selected date and the next
        /// installment's due date. The last row offers the days after the previous row up to and
        /// including its own due date. The rows become LastUnmodifiedPaymentInstallments and are
        /// returned.
        /// </summary>
        public ObservableCollection<PaymentArrangementDetails> CalculateAndAddDateRanges(InstallmentEligibility installmentEligibility)
        {
            List<PaymentArrangementDetails> psd = new List<PaymentArrangementDetails>();
            int totalNumberofInstallments = installmentEligibility.Installments.Count;
            foreach (var installment in installmentEligibility.Installments)
            {

                if (installment.SerialId == 1 && totalNumberofInstallments > 1)
                {
                    var ds = new List<string>();
                    var ms = new List<string>();
                    for (int i = 0; i < 8; i++)
                    {
                        ds.Add(DateTime.Now.ToUniversalTime().AddDays(i + 1).ConvertToStringWithCulture("dddd, MMM dd"));
                        ms.Add(DateTime.Now.ToUniversalTime().AddDays(i + 1).ConvertToStringWithCulture());
                    }
                    psd.Add(new PaymentArrangementDetails
                    {
                        AcutalDateUnFormatted = ms,
                        Amount = "$" + installment.AmountDue.ToString("0.00"),
                        Date = ds,
                        heading = installment.SerialId + AppResources.InstallmentTitleN,
                        SelectedDate = installment.DueDate.ConvertToDateTimeWithCulture().ConvertToStringWithCulture("dddd, MMM dd")
                    });
                }
                else if (installment.SerialId != 1 && installment.SerialId != installmentEligibility.Installments.Count)
                {
                    var ds = new List<string>();
                    var ms = new List<string>();
                    DateTime startDate, endDate;
                    startDate = psd.Last().Selected_Original_DateTime.ConvertToDateTimeWithCulture();
                    // installments[SerialId] is the next installment, since SerialId counts from 1
                    // and the list from 0.
                    endDate = installmentEligibility.Installments[installment.SerialId].DueDate.ConvertToDateTimeWithCulture();
                    int daysDifference = (endDate.Date - startDate.Date).Days;
                    // A previous date D and a next due date D+7 give a difference of 7 and six
                    // choices, D+1 to D+6.
                    for (int i = 0; i < daysDifference - 1; i++)
                    {
                        ds.Add(startDate.AddDays(i + 1).ConvertToStringWithCulture("dddd, MMM dd"));
                        ms.Add(startDate.AddDays(i + 1).ConvertToStringWithCulture());
                    }

                    psd.Add(new PaymentArrangementDetails
                    {
                        AcutalDateUnFormatted = ms,
                        Amount = "$" + installment.AmountDue.ToString("0.00"),
                        Date = ds,
                        heading = installment.SerialId + AppResources.InstallmentTitleN,
                        SelectedDate = installment.DueDate.ConvertToDateTimeWithCulture().ConvertToStringWithCulture("dddd, MMM dd")
                    });
                }
                else if (installment.SerialId == installmentEligibility.Installments.Count)
                {
                    var ds = new List<string>();
                    var ms = new List<string>();
                    DateTime startDate, endDate;
                    // A single installment has no previous row, so its choices run around its own
                    // due date D: start D-6 and end D+2 give eight choices, D-5 to D+2.
                    if (psd.Count == 0)
                    {
                        startDate = installment.DueDate.ConvertToDateTimeWithCulture().AddDays(-6).Date;
                        endDate = installment.DueDate.ConvertToDateTimeWithCulture().AddDays(2).Date;
                    }
                    else
                    {
                        startDate = psd.Last().Selected_Original_DateTime.ConvertToDateTimeWithCulture();
                        endDate = installmentEligibility.Installments.Last().DueDate.ConvertToDateTimeWithCulture();
                    }
                    int daysDifference = (endDate.Date - startDate.Date).Days;


                    // Unlike the middle rows, the end day is included: D to D+7 gives seven
                    // choices, D+1 to D+7.
                    for (int i = 0; i < daysDifference; i++)
                    {
                        ds.Add(startDate.AddDays(i + 1).ConvertToStringWithCulture("dddd, MMM dd"));
                        ms.Add(startDate.AddDays(i + 1).ConvertToStringWithCulture());
                    }

                    psd.Add(new PaymentArrangementDetails
                    {
                        AcutalDateUnFormatted = ms,
                        Amount = "$" + installment.AmountDue.ToString("0.00"),
                        Date = ds,
                        heading = installment.SerialId + AppResources.InstallmentTitleFinal,
                        SelectedDate = installment.DueDate.ConvertToDateTimeWithCulture().ConvertToStringWithCulture("dddd, MMM dd")
                    });
                }
            }

            return LastUnmodifiedPaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(psd);
        }


        /// <summary>
        /// Uses the same row layout as CalculateAndAddDateRanges, but builds it from edited
        /// installments and their DueDate_Date_Format values. The first row's eight-day list stops
        /// before the day whose display text equals the second installment's DueDate, so it cannot
        /// reach that date, and its heading is InstallmentTitleFirst.
        /// </summary>
        public ObservableCollection<PaymentArrangementDetails> ReCalculateAndAddDateRanges(List<Installment> installments)
        {
            // Read before LastUnmodifiedPaymentInstallments is replaced at the end, so the
            // single-installment case can reuse the previous last row's date list.
            var paymentDateRanges = LastUnmodifiedPaymentInstallments?.Last().Date;
            List<PaymentArrangementDetails> psd = new List<PaymentArrangementDetails>();

            foreach (var installment in installments)
            {
                if (installment.SerialId == 1 && OldInstallment.Count > 1)
                {
                    var ds = new List<string>();
                    var ms = new List<string>();
                    for (int i = 0; i < 8; i++)
                    {
                        if (installments[installment.SerialId].DueDate == DateTime.Now.ToUniversalTime().AddDays(i + 1).ConvertToStringWithCulture("dddd, MMM dd"))
                            break;

                        ds.Add(DateTime.Now.ToUniversalTime().AddDays(i + 1).ConvertToStringWithCulture("dddd, MMM dd"));
                        ms.Add(DateTime.Now.ToUniversalTime().AddDays(i + 1).ConvertToStringWithCulture());
                    }
                    psd.Add(new PaymentArrangementDetails
                    {
                        AcutalDateUnFormatted = ms,
                        Amount = "$" + installment.AmountDue.ToString("0.00"),
                        Date = ds,
                        heading = AppResources.InstallmentTitleFirst,
                        SelectedDate = installment.DueDate_Date_Format.ConvertToDateTimeWithCulture().ConvertToStringWithCulture("dddd, MMM dd")
                    });
                }
                else if (installment.SerialId != 1 && installment.SerialId != installments.Count)
                {
                    var ds = new List<string>();
                    var ms = new List<string>();
                    DateTime startDate = psd.Last().Selected_Original_DateTime.ConvertToDateTimeWithCulture();
                    DateTime endDate = installments[installment.SerialId].DueDate_Date_Format.ConvertToDateTimeWithCulture();
                    int daysDifference = (endDate.Date - startDate.Date).Days;

                    for (int i = 0; i < daysDifference - 1; i++)
                    {
                        ds.Add(startDate.AddDays(i + 1).ConvertToStringWithCulture("dddd, MMM dd"));
                        ms.Add(startDate.AddDays(i + 1).ConvertToStringWithCulture());
                    }

                    psd.Add(new PaymentArrangementDetails
                    {
                        AcutalDateUnFormatted = ms,
                        Amount = "$" + installment.AmountDue.ToString("0.00"),
                        Date = ds,
                        heading = installment.SerialId + AppResources.InstallmentTitleN,
                        SelectedDate = installment.DueDate_Date_Format.ConvertToDateTimeWithCulture().ConvertToStringWithCulture("dddd, MMM dd")
                    });
                }
                else if (installment.SerialId == InstallmentEligibility.Installments.Count)
                {
                    var ds = new List<string>();
                    var ms = new List<string>();
                    DateTime startDate, endDate;
                    // With no previous row, the choices start one day before the first entry of
                    // the old last row's list and end at its last entry, reproducing the same
                    // dates. Otherwise the end is the last due date from the fetched eligibility,
                    // not from the edited installments.
                    if (psd.Count == 0)
                    {
                        startDate = paymentDateRanges.First().ConvertToDateTimeWithCulture().AddDays(-1);
                        endDate = paymentDateRanges.Last().ConvertToDateTimeWithCulture();
                    }
                    else
                    {
                        startDate = psd.Last().Selected_Original_DateTime.ConvertToDateTimeWithCulture();
                        endDate = installmentEligibility.Installments.Last().DueDate.ConvertToDateTimeWithCulture();
                    }

                    int daysDifference = (endDate.Date - startDate.Date).Days;

                    for (int i = 0; i < daysDifference; i++)
                    {
                        ds.Add(startDate.AddDays(i + 1).ConvertToStringWithCulture("dddd, MMM dd"));
                        ms.Add(startDate.AddDays(i + 1).ConvertToStringWithCulture());
                    }

                    psd.Add(new PaymentArrangementDetails
                    {
                        AcutalDateUnFormatted = ms,
                        Amount = "$" + installment.AmountDue.ToString("0.00"),
                        Date = ds,
                        heading = installment.SerialId + AppResources.InstallmentTitleFinal,
                        SelectedDate = installment.DueDate_Date_Format.ConvertToDateTimeWithCulture().ConvertToStringWithCulture("dddd, MMM dd")
                    });
                }
            }

            return LastUnmodifiedPaymentInstallments = new ObservableCollection<PaymentArrangementDetails>(psd);
        }

        /// <summary>
        /// Check if account is Non consumption
        /// </summary>
        private bool IsNonComsumptionAccount(string accountNumber)
        {
            // Takes the first character of the account number as given; a number starting with "4"
            // or "5" counts as non-consumption. An empty number makes Substring throw.
            var firstChar = accountNumber.Substring(0, 1).ToString();
            return firstChar == "4" || firstChar == "5";
        }
    }
}
