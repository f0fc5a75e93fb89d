/*
 * Drives a payment arrangement screen. It shows the arrangement's installments, lets the user
 * switch among their accounts, and offers the Make Payment and cancel arrangement actions. Setting
 * ArrangementModel fills the installment list and footer. OnAppearingAsync then loads the profile,
 * customer name and account list, and selects the account whose number matches the arrangement.
 * Each change of SelectedAccount runs ContractAccountSelectionChanged, which fills the address
 * fields and calls GetBalance for the balance and the Make Payment flag. IsActivityInProgress is
 * shared by these flows as a busy marker and also keeps a second Make Payment tap from starting
 * while one is running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Devices;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Extensions;

namespace DALSALIN.MAUI.ViewModels
{
    public class PaymentArrangementViewModel : ExtendedViewModelBase
    {
        private ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();
        private readonly IAccountService accountService;
        private readonly IAppManager appManager;
        private readonly ICustomerService customerService;
        private readonly IInstallmentService installmentService;
        private string paymentBalance;
        private string accountNumber;
        private string accountName;
        private string accountFirstName;
        private string address;
        private string addressLine2;
        private bool isAccountsPickerIconVisible;
        private AccountInfo selectedAccount;
        private bool isMakePaymentEnabled;
        private string dueDate;
        private bool isUserRefreshing;
        private PaymentArrangement paymentArrangements;
        private ObservableCollection<InstallmentSource> installments;
        HeaderModel headerModel;
        FooterModel footerModel;
        int listViewHeight;
        private string loggedInEmail;
        /// <summary>
        /// Holds the arrangement behind the screen. Most code reads it through the ArrangementModel
        /// property, whose setter also rebuilds the installments and footer.
        /// </summary>
        public ArrangementModel _arrangementModel;
        /// <summary>
        /// Formats each installment's due date as the full weekday name, the abbreviated month and
        /// the day without a leading zero, using en-US names.
        /// </summary>
        private const string dateFormat = "dddd, MMM d";
        /// <summary>
        /// Can be null until GetProfile completes, so OnAppearingAsync reads the e-mail through a
        /// null-conditional access.
        /// </summary>
        public ProfileInfo? CurrentProfile { get; set; }

        /// <summary>
        /// Setting this also recomputes ListViewHeight, so the list's height tracks the number of
        /// rows in the collection that was set.
        /// </summary>
        public ObservableCollection<InstallmentSource> Installments
        {
            get => installments;
            set
            {
                SetProperty(ref installments, value);
                if (installments != null)
                {
                    // For example, with a row height R and three installments the height is 3R,
                    // and the next step adds 100 because the list is not empty. This happens only
                    // when the whole collection is replaced; items added to the existing
                    // collection do not resize it.
                    ListViewHeight = (installments.Count * Constants.PaymentArrangementListRowHeight);
                    if (installments.Count > 0)
                    {
                        ListViewHeight = ListViewHeight + 50 + 50; // adding extra height to accomodate header and footer with 50 dp each  
                    }
                    return;
                }
                // A null collection collapses the list to zero height.
                ListViewHeight = 0;
            }
        }
        public HeaderModel HeaderModel
        {
            get => headerModel;
            set => SetProperty(ref headerModel, value);
        }
        public int ListViewHeight
        {
            get => listViewHeight;
            set => SetProperty(ref listViewHeight, value);
        }
        public FooterModel FooterModel
        {
            get => footerModel;
            set => SetProperty(ref footerModel, value);
        }
        public PaymentArrangement PaymentArrangement
        {
            get => paymentArrangements;
            set => SetProperty(ref paymentArrangements, value);
        }  
        public IAccountInfoControlViewModel AccountInfoControlViewModel { get; set; }

        public ObservableCollection<AccountInfo> Accounts
        {
            get { return accounts; }
            set { SetProperty(ref accounts, value); }
        }

        public string AccountName
        {
            get { return accountName; }
            set { SetProperty(ref accountName, value); }
        }

        public string AccountFirstName
        {
            get { return accountFirstName; }
            set { SetProperty(ref accountFirstName, value); }
        }

        public string Address
        {
            get { return address; }
            set { SetProperty(ref address, value); }
        }

        public string AddressLine2
        {
            get { return addressLine2; }
            set { SetProperty(ref addressLine2, value); }
        }

        public string PaymentBalance
        {
            get { return paymentBalance; }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    SetProperty(ref paymentBalance, $"{(Convert.ToDouble(value) >= 0 ? "" : "-")}${Math.Abs(Convert.ToDouble(value))}");
                else
                    SetProperty(ref paymentBalance, $"${value}");
            }
        }

        public string LoggedInEmail
        {
            get { return loggedInEmail; }
            set { SetProperty(ref loggedInEmail, value); }
        }

        public string DueDate
        {
            get { return dueDate; }
            set { SetProperty(ref dueDate, value); }
        }

        public string AccountNumber
        {
            get { return accountNumber; }
            set { SetProperty(ref accountNumber, value); }
        }

        public bool IsAccountsPickerIconVisible
        {
            get { return isAccountsPickerIconVisible; }
            set { SetProperty(ref isAccountsPickerIconVisible, value); }
        }

       
        /// <summary>
        /// SetProperty returns true only when the value differs from the stored one, so picking the
        /// already selected account does not reload its balance.
        /// </summary>
        public AccountInfo SelectedAccount
        {
            get
            {
                return selectedAccount;
            }
            set
            {
                if (SetProperty(ref selectedAccount, value))
                {
                    // Runs without being awaited so the setter returns at once. Errors are handled
                    // inside ContractAccountSelectionChanged, and the re-entrancy flag there holds
                    // any selection made during a previous one's load until that load ends.
                    ContractAccountSelectionChanged(value).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Set and cleared only by ContractAccountSelectionChanged, which uses it as its
        /// re-entrancy guard.
        /// </summary>
        public bool IsContractAccountChangedInProgress { get; set; }

        public bool IsMakePaymentEnabled
        {
            get { return isMakePaymentEnabled; }
            set { SetProperty(ref isMakePaymentEnabled, value); }
        }

        /// <summary>
        /// Rebuilds the installments and footer only for a non-null value; setting null keeps the
        /// old installments on screen. OnLoadInitializer and the cancel callback read its
        /// AccountNumber, so it has to be set before the page appears.
        /// </summary>
        public ArrangementModel ArrangementModel
        {
            get { return _arrangementModel; }
            set
            {
                SetProperty(ref _arrangementModel, value);
                if (value != null)
                {
                    SetupPayentArrangements(_arrangementModel);
                }
            }
        }

        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
        public RelayCommand MakePaymentBtnCommand { get; set; }
        public RelayCommand CancelArrangementBtnComand { get; set; }
        public RelayCommand TapHelpLink { get; set; }

        /// <summary>
        /// Commands are wired here, and the installment list starts empty so ListViewHeight starts
        /// at 0 until an arrangement is set.
        /// </summary>
        public PaymentArrangementViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountInfoControlViewModel accountInfoControlViewModel, IAccountService accountService, IAppManager appManager, ICustomerService customerService, IInstallmentService installmentService) : base(navigationService, dialogService)
        {
            this.accountService = accountService;
            this.customerService = customerService;
            this.appManager = appManager;
            this.installmentService = installmentService;

            AccountInfoControlViewModel = accountInfoControlViewModel;

            TapAccountsDropDownIcon = new RelayCommand<object>((obj) =>
            {
                ExecuteTapAccountsDropDownIcon(obj);
            });
            PaymentArrangement = new PaymentArrangement();
            Installments = new ObservableCollection<InstallmentSource>();
            SetUpHeader();

            MakePaymentBtnCommand = new RelayCommand(async () =>
            {
                await ExecuteTapMakePaymentAsync();
            });
            CancelArrangementBtnComand = new RelayCommand(() =>
            {
                ExecuteCancelArrangementCommand();
            });
        }

        /// <summary>
        /// Runs in this order: the shared account control is told this page is current, the e-mail
        /// comes from any profile already held, and then the full load runs with cached data
        /// allowed.
        /// </summary>
        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
            AccountInfoControlViewModel.CurrentPageOnAppearing(this);
            LoggedInEmail = CurrentProfile?.EmailAddress;
            await OnLoadInitializer(true);
        }

        public override Task OnDisappearingAsync()
        {          
            // Clearing the selection means that, on the next appearance, selecting the same
            // account is a real change and reloads its balance. The null value makes
            // ContractAccountSelectionChanged skip all field updates.
            SelectedAccount = null;
            AccountInfoControlViewModel.CurrentPageOnDisappearing();
            return base.OnDisappearingAsync();
        }

        /// <summary>
        /// Loads the data the screen needs in sequence: the account control, the profile, the
        /// customer name and then the account list. Errors from the name lookup are shown and
        /// logged, but loading continues to the accounts. Errors elsewhere end the load with an
        /// alert.
        /// </summary>
        private async Task OnLoadInitializer(bool useCache = true)
        {
            try
            {
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                IsActivityInProgress = true;
                // Throws if ArrangementModel is null; the general catch below turns that into an
                // error alert.
                await AccountInfoControlViewModel.InitializeControl(useCache, ArrangementModel.AccountNumber);
                await GetProfile(true);
                try
                {
                    // The full name is fetched once and then kept in Settings, so later loads skip
                    // the service call.
                    if (String.IsNullOrEmpty(Settings.UserFullName))
                    {
                        var userResponse = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                        AccountName = userResponse?.FullName;
                        Settings.UserFullName = AccountName;
                    }
                    else
                    {
                        AccountName = Settings.UserFullName;
                    }

                    if (!string.IsNullOrEmpty(AccountName))
                    {
                        // The first name is the text before the first space. A name with no space
                        // is used whole.
                        AccountFirstName = AccountName.Split(' ')[0];
                    }
                }
                catch (Exception ex)
                {
                    IsActivityInProgress = false;
                    await ShowAlertDialog(string.Empty, AppResources.Error, string.Empty);
                    App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializer));
                }

                // The account list is also copied into AppSession, and the service notification is
                // kept there as text.
                var responses = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache);
                AppSession.Accounts = responses.Accounts;
                AppSession.ServiceNotification = responses.Notification?.ToString();

                if (responses?.Accounts?.Count > 0)
                {
                    // The existing collection is refilled rather than replaced, so views bound to
                    // Accounts keep the same instance.
                    Accounts.Clear();
                    foreach (var item in responses.Accounts)
                    {
                        Accounts.Add(item);
                    }
                    // Selects the account the arrangement belongs to, which triggers its balance
                    // load. If no account number matches, the selection becomes null and no
                    // balance is loaded.
                    SelectedAccount = accounts.FirstOrDefault(q => q.AccountNumber == ArrangementModel.AccountNumber);
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                }
            }
            catch (HttpRequestExceptionEx exrequest)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(exrequest?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(string.Empty, AppResources.Error, string.Empty);
                App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializer));
            }
            finally
            {
                // Clears the busy flag on every exit, including the early return when there is no
                // network.
                IsActivityInProgress = false;
            }

        }

        /// <summary>
        /// Installments are rebuilt only when the arrangement has installment details; otherwise
        /// the previous list remains. The footer is recomputed either way.
        /// </summary>
        private void SetupPayentArrangements(ArrangementModel arrangementModel)
        {
            PaymentArrangement = arrangementModel.PaymentArrangement;
            if (arrangementModel.PaymentArrangement.ArrangementDetails?.Installments != null)
            {
                Installments = new ObservableCollection<InstallmentSource>(CreateInstallments(arrangementModel.PaymentArrangement.ArrangementDetails.Installments));
            }
            SetUpFooter();
        }
        /// <summary>
        /// Numbers the installments in list order starting at 1, so the first installment gets
        /// SerialId 1 and the third gets 3. Each due date is parsed and reformatted with en-US
        /// culture, independent of the device culture.
        /// </summary>
        private List<InstallmentSource> CreateInstallments(List<Installment> installments)
        {
            List<InstallmentSource> list = new List<InstallmentSource>();
            int serial = 1;
            foreach (var installment in installments)
            {
                list.Add(new InstallmentSource()
                {
                    AmountDue = installment.AmountDue,
                    DueDate = installment.DueDate.ConvertToDateTimeWithCulture(null, "en-US").ConvertToStringWithCulture(dateFormat, "en-US"),
                    SerialId = serial
                });
                serial++;
            }
            return list;
        }

        /// <summary>
        /// Updates the account fields for the chosen account and then loads its balance. Passing
        /// null only clears the guard flag and leaves the fields and busy flag as they are.
        /// </summary>
        public async Task ContractAccountSelectionChanged(AccountInfo? value)
        {
            // Ignores a new selection while one is loading, so two balance lookups never fill the
            // same fields at once. A selection made meanwhile is loaded when that load ends.
            if (IsContractAccountChangedInProgress)
            {
                return;
            }

            try
            {
                IsContractAccountChangedInProgress = true;

                if (value != null)
                {
                    // Cleared first because the city, state and postal code below are appended to
                    // it.
                    AddressLine2 = String.Empty;
                    IsActivityInProgress = true;
                    appManager.SaveLastViewedAccountToLocalDB(value);
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;

                    AccountNumber = value.AccountNumber.Trim();
                    Address = value.unFormattedAddress?.line_1?.Trim();
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                    {
                        AddressLine2 += value.unFormattedAddress.city.Trim();
                    }

                    // State and postal code are added only as a pair. With city C, state S and
                    // postal code P the line reads "C, S P"; if either S or P is missing, only the
                    // city remains.
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                    {
                        if (!string.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                        {
                            AddressLine2 += $", {value.unFormattedAddress.state} {value.unFormattedAddress.postal_code}";
                        }
                    }
                    // GetBalance handles its own errors, so its failures do not reach the catch
                    // blocks here.
                    await GetBalance(AccountNumber.Trim());
                }
            }
            catch (HttpRequestExceptionEx error)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(string.Empty, AppResources.Error, string.Empty);
                App.Telemetry.Error(error, GetType(), nameof(ContractAccountSelectionChanged));
            }
            catch (Exception error)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(string.Empty, AppResources.Error, string.Empty);
                App.Telemetry.Error(error, GetType(), nameof(ContractAccountSelectionChanged));
            }
            finally
            {
                // The guard is released before the recheck below, so the recursive call is not
                // rejected by it.
                IsContractAccountChangedInProgress = false;
                if (value != null)
                {
                    IsActivityInProgress = false;
                }
                // If the user picked a different account while this one was loading, that newer
                // selection is loaded now, so the screen ends on the current selection.
                if (!ReferenceEquals(selectedAccount, value))
                {
                    ContractAccountSelectionChanged(selectedAccount).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Expects the tapped Picker as the command parameter and gives it focus to open its list.
        /// Any other parameter type throws, and that error is only logged.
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
        /// Sets PaymentBalance and IsMakePaymentEnabled for one account. A null details response
        /// leaves the Make Payment flag at its previous value.
        /// </summary>
        private async Task GetBalance(string accountNumber)
        {
            try
            {
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                // Both requests are started before either is awaited, so they run at the same
                // time, and the balance is shown before the details finish.
                var getBalanceDueTask = accountService.GetBalanceDue(accountNumber);
                var accountDetailsTask = accountService.GetAccountDetailsAsync(accountNumber, App.Locator.CredentialsService.AuthToken, isUserRefreshing);
                 
                var response = await getBalanceDueTask;
                if (response != null)
                {
                    PaymentBalance = response.amountDue.ToString();
                }

                var accountDetails = await accountDetailsTask;

                if (accountDetails != null)
                {
                    // An account flagged for bankruptcy has Make Payment turned off; any other
                    // account found here has it turned on.
                    if (accountDetails.BankruptcyIndicator)
                    {
                        IsMakePaymentEnabled = false;
                        return;
                    }
                    else
                    {
                        IsMakePaymentEnabled = true;
                    }
                }
            }
            catch (HttpRequestExceptionEx exrequest)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(exrequest?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(string.Empty, AppResources.Error, string.Empty);
                App.Telemetry.Error(ex, GetType(), nameof(GetBalance));
            }
        }

        /// <summary>
        /// Starts payment authentication for the selected account. Errors, including a null
        /// selection, are only logged, and the busy flag is cleared in every case.
        /// </summary>
        public async Task ExecuteTapMakePaymentAsync()
        {
            // Returns while any other work marks the screen busy, which also drops repeated taps
            // made during the authentication.
            if (IsActivityInProgress)
                return;
            try
            {                
                IsActivityInProgress = true;
                await App.Locator.MakePaymentAuthenticationViewModel.ExecuteAuthenticatePayment(selectedAccount.AccountNumber);
                
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapMakePaymentAsync));
                return;
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }
        /// <summary>
        /// Shows a confirmation dialog whose text includes today's date as the weekday, two-digit
        /// day and full month name. The user's answer is passed to CancellationPopupCallbackAsync.
        /// </summary>
        private void ExecuteCancelArrangementCommand()
        {
            try
            {
                string postive = string.Empty;
                string negative = string.Empty;
                string message = string.Empty;
                string firstPartMessage = string.Empty;
                firstPartMessage = $"{AppResources.PACancellationPopupContentFirstPart} {DateTime.Now.ToString("dddd, dd MMMM")}.{AppResources.PACancellationPopupContentLastPart}";
                message = $"{firstPartMessage}\n\n{AppResources.PACancellationPopupContentBottomPart}";
                // Button labels come from platform-specific resources; on platforms other than iOS
                // and Android they stay empty.
                if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                {
                    postive = AppResources.PACancellationPopupPostiveButtonIOS;
                    negative = AppResources.PACancellationPopupNegativeButtonIOS;
                }
                else if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                {
                    postive = AppResources.PACancellationPopupPostiveButtonAndroid;
                    negative = AppResources.PACancellationPopupNegativeButtonAndroid;
                }                
                dialogService.ShowMessage(message, AppResources.PACancellationPopupTitle, postive, negative, async (o) => await CancellationPopupCallbackAsync(o));
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteCancelArrangementCommand));
            }
        }
        /// <summary>
        /// Does nothing when the user declines. A null service response clears the busy flag
        /// without any message.
        /// </summary>
        public async Task CancellationPopupCallbackAsync(bool isConfirmed)
        { 
            if (isConfirmed)
            {
                try
                {
                    IsActivityInProgress = true;
                    // Uses the arrangement's account number and arrangement ID from
                    // ArrangementModel, so both must be present.
                    PACancellationResponse? PADetails = await installmentService.CancelPaymentArrangement(ArrangementModel.AccountNumber, ArrangementModel.PaymentArrangement.PaymentArrangementId);
                    if (PADetails != null)
                    {
                        // The new statement amount and due date returned by the cancellation are
                        // written into the same ArrangementModel that is then passed to the
                        // confirmation page.
                        if (ArrangementModel.StatementDetails == null)
                        {
                            ArrangementModel.StatementDetails = new StatementDetail();
                        }
                        ArrangementModel.StatementDetails.statementAmount = PADetails.statementAmountDue;
                        ArrangementModel.StatementDetails.statementDueDate = Convert.ToDateTime(PADetails.statementDueDate);
                        // Cleared before navigating so the busy state does not stay set while the
                        // confirmation page is shown.
                        IsActivityInProgress = false;
                        await navigationService.NavigateToAsync("PACancellationConfirmationPage", ArrangementModel);
                    }
                    else
                    {
                        IsActivityInProgress = false;
                    }
                }
                catch (HttpRequestExceptionEx exrequest)
                {
                    IsActivityInProgress = false;
                    await ShowAlertDialog(exrequest?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", "", "");
                }
                catch (Exception ex)
                {
                    IsActivityInProgress = false;
                    await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                    App.Telemetry.Error(ex, GetType(), nameof(CancellationPopupCallbackAsync));
                }
            }
        }

        /// <summary>
        /// Errors are shown through the dialog service and logged but not rethrown, so
        /// OnLoadInitializer goes on even when the profile fails to load.
        /// </summary>
        public async Task GetProfile(bool useCache = true)
        {
            try
            {
                CurrentProfile = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);
                if (CurrentProfile != null)
                {
                    LoggedInEmail = CurrentProfile?.EmailAddress;
                }
            }
            catch (HttpRequestExceptionEx hex)
            {
                await dialogService.ShowError("Service error !", "Error", "Ok");
                App.Telemetry.Error(hex, GetType(), nameof(GetProfile));
            }
            catch (Exception ex)
            {
                await dialogService.ShowError("Internal error !", "Error", "Ok");
                App.Telemetry.Error(ex, GetType(), nameof(GetProfile));
            }
        }


        /// <summary>
        /// Column captions are fixed English text rather than resource strings.
        /// </summary>
        private void SetUpHeader()
        {
            HeaderModel = new HeaderModel()
            {
                AmountHeaderText = "Payment amount",
                DueDateHeaderText = "Due date"
            };
        }
        /// <summary>
        /// The total is the sum of AmountDue over the current installments, turned into text with
        /// the current culture; for example, amounts 50, 50 and 25.5 give "125.5". An empty list
        /// gives "0".
        /// </summary>
        public void SetUpFooter()
        {
            FooterModel = new FooterModel()
            {
                TotalChargesFooterText = "Total Charges",
                AmountTotalFooterText = Installments.Sum(installment => installment.AmountDue).ToString()
            };
        }
    }
}
