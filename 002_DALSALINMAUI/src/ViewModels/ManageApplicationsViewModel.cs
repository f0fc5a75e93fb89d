/*
 * Lists the user's saved service application drafts for the chosen contract account, and shows
 * that account's name, number and address. OnAppearingAsync calls OnLoadInitializer, which clears
 * the page, checks the network, fetches drafts through the shared ApplicationDraftsHandler, fills
 * the user name and address, and rebuilds the account picker. Applications holds every fetched
 * draft, while DisplayApplications holds the shown prefix; LoadMoreApplications grows that prefix
 * ten at a time, and UIUpdates sets the visibility flags from the two counts. An account change
 * arrives through the SelectedAccount setter, from the picker or a SelectedAccountChanged message,
 * and is saved as the last viewed account. Deleting and resuming a draft go through the same
 * handler, and a resume can fall back to an authenticated web page.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
	public class ManageApplicationsViewModel : ExtendedViewModelBase
	{
        /// <summary>
        /// Backing field for DisplayApplications. Writing it directly, as
        /// ExecuteTapLoadMoreApplications reads it, skips the ListViewHeight update that the
        /// property setter does.
        /// </summary>
        public ObservableCollection<ApplicationDraft> displayApplications = new ObservableCollection<ApplicationDraft>();
        readonly ICustomerService customerService;
        readonly IAccountService accountService;
        readonly ISitecoreContentService sitecoreContentService;
        readonly IAppManager appManager;
        readonly IHelper helper;
        /// <summary>
        /// Every draft from the last fetch. DisplayApplications always holds a leading part of this
        /// list.
        /// </summary>
        public List<ApplicationDraft>Applications = new List<ApplicationDraft>();
        /// <summary>
        /// Set by ApplicationDraftsHandler.Instance in the constructor. If that call throws, the
        /// exception is only logged and this field stays null.
        /// </summary>
        public ApplicationDraftsHandler applicationDraftsHandler;
        /// <summary>
        /// Nothing here sets it to true. When it is true, OnLoadInitializer shows the
        /// saved-application alert once and then resets it.
        /// </summary>
        public bool ShouldShowSavedApplicationAlert = false;

        PartialStartServiceApplicationItem sitecoreContent;
        public PartialStartServiceApplicationItem SitecoreContent
        {
            get => sitecoreContent;
            set => SetProperty( ref sitecoreContent, value );
        }

        /// <summary>
        /// The setter sizes the list view to one fixed cell height per item. For example, 3 drafts
        /// give 3 * ManageApplicationListViewCellHeight, and a null collection gives 0.
        /// </summary>
        public ObservableCollection<ApplicationDraft> DisplayApplications
        {
            get => displayApplications;
            set
            {
                SetProperty(ref displayApplications, value);
                if(displayApplications!=null)
                {
                    ListViewHeight = displayApplications.Count * Constants.ManageApplicationListViewCellHeight;
                }
                else
                {
                    ListViewHeight = 0;
                }

            }
        }

        public bool IsMakePaymentBalanceControlContentVisible { get; set; } = false;
        private ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();
        public ObservableCollection<AccountInfo> Accounts
        {
            get => accounts;
            set
            {
                SetProperty(ref accounts, value);
            }
        }

        AccountInfo selectedAccount;
        /// <summary>
        /// Only an actual change starts ContractAccountSelectionChangedAsync. Its task is
        /// discarded, so the setter returns before the account is saved and the address fields are
        /// refreshed.
        /// </summary>
        public AccountInfo SelectedAccount
        {
            get => selectedAccount;
            set
            {
                if(SetProperty(ref selectedAccount, value))
                {
                    _ = ContractAccountSelectionChangedAsync(value);
                }
            }
        }

        private bool isAccountsPickerIconVisible;
        public bool IsAccountsPickerIconVisible
        {
            get => isAccountsPickerIconVisible;
            set
            {
                SetProperty(ref isAccountsPickerIconVisible, value);
            }
        }

        bool isEmptyListVisible;
        public bool IsEmptyListVisible
        {
            get => isEmptyListVisible;
            set => SetProperty(ref isEmptyListVisible, value);
        }

        bool isApplicationListViewVisible;
        public bool IsApplicationListViewVisible
        {
            get => isApplicationListViewVisible;
            set => SetProperty(ref isApplicationListViewVisible, value);
        }

        bool isLoadMoreButtonVisible;
        public bool IsLoadMoreButtonVisible
        {
            get => isLoadMoreButtonVisible;
            set => SetProperty(ref isLoadMoreButtonVisible, value);
        }

        private string accountName;
        public string AccountName
        {
            get => accountName;
            set
            {
                SetProperty(ref accountName, value);
            }
        }

        private string accountNumber;
        public string AccountNumber
        {
            get => accountNumber;
            set
            {
                SetProperty(ref accountNumber, value);
            }
        }

        private string address;
        public string Address
        {
            get => address;
            set
            {
                SetProperty(ref address, value);
            }
        }

        private string addressLine2;
        public string AddressLine2
        {
            get => addressLine2;
            set
            {
                SetProperty(ref addressLine2, value);
            }
        }

        private string unitNumber;
        public string UnitNumber
        {
            get => unitNumber;
            set
            {
                SetProperty(ref unitNumber, value);
            }
        }

        private string accountFirstName;
        public string AccountFirstName
        {
            get => accountFirstName;
            set
            {
                SetProperty(ref accountFirstName, value);
            }
        }

        int listViewHeight;
        public int ListViewHeight
        {
            get { return listViewHeight; }
            set
            {
                SetProperty(ref listViewHeight, value);
            }
        }

        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
        public RelayCommand<ApplicationDraft> TapResumeToApplication { get; set; }
        public RelayCommand<ApplicationDraft> TapDeleteApplication { get; set; }
        public RelayCommand TapLoadMoreApplication { get; set; }
        public RelayCommand TapStartNewApplication { get; set; }

        public ManageApplicationsViewModel(
            IDalsalinNavigationService navigationService,
            IDialogService dialogService,
            IAccountService accountService,
            IAppManager appManager,
            ICustomerService customerService,
            ISitecoreContentService sitecoreContentService,
            IHelper helper
            ) : base(navigationService, dialogService)
		{
			this.appManager = appManager;
            this.accountService = accountService;
            this.customerService = customerService;
            this.appManager = appManager;
            this.sitecoreContentService = sitecoreContentService;
            this.helper = helper;
            // Read once at construction and null when App.SitecoreContent is absent. The delete
            // dialogs and the saved-application alert build their texts from it.
            SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
            TapAccountsDropDownIcon = new RelayCommand<object>((obj) => { ExecuteTapAccountsDropDownIcon(obj); });
            TapResumeToApplication = new RelayCommand<ApplicationDraft>((obj) => { ExecuteTapResumeApplication(obj); });
            TapDeleteApplication = new RelayCommand<ApplicationDraft>(async (obj) => { await ExecuteTapDeleteApplication(obj); });
            TapLoadMoreApplication = new RelayCommand(() => { ExecuteTapLoadMoreApplications(); });
            TapStartNewApplication = new RelayCommand(() => { ExecuteTapStartNewApplication(); });

            try
            {
                applicationDraftsHandler = ApplicationDraftsHandler.Instance(customerService);
            }
            catch(Exception e)
            {
                App.Telemetry.Error(e,this.GetType());
            }

            // Registered against this instance on the weak-reference messenger, so the
            // registration alone does not keep the view model alive. Each message goes through the
            // SelectedAccount setter, so a message for the already selected account does nothing.
            WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) =>
            {
                SelectedAccount = account.Value;
            });
		}

		public override async System.Threading.Tasks.Task OnAppearingAsync()
		{
			await base.OnAppearingAsync();

			// When the base class reports a redirect, the page keeps its current data and nothing
			// is reloaded.
			if (isRedirected)
			{
				return;
			}

            OnLoadInitializer();
		}

        /// <summary>
        /// Callers cannot await this async void method. FetchApplications and
        /// UpdateUserNameIfNeeded are also async void and are not awaited, so the steps after them
        /// run without waiting for their results.
        /// </summary>
        public async void OnLoadInitializer(bool useCache = true)
        {
            ResetPage();
            // Without network the page stays in the cleared state from ResetPage, and only an
            // alert is shown.
            if (helper.HasNetworkAccess())
            {
                IsActivityInProgress = true;
            }
            else
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                IsActivityInProgress = false;
                App.Telemetry.Debug("No Ineternt Connection", this.GetType());
                return;
            }

            SitecoreContent = sitecoreContent;
            var selectedContractAccount = appManager.GetLastViewedAccountFromLocalDB();
            // ResetPage has just nulled selectedAccount, so the left side is null here. As a
            // result, useCache stays true only when the stored account, or its number, is null.
            if (selectedAccount?.AccountNumber != selectedContractAccount?.AccountNumber)
            {
                useCache = false;
            }
            // Because the selection was nulled, any non-null stored account counts as a change. It
            // then runs ContractAccountSelectionChangedAsync, which saves the account again and
            // fills the address.
            SelectedAccount = selectedContractAccount;
            FetchApplications();
            UpdateUserNameIfNeeded(useCache);
            // With no account selected, reading selectedAccount.AccountNumber throws, and the
            // exception is caught and logged inside UpdateAccountInfoView.
            UpdateAccountInfoView();
            // This may replace the selection when the stored account is not among
            // AppSession.Accounts.
            UpdatePickerView();
            if(ShouldShowSavedApplicationAlert)
            {
                DisplaySavedApplicationAlert();
                ShouldShowSavedApplicationAlert = false;
            }
            // Publishes this instance in a ManageApplicationsVM_Message on the default messenger.
            WeakReferenceMessenger.Default.Send(new ManageApplicationsVM_Message(this));
            IsActivityInProgress = false;
        }

        public async void DisplaySavedApplicationAlert()
        {
            await ShowAlertDialog(SitecoreContent?.SaveSuccessBody, SitecoreContent?.SaveSuccessText, SitecoreContent?.CloseButtonText);
        }

        /// <summary>
        /// Awaits the handler's fetch and takes its list. It then sets DisplayApplications to the
        /// first page. UIUpdates runs after the try/finally, so it also runs after a failed fetch,
        /// using whatever the lists hold at that point.
        /// </summary>
        public async void FetchApplications()
        {
            try
            {
                IsActivityInProgress = true;
                await applicationDraftsHandler.FetchApplicationsAsync();
                Applications = applicationDraftsHandler.Applications;
                // Going through the property resets ListViewHeight to 0 when there are no drafts.
                DisplayApplications = new ObservableCollection<ApplicationDraft>();
                if (Applications.Count > 0)
                {
                    // An empty current list asks for the first page, which is up to 10 drafts.
                    DisplayApplications = new ObservableCollection<ApplicationDraft>(LoadMoreApplications(new List<ApplicationDraft>()));
                }
            }
            catch (Exception e)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(e, this.GetType());
            }
            finally
            {
                IsActivityInProgress = false;
            }
            UIUpdates();
        }

        /// <summary>
        /// accounts and selectedAccount are written as fields. Clearing the collection still raises
        /// its collection change, but no SelectedAccount change or selection handler runs. The
        /// remaining properties go through their setters and notify bindings.
        /// </summary>
        public void ResetPage()
        {
            accounts.Clear();
            selectedAccount = null;
            AccountName = string.Empty;
            AccountNumber = string.Empty;
            Address = string.Empty;
            AddressLine2 = string.Empty;
            UnitNumber = string.Empty;
            IsAccountsPickerIconVisible = false;
            IsEmptyListVisible = false;
            IsLoadMoreButtonVisible = false;
            IsApplicationListViewVisible = false;
        }

        /// <summary>
        /// Builds the second address line. For example, city "Springfield", state "IL" and postal
        /// code "62701" give "Springfield, IL 62701". The state is added only together with a
        /// postal code, so a city alone gives "Springfield", and a state and postal code without a
        /// city give ", IL 62701".
        /// </summary>
        public void UpdateAccountInfoView()
        {
            try
            {
				AddressLine2 = string.Empty;
                AccountNumber = selectedAccount.AccountNumber.Trim();
				Address = selectedAccount.unFormattedAddress?.line_1?.Trim();

                // A missing address object leaves the second line empty. Any exception here is
                // logged, and the fields keep whatever was set before it.
                if (!string.IsNullOrEmpty(selectedAccount?.unFormattedAddress?.city))
					AddressLine2 = AddressLine2 + selectedAccount.unFormattedAddress.city.Trim();

				if (!string.IsNullOrEmpty(selectedAccount?.unFormattedAddress?.state))
				{
					if (!string.IsNullOrEmpty(selectedAccount?.unFormattedAddress?.postal_code))
						AddressLine2 = AddressLine2 + ", " + selectedAccount.unFormattedAddress.state + " " + selectedAccount.unFormattedAddress.postal_code;
				}
				UnitNumber = selectedAccount.UnitNumberDescription;
            }
            catch(Exception e)
            {
                App.Telemetry.Error(e, this.GetType());
            }
        }

        /// <summary>
        /// For example, with 25 drafts and 10 shown, the list is visible, the empty view is hidden
        /// and Load more shows because 25 - 10 &gt; 0. A null Applications list shows the empty
        /// view.
        /// </summary>
        public void UIUpdates()
        {
            if(Applications != null)
            {
                IsApplicationListViewVisible = DisplayApplications.Count > 0;
                IsEmptyListVisible = !IsApplicationListViewVisible;
                IsLoadMoreButtonVisible = Applications.Count - DisplayApplications.Count > 0;
            }
            else
            {
                IsApplicationListViewVisible = false;
                IsEmptyListVisible = !IsApplicationListViewVisible;
                IsLoadMoreButtonVisible = false;
            }
        }

        /// <summary>
        /// Only the count of currentApplicationList is used, and the result is always a leading
        /// range of Applications. With 25 drafts and 10 shown, 25 - 10 = 15 is not below 10, so
        /// GetRange(0, 20) is returned. With 20 shown, 5 &lt; 10, so the whole list is returned.
        /// Callers wrap the result in a new collection.
        /// </summary>
        public List<ApplicationDraft> LoadMoreApplications(List<ApplicationDraft> currentApplicationList)
        {
            if (Applications.Count == 0)
                return Applications;
            if(Applications.Count - currentApplicationList.Count < 10)
            {
                return Applications;
            }
            return Applications.GetRange(0, currentApplicationList.Count+10);
        }

        /// <summary>
        /// When the service call throws, this shows an error alert, logs the exception and returns
        /// null. The caller reads the name with ?.
        /// </summary>
        public async Task<CustomerNameResponse> FetchingUserName(bool useCache = true)
        {
            try
            {
                return await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken,useCache);
            }
            catch (Exception e)
            {
                await ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(e, this.GetType());
                return null;
            }
        }

        /// <summary>
        /// A stored Settings.UserFullName wins, and useCache then has no effect. Otherwise the
        /// fetched name, which is null when the fetch fails, is shown and written back to
        /// Settings.UserFullName.
        /// </summary>
        private async void UpdateUserNameIfNeeded(bool useCache = true)
        {
			if (!string.IsNullOrEmpty(Settings.UserFullName))
			{
				AccountName = Settings.UserFullName;
			}
			else
			{
				var customer = await FetchingUserName(useCache);
				AccountName = customer?.FullName;
                Settings.UserFullName = AccountName;
			}            
        }

        private void UpdatingLastViewedAccount(ObservableCollection<AccountInfo> accounts)
        {
            var lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();
            var isLastViewedAccountExists = false;
            // Stored and picker account numbers are compared trimmed. A last-viewed
            // account missing from the list is replaced by the first account, or by null when the
            // list is empty.
            if (lastViewedAccount != null && accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
            { isLastViewedAccountExists = true; }

            if (lastViewedAccount == null || !isLastViewedAccountExists)
            {
                lastViewedAccount = accounts.FirstOrDefault();
                appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                // The setter starts the selection handler only when this differs from the current
                // selection. For a null account that handler returns at once.
                SelectedAccount = lastViewedAccount;
            }           
        }

        /// <summary>
        /// Ignores null. Otherwise it persists the account as last viewed, marks navigation through
        /// a specific contract account on appManager, and refreshes the account fields. The field
        /// assignment repeats what the SelectedAccount setter already stored.
        /// </summary>
        public async Task ContractAccountSelectionChangedAsync(AccountInfo accountInfo)
        {
            if(accountInfo == null)
                return;
            IsActivityInProgress = true;
            appManager.SaveLastViewedAccountToLocalDB(accountInfo);
            appManager.IsUserNavigatingThroughSpecificContractAccount = true;
            selectedAccount = (AccountInfo)accountInfo;
            try
            {
                UpdateAccountInfoView();
            }
            catch (Exception ex)
            {
                await ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(ex, this.GetType());
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Copies AppSession.Accounts into a new collection and assigns it to Accounts in one step.
        /// The dropdown icon shows only when there is more than one account. A null or empty
        /// session list leaves the accounts cleared by ResetPage and skips the last-viewed check.
        /// </summary>
        private void UpdatePickerView()
        {
            var accountsFromStore = AppSession.Accounts;
            if (accountsFromStore is not null && accountsFromStore.Count > 0)
            {
                IsAccountsPickerIconVisible = accountsFromStore.Count > 1;
                var observableAllAccounts = new ObservableCollection<AccountInfo>();
                foreach(var eachAccount in accountsFromStore)
                {
                    observableAllAccounts.Add(eachAccount);
                }
                Accounts = observableAllAccounts;
                UpdatingLastViewedAccount(Accounts);
            }
        }

        /// <summary>
        /// Expects the command parameter to be the Picker and focuses it. Any other type throws an
        /// InvalidCastException, which is logged.
        /// </summary>
        public void ExecuteTapAccountsDropDownIcon(object obj)
        {
            try
            {
                var picker = (Picker)obj;
                picker.Focus();
            }
            catch (Exception e)
            {
                App.Telemetry.Error(e, this.GetType());
            }
        }

        /// <summary>
        /// Grows the list from its current size. For example, 10 shown drafts become 20, or all of
        /// them when fewer than 10 remain.
        /// </summary>
        public void ExecuteTapLoadMoreApplications()
        {
            DisplayApplications = new ObservableCollection<ApplicationDraft>(LoadMoreApplications(displayApplications.ToList()));
            UIUpdates();
        }

        /// <summary>
        /// Builds the confirmation from the Sitecore texts. The dialog's boolean result is passed
        /// on as isDeleting, and DeleteApplication does nothing when it is false.
        /// </summary>
        public async Task ExecuteTapDeleteApplication(ApplicationDraft application)
        {
            await ShowAlertDialog(SitecoreContent.DeleteConfirmText1 + "\n\n"+ SitecoreContent.DeleteConfirmText2, SitecoreContent.DeleteButtonText, SitecoreContent.CancelButtonText, SitecoreContent.PopupTitle, async (isDeleting) =>
            {
                await DeleteApplication(isDeleting, application);
            });
        }

        /// <summary>
        /// Deletes by PremiseId and reports success or failure. It then refetches all drafts either
        /// way, so the list and the Load more state restart from the first page.
        /// </summary>
        public async Task DeleteApplication(bool isDeleting, ApplicationDraft application)
        {
            if (isDeleting)
            {
                IsActivityInProgress = true;
                var response = await applicationDraftsHandler.DeleteApplicationAsync(application.PremiseId);
                IsActivityInProgress = false; 
                if (!response)
                {
                    await ShowAlertDialog("", AppResources.Error, "");
                }
                else
                {
                    await ShowAlertDialog(SitecoreContent.DeleteSuccessText, SitecoreContent.PopupTitle, "");
                }
                FetchApplications();
            }
        }

        /// <summary>
        /// Needs both the draft details and the profile. A draft is resumed in the app only when
        /// its details allow mobile resume and the customer is not a business customer; otherwise
        /// its web page opens. A null result, or any exception, shows an error alert.
        /// </summary>
        public async void ExecuteTapResumeApplication(ApplicationDraft application)
        {
            try
            {
            var applicationInfo = await applicationDraftsHandler.GetApplicationDetails(application.PremiseId);
            var profileInfo = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken,false);
            if(applicationInfo != null && profileInfo != null)
            {
                if (applicationInfo.CanResumeApplicationOnMobile && !profileInfo.IsBusinessCustomer)
                {
                    applicationDraftsHandler.ResumeApplication(applicationInfo);
                }
                else
                {
                    await NavigateToApplicationWebAsync(application.PremiseId);
                }
            }
            else
            {
                await ShowAlertDialog("", AppResources.Error, "");
            }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapResumeApplication));
                await ShowAlertDialog("", AppResources.Error, "");
            }
        }

        /// <summary>
        /// Sends the auth token, the displayed account number, the premise id and a relative path
        /// formatted with that id in a WebViewAuthRequest to the OpenSavedApplicationWebPage route.
        /// </summary>
        public async Task NavigateToApplicationWebAsync(long premiseId)
        {
            IsActivityInProgress = true;
            try
            {
                var vmIcredential = App.Locator.CredentialsService;
                WebViewAuthRequest webViewAuthRequest = new WebViewAuthRequest
                {
                    destination = GlobalSetting.Instance.JwtAuthRedirectUri,
                    jwtToken = vmIcredential.AuthToken,
                    ContractAccountId = accountNumber,
                    premiseId = premiseId.ToString(),
                    relativePath = string.Format(GlobalSetting.Instance.SitecoreResumeApplicationRelativePath, premiseId)
                };
                await navigationService.NavigateToAsync("OpenSavedApplicationWebPage", webViewAuthRequest);
            }
            catch
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", Constants.AlertTitle);
            }
        }

        /// <summary>
        /// The dialog's callback gets the button choice. Only a true result opens the web page for
        /// this premise.
        /// </summary>
        public async void IncompatibleApplicationAlert(long premiseId)
        {
            await ShowAlertDialog("This application cannot be opened in the DALSALIN app.","VIEW IN BROWSER","BACK","Alert", async (isNavigatingToOpenSavedApplication) =>
                {
                if (isNavigatingToOpenSavedApplication)
                {
                    await NavigateToApplicationWebAsync(premiseId);
                }
            });
        }

        public async void ExecuteTapStartNewApplication()
        {
            await navigationService.NavigateToAsync("ManageMyPremisesPage");
        }

        /// <summary>
        /// Passes the given object on unchanged as the navigation parameter.
        /// </summary>
        public async void NavigateToApplicationDeatiles(object application)
        {
            await navigationService.NavigateToAsync("ManageApplicationInfoPage", application);
        }
    }
}
