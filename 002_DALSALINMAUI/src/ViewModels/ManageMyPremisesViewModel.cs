using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Represents the view model for managing premises.
    /// </summary>
    public class ManageMyPremisesViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Services supplied through the constructor; they are assigned only there and never
        /// replaced afterwards.
        /// </summary>
        private IAccountService accountService;
        private ICredentialsService credentialsService;
        private IAppManager appManager;
        private ICustomerService customerService;
        private IInstallationService installationService;
        private DALSALIN.MAUI.Interfaces.IPremiseCheck premiseCheck;
        private IHelper helper;
        private DALSALIN.MAUI.Interfaces.Services.IIntoLightPageValidation intoLightPageValidation;
        private ILeasedServiceAvailabilityValidation leasedServiceAvailabilityValidation;
        /// <summary>
        /// Order and wording both matter. GetAllowedActionsForPremise picks entries by index 0 to
        /// 4, and OnGoClickAsync switches on these exact strings. Renaming or reordering an entry
        /// changes which actions a row offers and which branch runs when Go is tapped.
        /// </summary>
        public List<string> ActionItems = new List<string> { "Stop Service", "Move Service", "Change Start Service Request", "Cancel Start Service Request", "Edit Mailing Address" };
        private const string Yes = "Y";

        /// <summary>
        /// Holds the row data last passed to the Go command. The Move, Stop and Change branches
        /// read it, and so does InitializeStopServiceManager, which runs on a thread-pool thread
        /// started from the Go command.
        /// </summary>
        private DALSALIN.MAUI.Models.ManagePremises objmanagePremises;
        private AccountInfo selectedAccount;
        private PartialStartServiceApplicationItem sitecoreContent;
        private bool isManageApplicationMessageVisible;
        /// <summary>
        /// Re-entry guard for OnLoadInitializer. It is set once the network check passes and
        /// cleared in the finally block, so a second call made while a load is still awaiting
        /// returns at once instead of loading twice.
        /// </summary>
        private bool isOnLoadInitilizer;
        /// <summary>
        /// Profile fetched with the cache off during the load. The Move and Stop branches of
        /// OnGoClickAsync refuse to continue while it is null or its FraudCheck flag is set.
        /// </summary>
        private ProfileInfo CustomerProfileInfo;
        /// <summary>
        /// Reloads the whole page. It resets this page and both service flows, loads the name,
        /// profile, accounts and premises, and rebuilds the premise rows sorted by installation
        /// account number. It then restores the selected account and finally checks for saved
        /// applications. StartServiceManager is cleared before the re-entry guard, so even a call
        /// that returns early clears it. useCache reaches only the name lookup; the profile,
        /// account and premise calls always pass false. Only the name lookup has its own catch, so
        /// any other failure ends the load in the outer catches with an error dialog.
        /// </summary>
        public async Task OnLoadInitializer(bool useCache = true)
        {
            StartServiceManager.Clear();

            if (isOnLoadInitilizer) return;
            try
            {
                // Without network access the page shows an alert and loads no account data. The
                // drafts fetch after this if/else still runs, because it sits outside both
                // branches.
                if (!helper.HasNetworkAccess())
                {
                    IsActivityInProgress = false;
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                }
                else
                {
                    // Null when the app-level content object is null, because of the conditional
                    // access.
                    SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;

                    IsActivityInProgress = true;
                    isOnLoadInitilizer = true;
                    // ResetPage empties the account fields, Accounts and PremisesModels, and it
                    // resets the start and stop flow pages. Rows from an earlier load therefore
                    // cannot survive into this one.
                    await ResetPage();
                    try
                    {
                        // The name is fetched only when Settings holds none, and a fetched name is
                        // written back so later loads reuse it. When the response is null,
                        // AccountName and the stored name both become null, and the next load asks
                        // the service again.
                        if (string.IsNullOrEmpty(Settings.UserFullName))
                        {
                            var customerNameResponse = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                            AccountName = customerNameResponse?.FullName;
                            Settings.UserFullName = AccountName;

                        }
                        else
                        {
                            AccountName = Settings.UserFullName;
                        }

                        // The first name is the text before the first space, for example "First
                        // Middle Last" gives "First". A name with no space is used whole.
                        if (!string.IsNullOrEmpty(AccountName))
                            AccountFirstName = AccountName.Split(' ')[0];

                    }
                    catch (Exception ex)
                    {
                        // Only the name lookup is covered by this catch. A failure is logged and
                        // the load goes on to the profile and account calls with AccountName as it
                        // stood.
                        await ShowAlertDialog("", AppResources.Error, "");
                        App.Telemetry.Error(ex, GetType(), "OnLoadInitializer");
                    }

                    // Fetched on a thread-pool thread with the cache off. The result is kept in
                    // CustomerProfileInfo for the fraud check in OnGoClickAsync.
                    ProfileInfo profileInfo = await Task.Run(() => customerService.GetProfileInfoAsync(credentialsService.AuthToken, false));
                    CustomerProfileInfo = profileInfo;

                    // Accounts are fetched with the cache off. The same response later feeds
                    // AppSession and the Accounts picker further down.
                    AccountsResponse response = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, false);
                    AccountsResponse accountsResponse = response;

                    // Builds today's date at midnight by formatting it as M/dd/yyyy and parsing it
                    // back. This is the same format used for the premise contract dates, so the
                    // comparisons below work on whole days.
                    var dateValue = DateTime.Now;
                    dateValue = Convert.ToDateTime(dateValue.Date);
                    string localDate = dateValue.ToString("M/dd/yyyy", new CultureInfo("en-US"));
                    var localDateTime = DateTime.ParseExact(localDate, "M/dd/yyyy", CultureInfo.InvariantCulture);

                    // Premises are requested for the customer's BPID with the cache off. A null
                    // response still lets the account part of the load run.
                    GetPremisesResponse servicePremises = await customerService.GetPremisesAsync(App.Locator.CredentialsService.AuthToken, App.Locator.CredentialsService.BPID, false);

                    // The count is rebuilt on every load from accounts whose IsAccountActive is
                    // set. It stays 0 when the accounts response or its list is null.
                    activeAccountCount = 0;
                    PremisesModels.Clear();
                    // The conditional calls give null when the response or its account list is
                    // null, and both the count and the block below check for that.
                    var secActiveAccounts = accountsResponse?.Accounts?.Where(x => x.IsAccountActive)?.ToList();

                    if (secActiveAccounts != null)
                    {
                        activeAccountCount = secActiveAccounts.Count();
                    }
                    // Entered when either response has data. When both are null, no rows are built
                    // and IsServiceLocationEnable keeps its previous value.
                    if (servicePremises != null || secActiveAccounts != null)
                    {
                        ////Service premises
                        if (servicePremises != null && servicePremises.premises != null && servicePremises.premises.Count > 0)
                        {
                            foreach (var premis in servicePremises.premises)
                            {
                                if (!string.IsNullOrEmpty(premis.serviceAddress.line_1) &&
                                    !string.IsNullOrEmpty(premis.serviceAddress.postal_code) &&
                                    !string.IsNullOrEmpty(premis.serviceAddress.state) &&
                                    !string.IsNullOrEmpty(premis.serviceAddress.city))
                                {
                                    // Each premise has its own try block, so a date that fails to
                                    // parse drops only that premise and the loop moves on to the
                                    // next one.
                                    try
                                    {
                                        DateTime? endDateValue = null;
                                        DateTime? startDateValue = null;

                                        // Contract dates must match M/dd/yyyy exactly. A one-digit
                                        // month is accepted, but the day needs two digits, so a
                                        // day written with one digit throws a FormatException and
                                        // the premise is skipped through the catch below. A null
                                        // date stays null.
                                        if (premis.contractAccountStartDate != null)
                                        {
                                            startDateValue = DateTime.ParseExact(premis.contractAccountStartDate, "M/dd/yyyy", CultureInfo.InvariantCulture);
                                        }
                                        if (premis.contractAccountEndDate != null)
                                        {
                                            endDateValue = DateTime.ParseExact(premis.contractAccountEndDate, "M/dd/yyyy", CultureInfo.InvariantCulture);
                                        }

                                        // Allowed actions are worked out from both parsed dates
                                        // before either kind of row is built;
                                        // GetAllowedActionsForPremise holds the cases.
                                        var startActionItem = GetAllowedActionsForPremise(startDateValue, endDateValue);

                                        //// Added moveInDate == localDateTime condition to restrict already Moved In premices to appear in Start service flow.
                                        if (startDateValue != localDateTime && startDateValue > localDateTime)
                                        {
                                            // Future-start row: the move-in date is shown, with
                                            // the moveInDateText prefix kept inside MoveInDate.
                                            // InitializeStopServiceManager strips that prefix
                                            // again before parsing the date.
                                            Premises premises = new Premises();
                                            if (premis.serviceAddress != null)
                                            {
                                                premises.Premisesaddress = premis.serviceAddress?.line_1 + ", " + premis.serviceAddress?.line_2;
                                                premises.CityandZip = premis.serviceAddress?.city + ", " + premis.serviceAddress?.state + " " + premis.serviceAddress?.postal_code;
                                                premises.ServiceAddress = new ServiceAddress()
                                                {
                                                    Address = premis.serviceAddress?.line_1,
                                                    Address2 = premis.serviceAddress?.line_2,
                                                    City = premis.serviceAddress?.city,
                                                    PostalCode = premis.serviceAddress?.postal_code
                                                };
                                            }
                                            // The hash form is only for display; de-duplication,
                                            // sorting and the row lookup in
                                            // InitializeStopServiceManager all use the plain
                                            // number.
                                            premises.InstallaccountNumber = premis.installationAccountNumber;
                                            premises.InstallaccountNumberWithHash = "#" + premis.installationAccountNumber;
                                            premises.IsMoveInDateVisible = true;
                                            premises.MoveInDate = moveInDateText + premis.contractAccountStartDate;
                                            premises.StartActionItem = startActionItem;
                                            // In this branch a move-out date is shown only when it
                                            // lies after today; a past or missing end date hides
                                            // it.
                                            if (endDateValue > localDateTime && premis.contractAccountEndDate != null)
                                            {
                                                premises.IsMoveOutDateVisible = true;
                                                premises.MoveOutDate = "Move out Date: " + premis.contractAccountEndDate;
                                            }
                                            else
                                            {
                                                premises.IsMoveOutDateVisible = false;
                                            }

                                            // Rows are de-duplicated by installation account
                                            // number. The first premise with a given number wins,
                                            // and later ones with the same number are dropped.
                                            if (!PremisesModels.Any(x => x.InstallaccountNumber == premises.InstallaccountNumber))
                                            {
                                                PremisesModels.Add(premises);
                                            }
                                        }
                                        else
                                        {
                                            // Reached when the start date is today or earlier. It
                                            // is also reached when the start date is null, because
                                            // a lifted comparison with null is false.
                                            Premises premises = new Premises();
                                            if (premis.serviceAddress != null)
                                            {
                                                premises.Premisesaddress = premis.serviceAddress?.line_1 + ", " + premis.serviceAddress?.line_2;
                                                premises.CityandZip = premis.serviceAddress?.city + ", " + premis.serviceAddress?.state + " " + premis.serviceAddress?.postal_code;
                                                premises.ServiceAddress = new ServiceAddress()
                                                {
                                                    Address = premis.serviceAddress?.line_1,
                                                    Address2 = premis.serviceAddress?.line_2,
                                                    City = premis.serviceAddress?.city,
                                                    PostalCode = premis.serviceAddress?.postal_code
                                                };
                                            }
                                            premises.InstallaccountNumber = premis.installationAccountNumber;
                                            premises.InstallaccountNumberWithHash = "#" + premis.installationAccountNumber;
                                            premises.IsMoveInDateVisible = false;
                                            // The raw date string is stored with no prefix.
                                            // InitializeStopServiceManager accepts both
                                            // MM/dd/yyyy and a single-digit month such as
                                            // "3/05/2025".
                                            premises.MoveInDate = premis.contractAccountStartDate;
                                            premises.StartActionItem = startActionItem;
                                            // Unlike the future-start branch, any end date is
                                            // shown here, including one that has already passed.
                                            if (premis.contractAccountEndDate != null)
                                            {
                                                premises.IsMoveOutDateVisible = true;
                                                premises.MoveOutDate = "Move out Date: " + premis.contractAccountEndDate;
                                            }
                                            else
                                            {
                                                premises.IsMoveOutDateVisible = false;
                                            }

                                            if (!PremisesModels.Any(x => x.InstallaccountNumber == premises.InstallaccountNumber))
                                            {
                                                PremisesModels.Add(premises);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        App.Telemetry.Error(ex, GetType(), "OnLoadInitializer");
                                    }
                                }
                            }
                        }

                        // The service location option stays enabled for up to five active
                        // accounts: 5 enables it and 6 disables it. Zero active accounts also
                        // leaves it enabled.
                        if (activeAccountCount <= 5)
                        {
                            IsServiceLocationEnable = true;
                        }
                        else
                        {
                            IsServiceLocationEnable = false;
                        }

                        // Replaces the collection with a new one sorted numerically, so "99" comes
                        // before "100", where a text sort would put it after. The new instance
                        // goes through SetProperty, so bindings see it. Convert.ToInt64 gives 0
                        // for a null number, while non-numeric text throws and ends the load in
                        // the general catch.
                        PremisesModels = new ObservableCollection<Premises>(PremisesModels.OrderBy(x => Convert.ToInt64(x.InstallaccountNumber)).ToList());
                    }
                    // Stored for other pages even when null, so a null response clears what an
                    // earlier load left in AppSession.
                    AppSession.Accounts = response?.Accounts;
                    AppSession.ServiceNotification = response?.Notification?.ToString();    //Service Notifications from Sitecore

                    if (accountsResponse is not null && accountsResponse.Accounts?.Count > 0)
                    {
                        // The picker icon appears only when there is more than one account to
                        // choose between.
                        if (accountsResponse.Accounts.Count > 1)
                        {
                            IsAccountsPickerIconVisible = true;
                        }
                        else
                        {
                            IsAccountsPickerIconVisible = false;
                        }
                        // Accounts is refilled in the order the response gives, and that order
                        // decides the fallback choice below.
                        Accounts.Clear();

                        foreach (var acc in accountsResponse.Accounts)
                            Accounts.Add(acc);

                        // The stored last-viewed account is reused only if its number still
                        // appears in the fresh list. Otherwise the first account becomes the
                        // selection.
                        var lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();
                        bool isLastViewedAccountSelectedExist = false;
                        if (lastViewedAccount != null)
                        {
                            // The account-list side and the stored last-viewed number are both
                            // trimmed before comparing.
                            if (accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
                            {
                                isLastViewedAccountSelectedExist = true;
                            }
                        }

                        if ((lastViewedAccount is null) || (!isLastViewedAccountSelectedExist))
                        {
                            // The fallback is saved right away, so the next load finds it as the
                            // last viewed account.
                            lastViewedAccount = Accounts.FirstOrDefault();
                            appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                        }

                        /// Assigning already existing account in context or previous session account.
                        /// Setting default selected manage account when user visit manage my account page
                        this.SelectedAccount = lastViewedAccount;

                        // Sent after SelectedAccount has been assigned, so listeners of
                        // ManageMyPremisesVM_Message receive this view model with its selection
                        // already set. Assigning a different account there runs
                        // ContractAccountSelectionChanged through the setter. The value returned
                        // by Send is discarded.
                        _ = WeakReferenceMessenger.Default.Send(new ManageMyPremisesVM_Message(this));
                    }
                    else
                    {
                        // With no accounts no selection is made, so the account and address fields
                        // stay empty from ResetPage.
                        IsActivityInProgress = false;
                    }
                    accountsResponse = null;
                }

                // Saved applications are fetched on both the online and the offline path. The
                // banner is shown when at least one application exists.
                var applicationDraftsHandler = ApplicationDraftsHandler.Instance(customerService);
                await applicationDraftsHandler.FetchApplicationsAsync();

                IsManageApplicationMessageVisible = applicationDraftsHandler.Applications.Count > 0;
                applicationDraftsHandler = null;

            }
            catch (HttpRequestExceptionEx ex)
            {
                // Errors of this type show the message from their ErrorDetails when there is one,
                // and otherwise a generic apology.
                IsActivityInProgress = false;
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                App.Telemetry.Error(ex, GetType(), "OnLoadInitializer");
                await ShowAlertDialog("", AppResources.Error, "");
            }
            finally
            {
                // Runs on every exit, including after the network alert and after errors, so the
                // spinner and the re-entry guard are always released.
                IsActivityInProgress = false;
                isOnLoadInitilizer = false;
            }
        }

        /// <summary>
        /// Stores the services, wires the four commands and subscribes to SelectedAccountChanged.
        /// The message's value is assigned to SelectedAccount, so a choice made on another page
        /// runs the same selection logic as one made here. WeakReferenceMessenger holds this
        /// recipient weakly, so the registration alone does not keep the view model alive.
        /// </summary>
        public ManageMyPremisesViewModel(IDalsalinNavigationService navigationService, IAccountService accountService, ICredentialsService credentialsService, ICustomerService customerService, IAppManager appManager, IDialogService dialogService, IInstallationService installationService,
                                            DALSALIN.MAUI.Interfaces.Services.IIntoLightPageValidation intoLightPageValidation, ILeasedServiceAvailabilityValidation leasedServiceAvailabilityValidation, DALSALIN.MAUI.Interfaces.IPremiseCheck premiseCheck, IHelper helper) : base(navigationService, dialogService)
        {
            this.accountService = accountService;
            this.credentialsService = credentialsService;
            this.customerService = customerService;
            this.appManager = appManager;
            this.installationService = installationService;
            this.intoLightPageValidation = intoLightPageValidation;
            this.leasedServiceAvailabilityValidation = leasedServiceAvailabilityValidation;
            this.premiseCheck = premiseCheck;
            this.helper = helper;
            // The commands start the async handlers without awaiting them, so a second tap while a
            // handler is still running starts another run alongside it.
            GoCommand = new RelayCommand<object>(async (obj) => await OnGoClickAsync(obj));
            TapStartServiceCommand = new RelayCommand(async () => await NavigateToTenantOwnerScreenAsync());
            TapAccountsDropDownIcon = new RelayCommand<object>((obj) => ExecuteTapAccountsDropDownIcon(obj));
            NavigateToManageApplicationsCommand = new RelayCommand(async () => await NavigateToManageApplicationsPage());

            WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) =>
            {
                SelectedAccount = account.Value;
            });
        }

        /// <summary>
        /// Gets the sitecore content.
        /// </summary>
        public PartialStartServiceApplicationItem SitecoreContent
        {
            get { return sitecoreContent; }
            set { SetProperty(ref sitecoreContent, value); }
        }

        private string accountName;

        /// <summary>
        /// Gets or sets the account name.
        /// </summary>
        public string AccountName
        {
            get { return accountName; }
            set { SetProperty(ref accountName, value); }
        }

        /// <summary>
        /// Gets or sets the number of active accounts.
        /// </summary>
        public int activeAccountCount;

        /// <summary>
        /// Gets or sets the manage premises.
        /// </summary>
        public DALSALIN.MAUI.Models.ManagePremises ObjmanagePremises
        {
            get { return objmanagePremises; }
            set
            {
                SetProperty(ref objmanagePremises, value);
            }
        }

        private int listViewHeight;
        /// <summary>
        /// Gets the list view height.
        /// </summary>
        public int ListViewHeight
        {
            get { return listViewHeight; }
            set
            {
                SetProperty(ref listViewHeight, value);
            }
        }
        /// <summary>
        /// Replaced wholesale after sorting in OnLoadInitializer. A reference taken to the earlier
        /// instance will not see rows added later; ResetPage clears whichever instance is current.
        /// </summary>
        private ObservableCollection<Premises> premisesModel = new ObservableCollection<Premises>();
        /// <summary>
        /// Represents a collection of premises.
        /// </summary>
        public ObservableCollection<Premises> PremisesModels
        {
            get { return premisesModel; }
            set
            {
                SetProperty(ref premisesModel, value);
            }
        }

        private string accountNumber;

        /// <summary>
        /// Gets or sets the account number.
        /// </summary>
        public string AccountNumber
        {
            get { return accountNumber; }
            set { SetProperty(ref accountNumber, value); }
        }

        private string address;

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        public string Address
        {
            get { return address; }
            set { SetProperty(ref address, value); }
        }

        private string addressLine2;

        /// <summary>
        /// Gets or sets the second line of the address.
        /// </summary>
        public string AddressLine2
        {
            get { return addressLine2; }
            set { SetProperty(ref addressLine2, value); }
        }

        private string unitNumber;

        /// <summary>
        /// Gets or sets the unit number.
        /// </summary>
        public string UnitNumber
        {
            get { return unitNumber; }
            set { SetProperty(ref unitNumber, value); }
        }

        /// <summary>
        /// Filled by OnLoadInitializer in response order. OnGoClickAsync looks up the chosen row's
        /// account here by exact account number.
        /// </summary>
        private ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();

        /// <summary>
        /// Gets or sets the accounts.
        /// </summary>
        public ObservableCollection<AccountInfo> Accounts
        {
            get { return accounts; }
            set
            {
                SetProperty(ref accounts, value);
            }
        }

        private double paymentBalance;

        /// <summary>
        /// Gets or sets the payment balance.
        /// </summary>
        public double PaymentBalance
        {
            get { return paymentBalance; }
            set { SetProperty(ref paymentBalance, value); }
        }

        private string accountFirstName;

        /// <summary>
        /// Gets or sets the account first name.
        /// </summary>
        public string AccountFirstName
        {
            get { return accountFirstName; }
            set { SetProperty(ref accountFirstName, value); }
        }

        private string dueDate;

        public string DueDate
        {
            get { return dueDate; }
            set { SetProperty(ref dueDate, value); }
        }

        private double isMakePaymentEnabledOpacity;

        /// <summary>
        /// Gets or sets the opacity of the "Make Payment" button.
        /// </summary>
        public double IsMakePaymentEnabledOpacity
        {
            get { return isMakePaymentEnabledOpacity; }
            set { SetProperty(ref isMakePaymentEnabledOpacity, value); }
        }

        private bool isMakePaymentEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether the make payment option is enabled.
        /// </summary>
        public bool IsMakePaymentEnabled
        {
            get { return isMakePaymentEnabled; }
            // Sets the opacity to 1 when enabled and 0.5 when disabled; the opacity goes through
            // SetProperty and raises its own change notification.
            set
            {
                this.isMakePaymentEnabled = value;

                if (isMakePaymentEnabled)
                {
                    this.IsMakePaymentEnabledOpacity = 1;
                }
                else
                {
                    this.IsMakePaymentEnabledOpacity = 0.5;
                }
            }
        }

        /// <summary>
        /// Starts enabled, so the option is available until a load finds more than five active
        /// accounts.
        /// </summary>
        private bool isServiceLocationEnable = true;

        /// <summary>
        /// Gets or sets a value indicating whether the service location is enabled.
        /// </summary>
        public bool IsServiceLocationEnable
        {
            get { return isServiceLocationEnable; }
            set
            {
                SetProperty(ref isServiceLocationEnable, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected account.
        /// </summary>
        public AccountInfo SelectedAccount
        {
            get
            {
                return selectedAccount;
            }
            set
            {
                // SetProperty returns true only for a new value, so re-assigning the current
                // account does nothing. The returned task is not awaited. In the normal path
                // ContractAccountSelectionChanged has no await, so the fields are filled before
                // the setter returns, and only its error dialogs can finish later.
                if (SetProperty(ref selectedAccount, value))
                {
                    ContractAccountSelectionChanged(value).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Prefix placed in front of future move-in dates by OnLoadInitializer and searched for by
        /// InitializeStopServiceManager, so both depend on the same text.
        /// </summary>
        private string moveInDateText = "Move in Date: ";

        private bool canHideBackButton;
        /// <summary>
        /// Gets or sets a value indicating whether the back button in the manage my premises page can be hidden.
        /// </summary>
        /// <value>Set to <c>true</c> if the back button can be hidden, otherwise <c>false</c>.</value>
        public bool CanHideBackButton
        {
            get
            {
                return canHideBackButton;
            }
            set
            {
                SetProperty(ref canHideBackButton, value);
            }
        }

        /// <summary>
        /// check if the contract account changed is in not progress then the selected contract account changed.
        /// </summary>
        /// <param name="value">selectd contract account</param>
        public async Task ContractAccountSelectionChanged(AccountInfo value)
        {
            //when the accounts report is updated to a new account also contract selected changed is called and 
            //account is cleared because contract is not loaded but back button is qureied ,since one is in middle of 
            //account loasding and other is in middle of contract loading
            if (IsContractAccountChangedInProgress) return;
            // Copies the chosen account into the page fields and saves it as the last viewed
            // account. A call made while another is in progress returns at once, and a null
            // account changes nothing but still clears the flags in the finally block.
            // AddressLine2 is the city followed by ", state postal" only when both state and
            // postal code are present. For example, city C, state S and postal code P give "C, S
            // P", while a missing postal code gives just "C".
            try
            {
                IsContractAccountChangedInProgress = true;
                if (value != null)
                {
                    // Cleared first because the lines below append to it; otherwise the previous
                    // account's city would stay in front of the new text.
                    AddressLine2 = string.Empty;
                    IsActivityInProgress = true;

                    // Saved before any field is filled, so the choice persists even if filling the
                    // fields fails further down.
                    appManager.SaveLastViewedAccountToLocalDB(value);

                    // Set on every non-null selection; nothing in this class clears it again.
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;

                    // A null account number throws here and ends in the general catch with an
                    // error dialog, after the last-viewed account has already been saved.
                    AccountNumber = value.AccountNumber.Trim();
                    Address = value.unFormattedAddress?.line_1?.Trim();

                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                    {
                        AddressLine2 += (value.unFormattedAddress.city.Trim());
                    }
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                    {
                        if (!string.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                        {
                            AddressLine2 += ", " + value.unFormattedAddress.state + " " + value.unFormattedAddress.postal_code;
                        }
                    }
                    UnitNumber = value.UnitNumberDescription;
                }
            }
            catch (HttpRequestExceptionEx error)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(error, GetType(), "ContractAccountSelectionChanged");
            }
            catch (Exception error)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(error, GetType(), "ContractAccountSelectionChanged");
            }
            finally
            {
                // Always runs, so the re-entry flag, the refresh flag and the spinner cannot stay
                // set after an error.
                IsContractAccountChangedInProgress = false;
                IsUserRefreshing = false;
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// flag variable when contract account changed is not entered except page loaded sending account selection changed which changed contract account causing null reference
        /// exceptions
        /// </summary>
        public bool IsContractAccountChangedInProgress { get; set; }

        /// <summary>
        /// whether the ui controls containing the account details should be enabled.
        /// </summary>
        public bool IsMakePaymentBalanceControlContentVisible { get; set; }

        private bool isAccountsPickerIconVisible;
        /// <summary>
        /// Gets or sets a value indicating whether the accounts picker icon is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if the accounts picker icon is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsAccountsPickerIconVisible
        {
            get
            {
                return isAccountsPickerIconVisible;
            }
            set
            {
                SetProperty(ref isAccountsPickerIconVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a manage application message is visible.
        /// </summary>
        /// <value>True if the manage application message is visible; otherwise, false.</value>
        public bool IsManageApplicationMessageVisible
        {
            get
            {
                return isManageApplicationMessageVisible;
            }
            set
            {
                SetProperty(ref isManageApplicationMessageVisible, value);
            }
        }

        /// <summary>
        /// Go command to execute account search
        /// </summary>
        public ICommand GoCommand { get; set; }

        /// <summary>
        /// get the selected client.
        /// </summary>
        public ICommand SelectedIndexChanged { get; set; }

        /// <summary>
        /// Tap the start service.
        /// </summary>
        public RelayCommand TapStartServiceCommand { get; set; }

        /// <summary>
        /// Tap the navigate to ManageApplicationsPage.
        /// </summary>
        public RelayCommand NavigateToManageApplicationsCommand { get; set; }

        /// <summary>
        /// Tap the accounts drop down icon.
        /// </summary>
        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }

        /// <summary>
        /// Set by the Move and Stop branches just before InitializeStopServiceManager runs. That
        /// method copies it, and its Installations list, into StopServiceManager. It keeps the last
        /// fetched value between taps.
        /// </summary>
        public PremiseInstallation PremiseInstallations { get; private set; }

        /// <summary>
        /// Handles the action selected for a premise.
        /// </summary>
        /// <param name="parameter">The selected premise.</param>

        private async Task OnGoClickAsync(object parameter)
        {
            // Runs the action picked for a premise row; nothing happens unless the parameter is a
            // ManagePremises. The switch matches SelectedPickerItem against the exact ActionItems
            // texts, and any other value falls through without effect. Move and Stop share their
            // checks: a known account, a profile without FraudCheck, contract items, premise
            // installations and an empty PerformMoveOutPremiseCheck result. All of these are
            // needed before StopServiceManager is filled and the installation page opens.
            this.ObjmanagePremises = parameter as DALSALIN.MAUI.Models.ManagePremises;
            if (ObjmanagePremises != null)
            {
                switch (ObjmanagePremises.SelectedPickerItem)
                {
                    case "Move Service":
                        try
                        {
                            IsActivityInProgress = true;
                            // The start-flow workflow is marked Move here, in addition to the stop
                            // manager's Move workflow set later; the Stop branch sets no
                            // start-flow workflow.
                            StartServiceManager.Instance.Workflow = WorkflowType.Move;
                            // First throws when the row's account number is not in Accounts, which
                            // ends in this case's catch with the generic message.
                            var accountModel = this.Accounts.Where(x => x.AccountNumber == this.objmanagePremises.AccountNumber).First();
                            if (CustomerProfileInfo is not null && !CustomerProfileInfo.FraudCheck)
                            {
                                // Contract items are always fetched fresh. The first item's
                                // PremiseID is used to look up the installations for the premise.
                                var contractItemsResponse = await accountService.GetContractItems(this.ObjmanagePremises.AccountNumber, credentialsService.AuthToken, useCache: false);
                                List<ContractItem> contractItemList = contractItemsResponse?.contractItems?.ToList();

                                if (contractItemList != null && contractItemList.Count > 0)
                                {
                                    PremiseInstallations = await installationService.GetPremiseInstallations(premiseId: contractItemList.FirstOrDefault().PremiseID);
                                    var premiseErrors = premiseCheck.PerformMoveOutPremiseCheck(accountModel, PremiseInstallations.Installations, contractItemList);
                                    // Any error returned by the premise check stops the flow with
                                    // the customer service message instead of navigating.
                                    if (premiseErrors.Count > 0)
                                    {
                                        await dialogService.ShowError("We're unable to complete your request. Please call Customer Service at 1-800-555-0199.", Constants.AlertTitle, AppResources.OKParameter);
                                    }
                                    else
                                    {
                                        // Filled on a thread-pool thread and awaited before
                                        // navigating, so the next page finds StopServiceManager
                                        // set. InitializeStopServiceManager catches and logs its
                                        // own errors, so navigation still happens if filling
                                        // stopped part way.
                                        await Task.Run(() => InitializeStopServiceManager(contractItemList, false));
                                        await navigationService.NavigateToAsync("StopServiceLeasedServiceInstallationPage");
                                    }
                                }
                                else
                                {
                                    // With no contract items, Move shows a generic error, whereas
                                    // Stop shows a not-eligible message.
                                    await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                                }
                            }
                            else
                            {
                                await dialogService.ShowError("We're unable to complete your request. Please call Customer Service at 1-800-555-0199.", "We're Sorry", AppResources.OKParameter);
                            }
                        }
                        catch (Exception ex)
                        {
                            IsActivityInProgress = false;
                            await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                            App.Telemetry.Error(ex, GetType(), "OnGoClickAsync");
                        }
                        finally
                        {
                            IsActivityInProgress = false;
                        }
                        break;
                    // Runs the same checks as Move, with the stop manager's workflow set to Stop
                    // through the true argument.
                    case "Stop Service":
                        try
                        {
                            IsActivityInProgress = true;

                            var accountModel = this.Accounts.Where(x => x.AccountNumber == this.objmanagePremises.AccountNumber).First();
                            if (CustomerProfileInfo is not null && !CustomerProfileInfo.FraudCheck)
                            {
                                var contractItemsResponse = await accountService.GetContractItems(this.ObjmanagePremises.AccountNumber, credentialsService.AuthToken, useCache: false);
                                List<ContractItem> contractItemList = contractItemsResponse?.contractItems?.ToList();

                                if (contractItemList != null && contractItemList.Count > 0)
                                {
                                    PremiseInstallations = await installationService.GetPremiseInstallations(premiseId: contractItemList.FirstOrDefault().PremiseID);
                                    var premiseErrors = premiseCheck.PerformMoveOutPremiseCheck(accountModel, PremiseInstallations.Installations, contractItemList);
                                    if (premiseErrors.Count > 0)
                                    {
                                        await dialogService.ShowError("We're unable to complete your request. Please call Customer Service at 1-800-555-0199.", Constants.AlertTitle, AppResources.OKParameter);
                                    }
                                    else
                                    {
                                        await Task.Run(() => InitializeStopServiceManager(contractItemList, true));
                                        await navigationService.NavigateToAsync("StopServiceLeasedServiceInstallationPage");
                                    }
                                }
                                else
                                {
                                    await dialogService.ShowError("Not eligible to make a stop service request", "Error", AppResources.OKParameter);
                                }
                            }
                            else
                            {
                                await dialogService.ShowError("We're unable to complete your request. Please call Customer Service at 1-800-555-0199.", "We're Sorry", AppResources.OKParameter);
                            }
                        }
                        catch (Exception ex)
                        {
                            IsActivityInProgress = false;
                            await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                            App.Telemetry.Error(ex, GetType(), "OnGoClickAsync");
                        }
                        finally
                        {
                            IsActivityInProgress = false;
                        }
                        break;
                    // Cancel and Edit Mailing Address only navigate and pass the row along; they
                    // load nothing and never turn on the spinner.
                    case "Cancel Start Service Request":
                        await navigationService.NavigateToAsync("CancelStartServicePage", ObjmanagePremises);
                        break;

                    // Works out the allowed move-in window from the contract items and opens the
                    // date page only when some part of the window lies after the current UTC time.
                    case "Change Start Service Request":
                        try
                        {
                            IsActivityInProgress = true;
                            var contractItemsResponse = await accountService.GetContractItems(this.ObjmanagePremises.AccountNumber, credentialsService.AuthToken, useCache: false);
                            var contractItemList = contractItemsResponse?.contractItems?.ToList();
                            if (contractItemList.Count > 0)
                            {
                                var checkDate = GetRestrictiveMoveInDateRange(contractItemList);
                                // An edge equal to DateTime.MinValue means no contract item had
                                // that date, and the request is then treated as not eligible.
                                if (checkDate != null && checkDate.Count > 0 && (checkDate["From"] == DateTime.MinValue || checkDate["To"] == DateTime.MinValue))
                                {
                                    IsActivityInProgress = false;
                                    await ShowAlertDialog("Not eligible to change start date.", "", "");
                                    return;
                                }

                                // A start in the past is moved to today's UTC date for the
                                // eligibility check only; the page below still receives the
                                // unadjusted From value.
                                var restrictiveMoveInFrom = checkDate["From"];
                                if (restrictiveMoveInFrom < DateTime.UtcNow)
                                {
                                    restrictiveMoveInFrom = DateTime.UtcNow.Date;

                                }

                                var restrictiveMoveInTo = checkDate["To"];
                                // The end is compared with the current UTC time including the time
                                // of day. An end on the current UTC date therefore always fails,
                                // since its midnight is earlier than UtcNow, so the window must
                                // end on a later day.
                                if (restrictiveMoveInTo < restrictiveMoveInFrom || restrictiveMoveInTo < DateTime.UtcNow)
                                {
                                    IsActivityInProgress = false;
                                    await ShowAlertDialog("Not eligible to change start date.", "", "");
                                    return;
                                }
                                else
                                {
                                    // The spinner is cleared here before navigating, since this
                                    // case has no finally block.
                                    IsActivityInProgress = false;
                                    this.ObjmanagePremises.ChangeStartDateFrom = checkDate["From"];
                                    this.ObjmanagePremises.ChangeStartDateTo = checkDate["To"];
                                    // PremiseID is taken from the first contract item and sent,
                                    // together with both window edges, to the date page.
                                    this.ObjmanagePremises.PremiseID = contractItemList.FirstOrDefault().PremiseID;
                                    await navigationService.NavigateToAsync("StartDateChangePage", ObjmanagePremises);
                                }

                            }
                            else
                            {
                                IsActivityInProgress = false;
                                await ShowAlertDialog("Not eligible to change start date.", "", "");
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            IsActivityInProgress = false;
                            await ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                            App.Telemetry.Error(ex, GetType(), "OnGoClickAsync");
                        }
                        break;
                    case "Edit Mailing Address":
                        await navigationService.NavigateToAsync("AccountInformationPage", ObjmanagePremises);
                        break;
                };

            }
        }

        /// <summary>
        /// Fills the shared StopServiceManager for the stop or move flow from the selected row, the
        /// fetched installations and the contract items. The row is found in PremisesModels by
        /// matching its installation account number to the row data's AccountNumber. When none
        /// matches, the null row throws at once. Every error is only logged, so the manager can be
        /// left filled up to the failing step.
        /// </summary>
        private void InitializeStopServiceManager(List<ContractItem> contractItemList, bool isStopFlow)
        {
            try
            {
                var premiseModel = PremisesModels.Where(x => x.InstallaccountNumber == this.ObjmanagePremises.AccountNumber).FirstOrDefault();
                StopServiceManager.StopServiceManagerInstance.ServiceAddress = premiseModel.ServiceAddress;
                StopServiceManager.StopServiceManagerInstance.PremiseDetails = PremiseInstallations;

                StopServiceManager.StopServiceManagerInstance.ManagePremises = this.ObjmanagePremises;
                StopServiceManager.StopServiceManagerInstance.Installations = PremiseInstallations.Installations;

                // The move-out window comes from the same contract items the Go command has just
                // checked.
                var checkDate = GetRestrictiveMoveOutDateRange(contractItemList);
                // ContainsKey is needed because GetRestrictiveMoveOutDateRange returns an empty
                // dictionary when it fails; a missing edge becomes DateTime.MinValue.
                StopServiceManager.StopServiceManagerInstance.StopDateFrom = checkDate.ContainsKey("From") ? checkDate["From"] : DateTime.MinValue;
                StopServiceManager.StopServiceManagerInstance.StopDateTo = checkDate.ContainsKey("To") ? checkDate["To"] : DateTime.MinValue;
                // The deposit is the total over every contract item, for example items holding 50
                // and 25 give 75.
                StopServiceManager.StopServiceManagerInstance.SecurityDepositAmount = contractItemList.Sum(contractac => contractac.SecDepositAmt);
                StopServiceManager.StopServiceManagerInstance.BusinessAgreementID = contractItemList == null ? null : contractItemList.FirstOrDefault()?.BusinessAgreementID;
                // ContractAccountID is the first item's BusinessAgreementID as text, the same
                // value stored in BusinessAgreementID above.
                StopServiceManager.StopServiceManagerInstance.ContractAccountID = contractItemList == null ? null : contractItemList.First().BusinessAgreementID.ToString();
                if (isStopFlow)
                {
                    StopServiceManager.StopServiceManagerInstance.Workflow = WorkflowType.Stop;
                }
                else
                {
                    StopServiceManager.StopServiceManagerInstance.Workflow = WorkflowType.Move;
                }

                // Move-in text built in the future-start branch carries the prefix. The prefix is
                // stripped and the date is reformatted as MM/dd/yyyy, with Convert.ToDateTime
                // reading the bare date using the current culture. Text without the prefix is
                // passed to the parse below unchanged. A null MoveInDate throws on Contains and is
                // logged by the catch.
                var moveInDateString = ObjmanagePremises.MoveInDate;
                if (moveInDateString.Contains(moveInDateText))
                {
                    moveInDateString = moveInDateString.Replace(moveInDateText, "");
                    moveInDateString = Convert.ToDateTime(moveInDateString).ToString("MM/dd/yyyy");
                }
                // Both the prefixed path and the raw path end here, and the parse uses the en-US
                // culture.
                StopServiceManager.StopServiceManagerInstance.MoveInDate = DateTime.ParseExact(moveInDateString.Trim(), new[] { "MM/dd/yyyy", "M/dd/yyyy" }, new CultureInfo("en-US"), DateTimeStyles.None);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "InitializeStopServiceManager");
            }
        }

        /// <summary>
        /// Gets the allowed move out date range for the contract items.
        /// </summary>
        /// <returns>The "From" and "To" dates of the range.</returns>
        /// <param name="contractItems">A list fo contractitem.</param>
        private Dictionary<string, DateTime> GetRestrictiveMoveOutDateRange(List<ContractItem> contractItems)
        {
            // Intersects the move-out windows of all contract items, ignoring DateTime.MinValue
            // entries. From is the latest AllowMODteFrom and To is the earliest AllowMODteTo. For
            // example, From dates on day 3 and day 5 with To dates on day 20 and day 15 give day 5
            // to day 15. A From earlier than now is raised to today. When either list is empty,
            // Max or Min throws before any key is added, so the error is logged and the dictionary
            // comes back empty.
            List<DateTime> listAllowMODteFrom = new List<DateTime>();
            List<DateTime> listAllowMODteTo = new List<DateTime>();

            Dictionary<string, DateTime> keyValuePairs = new Dictionary<string, DateTime>();

            try
            {
                foreach (var contractAccount in contractItems)
                {
                    if (contractAccount.AllowMODteFrom != DateTime.MinValue)
                    {
                        listAllowMODteFrom.Add(contractAccount.AllowMODteFrom);
                    }
                    if (contractAccount.AllowMODteTo != DateTime.MinValue)
                    {
                        listAllowMODteTo.Add(contractAccount.AllowMODteTo);
                    }
                }

                var maxAllowMODteFrom = listAllowMODteFrom.Max(r => r.Date);
                if (maxAllowMODteFrom < DateTime.Now)
                {
                    maxAllowMODteFrom = DateTime.Now.Date;
                }

                var minAllowMODteTo = listAllowMODteTo.Min(r => r.Date);
                keyValuePairs.Add("From", maxAllowMODteFrom);
                keyValuePairs.Add("To", minAllowMODteTo);
            }

            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "GetRestrictiveMoveOutDateRange");
            }
            return keyValuePairs;
        }

        /// <summary>
        /// Gets the allowed move in date range for the contract items.
        /// </summary>
        /// <returns>The "From" and "To" dates of the range.</returns>
        /// <param name="contractItems">A list fo contractitem.</param>
        private Dictionary<string, DateTime> GetRestrictiveMoveInDateRange(List<ContractItem> contractItems)
        {
            // Computes the same intersection for the move-in window, but without raising From to
            // today. An empty list leaves that edge at DateTime.MinValue instead of throwing. Both
            // keys are therefore normally present, and the Change branch treats MinValue as not
            // eligible.
            List<DateTime> listAllowMIDteFrom = new List<DateTime>();
            List<DateTime> listAllowMIDteTo = new List<DateTime>();

            DateTime maxAllowMIDteFrom = DateTime.MinValue;
            DateTime minAllowMIDteTo = DateTime.MinValue;
            Dictionary<string, DateTime> keyValuePairs = new Dictionary<string, DateTime>();

            try
            {
                foreach (var contractAccount in contractItems)
                {
                    if (contractAccount.AllowMIDteFrom != DateTime.MinValue)
                    {
                        listAllowMIDteFrom.Add(contractAccount.AllowMIDteFrom);
                    }
                    if (contractAccount.AllowMIDteTo != DateTime.MinValue)
                    {
                        listAllowMIDteTo.Add(contractAccount.AllowMIDteTo);
                    }
                }
                if (listAllowMIDteFrom.Count > 0)
                {
                    maxAllowMIDteFrom = listAllowMIDteFrom.Max(r => r.Date);
                }
                if (listAllowMIDteTo.Count > 0)
                {
                    minAllowMIDteTo = listAllowMIDteTo.Min(r => r.Date);
                }
                keyValuePairs.Add("From", maxAllowMIDteFrom);
                keyValuePairs.Add("To", minAllowMIDteTo);
            }

            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "GetRestrictiveMoveInDateRange");
            }
            return keyValuePairs;
        }

        /// <summary>
        /// Navigates the on click generate selected index changed.
        /// </summary>
        private void OnClickSelectedIndexChanged(object sender)
        {
            // Cast the sender parameter to a Picker object
            var picker = sender as Picker;
            if (picker != null)
            {
                // You can retrieve the selected item from the Picker object
                var selectedItem = picker.SelectedItem;
            }
        }

        /// <summary>
        /// Clears the account and premise fields on this page, then resets the stop flow and the
        /// start flow in that order. Errors are logged and not rethrown, so a failed reset does not
        /// stop OnLoadInitializer.
        /// </summary>
        public async Task ResetPage()
        {
            try
            {
                AccountName = string.Empty;
                AccountNumber = string.Empty;
                Address = string.Empty;
                AddressLine2 = string.Empty;
                UnitNumber = string.Empty;
                Accounts.Clear();
                PaymentBalance = 0.0;
                PremisesModels.Clear();
                IsAccountsPickerIconVisible = false;

                await ResetStopServiceFlowPageContent();
                await ResetStartServiceFlowPageContent();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ResetPage");
            }
        }

        /// <summary>
        /// Clears StartServiceManager and resets each start-flow page's view model through
        /// App.Locator. Being static, it sets CanHideBackButton on the locator's
        /// ManageMyPremisesViewModel rather than on the instance that called it.
        /// </summary>
        private static async Task ResetStartServiceFlowPageContent()
        {
            StartServiceManager.Clear();
            App.Locator.StartServiceMailingServiceNavigationPageVM.ResetContent();
            await App.Locator.StartServiceMailingAddressViewModel.ResetPageAsync();
            App.Locator.StartServiceServiceAddressViewModel.ResetFields();
            App.Locator.StartServiceAccountAdditionsViewModel.ResetContents();
            App.Locator.StartServiceSummaryViewModel.ResetContent();
            App.Locator.StartServiceLeasedServicesCustomerInformationViewModel.ResetContents();
            App.Locator.StartServiceCreatePersonalIdentifierViewModel.ResetContent();
            App.Locator.StartServiceStartDateRenewableViewModel.ResetContent();

            App.Locator.ManageMyPremisesViewModel.CanHideBackButton = false;
        }

        /// <summary>
        /// Stop-flow counterpart: clears StopServiceManager and the stop-flow view models. It also
        /// resets the mailing address pages and the customer information view model, which the
        /// start reset resets as well.
        /// </summary>
        private static async Task ResetStopServiceFlowPageContent()
        {
            StopServiceManager.Clear();
            App.Locator.StartServiceMailingServiceNavigationPageVM.ResetContent();
            await App.Locator.StartServiceMailingAddressViewModel.ResetPageAsync();
            App.Locator.StopServiceLeasedServiceInstallationViewModel.ResetContent();
            App.Locator.stopServiceLeasedEquipmentViewModel.ResetContent();
            App.Locator.StopServiceDateSelectionViewModel.ResetContent();
            App.Locator.StopServiceSummaryViewModel.ResetContent();
            App.Locator.StopServiceConfirmSummaryViewModel.ResetContent();
            App.Locator.StartServiceLeasedServicesCustomerInformationViewModel.ResetContents();

            App.Locator.ManageMyPremisesViewModel.CanHideBackButton = false;
        }
        /// <summary>
        /// Gets the actions allowed for a premise from its contract dates.
        /// </summary>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns>A list of strings containing the result of the action.</returns>
        private List<string> GetAllowedActionsForPremise(DateTime? startDate, DateTime? endDate)
        {
            // Chooses a row's actions from its contract dates, measured against today at midnight.
            // A start on or before today gives Edit Mailing Address alone when the end is on or
            // before today, Stop, Move and Edit Mailing Address when there is no end, and Edit
            // Mailing Address alone when the end is later. A future start with no end gives
            // Change, Cancel and Edit Mailing Address. Any other case returns null, including a
            // null start or a future start with an end date, since a lifted comparison with null
            // is false.
            DateTime date;
            var dateValue = DateTime.Now;
            dateValue = Convert.ToDateTime(dateValue.Date);
            string localDate = dateValue.ToString("M/dd/yyyy", new CultureInfo("en-US"));
            date = DateTime.ParseExact(localDate, "M/dd/yyyy", CultureInfo.InvariantCulture);

            if (startDate <= date)
            {
                if (endDate <= date)
                {
                    if (endDate != null)
                    {
                        return new List<string> { ActionItems[4] };
                    }
                }
            }
            if (startDate <= date && endDate == null)
            {
                return new List<string> { ActionItems[0], ActionItems[1], ActionItems[4] };
            }
            if (startDate <= date)
            {
                if (endDate > date)
                {
                    return new List<string> { ActionItems[4] };
                }
            }

            if (startDate > date && endDate == null)
            {
                return new List<string> { ActionItems[2], ActionItems[3], ActionItems[4] };
            }

            return null;
        }

        /// <summary>
        /// Navigates to the tenant owner screen asynchronously.
        /// </summary>
        /// <returns>A task representing the asynchronous operation.</returns>
        public async Task NavigateToTenantOwnerScreenAsync()
        {
            // Starts a new service request, with the profile fetched fresh. Business customers go
            // to the web application. Other customers without FraudCheck get a reset start flow
            // and the tenant/owner page, and flagged customers see the customer service message. A
            // null profile does nothing beyond clearing the spinner.
            try
            {
                IsActivityInProgress = true;
                ProfileInfo profileInfo = await customerService.GetProfileInfoAsync(credentialsService.AuthToken, false);
                if (profileInfo != null)
                {
                    if (profileInfo.IsBusinessCustomer)
                    {
                        // NavigateToApplicationWebAsync turns the spinner on and leaves it on
                        // after a successful navigation; the finally block here clears it.
                        await NavigateToApplicationWebAsync();
                    }
                    else if (!profileInfo.FraudCheck)
                    {
                        await ResetStartServiceFlowPageContent();
                        StartServiceManager.Instance.Workflow = WorkflowType.Start;
                        await navigationService.NavigateToAsync("TenantOwnerPage");
                    }
                    else
                    {
                        await dialogService.ShowError("We're unable to complete your request. Please call Customer Service at 1-800-555-0199.", "We're Sorry", AppResources.OKParameter);
                    }
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                await base.ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", "", "");

                App.Telemetry.Error(ex, GetType(), "NavigateToTenantOwnerScreenAsync");
            }
            catch (Exception ex)
            {
                await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", "", "");
                App.Telemetry.Error(ex, GetType(), "NavigateToTenantOwnerScreenAsync");
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Navigates to the application web asynchronously.
        /// </summary>
        /// <returns>A task representing the asynchronous operation.</returns>
        public async Task NavigateToApplicationWebAsync()
        {
            // Opens the business start application in a web page, passing the auth token and the
            // selected account's number from accountNumber as the contract account ID. The spinner
            // is cleared here only on failure.
            IsActivityInProgress = true;
            try
            {
                ICredentialsService credentialsService = App.Locator.CredentialsService;
                WebViewAuthRequest request = new WebViewAuthRequest()
                {
                    destination = GlobalSetting.Instance.JwtAuthRedirectUri,
                    jwtToken = credentialsService.AuthToken,
                    ContractAccountId = this.accountNumber,
                    relativePath = string.Format(GlobalSetting.Instance.SitecoreStartApplicationBusinessCustomerRelativePath)
                };
                await navigationService.NavigateToAsync("OpenSavedApplicationWebPage", request);
            }
            catch
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", Constants.AlertTitle, "");
            }
        }

        /// <summary>
        /// Navigates to the manage applications page.
        /// </summary>
        public async Task NavigateToManageApplicationsPage()
        {
            await navigationService.NavigateToAsync("ManageApplicationsPage", false);
        }

        /// <summary>
        /// Opens the accounts picker.
        /// </summary>
        /// <param name="obj">The accounts picker.</param>
        public void ExecuteTapAccountsDropDownIcon(object obj)
        {
            // A parameter that is not a Picker throws on the cast, and the error is only logged.
            try
            {
                ((Picker)obj).Focus();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "ExecuteTapAccountsDropDownIcon");
            }
        }

        /// <summary>
        /// Row model for one premise. The address texts, account numbers and the Go button flag
        /// notify on every set. The other notifying properties notify only when the value changes
        /// through SetObservableProperty, and ServiceAddress raises no notification.
        /// </summary>
        public class Premises : INotifyPropertyChanged
        {
            private string premisesaddress;
            /// <summary>
            /// Gets or sets the premisesaddress property.
            /// </summary>
            public string Premisesaddress
            {
                get { return premisesaddress; }
                set
                {
                    premisesaddress = value;

                    NotifyPropertyChanged(nameof(Premisesaddress));
                }
            }
            private string cityandzip;

            /// <summary>
            /// Gets or sets the CityandZip property.
            /// </summary>
            public string CityandZip
            {
                get { return cityandzip; }
                set
                {
                    cityandzip = value;
                    NotifyPropertyChanged(nameof(CityandZip));
                }
            }
            private string installaccountNumber;

            /// <summary>
            /// Gets or sets the Installaccount number.
            /// </summary>
            public string InstallaccountNumber
            {
                get { return installaccountNumber; }
                set
                {
                    installaccountNumber = value;
                    NotifyPropertyChanged(nameof(InstallaccountNumber));
                }
            }
            private string installaccountNumberWithHash;

            /// <summary>
            /// Gets or sets the Install Account Number With Hash.
            /// </summary>
            public string InstallaccountNumberWithHash
            {
                get { return installaccountNumberWithHash; }
                set
                {
                    installaccountNumberWithHash = value;
                    NotifyPropertyChanged(nameof(InstallaccountNumberWithHash));
                }
            }

            private string moveInDate;

            /// <summary>
            /// Gets or sets the MoveInDate.
            /// </summary>
            public string MoveInDate
            {
                get { return moveInDate; }
                set
                {
                    this.SetObservableProperty(ref moveInDate, value);
                }
            }
            private string moveOutDate;

            /// <summary>
            /// Gets or sets the Move Out date.
            /// </summary>
            public string MoveOutDate
            {
                get { return moveOutDate; }
                set
                {
                    this.SetObservableProperty(ref moveOutDate, value);
                }
            }
            private string selectedAction;

            /// <summary>
            /// Gets or sets the start selected action.
            /// </summary>
            public string SelectedAction
            {
                get { return selectedAction; }
                set
                {

                    // Null is ignored, and choosing a different action enables the Go button
                    // before storing the choice; nothing in this class disables the button again.
                    if (value is not null)
                    {
                        if (value != selectedAction)
                        {
                            this.IsGoButtonEnable = true;
                            this.SetObservableProperty(ref selectedAction, value);
                        }
                    }
                }
            }
            private List<string> startActionItem;

            /// <summary>
            /// Gets or sets the actions allowed for the premise.
            /// </summary>
            public List<string> StartActionItem
            {
                get { return startActionItem; }
                set
                {
                    // The list is compared by reference through EqualityComparer, so assigning a
                    // new list always notifies, even when it holds the same items.
                    this.SetObservableProperty(ref startActionItem, value);
                }
            }
            private bool isMoveInDateVisible;

            /// <summary>
            /// Gets or sets the field is vistible for Move in date.
            /// </summary>
            public bool IsMoveInDateVisible
            {
                get { return isMoveInDateVisible; }
                set
                {
                    this.SetObservableProperty(ref isMoveInDateVisible, value);
                }
            }
            private bool isMoveOutDateVisible;

            /// <summary>
            /// Gets or sets the field Is Move Out Date Visible.
            /// </summary>
            public bool IsMoveOutDateVisible
            {
                get { return isMoveOutDateVisible; }
                set
                {
                    this.SetObservableProperty(ref isMoveOutDateVisible, value);
                }
            }
            private bool isGoButtonEnable;

            /// <summary>
            /// Gets or sets a value indicating whether the go button is enabled.
            /// </summary>
            public bool IsGoButtonEnable
            {
                get { return isGoButtonEnable; }
                set
                {
                    isGoButtonEnable = value;

                    NotifyPropertyChanged(nameof(IsGoButtonEnable));
                }
            }

            public ServiceAddress ServiceAddress { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void SetObservableProperty<T>(
                ref T field, T value, [CallerMemberName] string propertyName = "")
            {
                // Returns without notifying when the new value equals the current one;
                // CallerMemberName supplies the name of the calling property.
                if (EqualityComparer<T>.Default.Equals(field, value)) return;
                field = value;
                NotifyPropertyChanged(propertyName);
            }

            void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }

}
