using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Plugin.Firebase.CloudMessaging;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// AppSession to maintain transient data at run-time in session will be referred in many ways like as Authenticated user session you will find methods 
    /// with prefix - IsAuthenticated
    /// </summary>
    public class AppManager : IAppManager
    {
        #region Private Member initialization
        /// <summary>
        /// Authenticated services
        /// </summary>
        private IAuthenticationService authenticatedService;

        /// <summary>
        /// Account service
        /// </summary>
        private IAccountService accountService;

        /// <summary>
        /// Outage service to integrate outage API
        /// </summary>
        private IOutageService outageService;

        /// <summary>
        /// Credentials service
        /// </summary>
        private ICredentialsService credentialsService;

        /// <summary>
        /// Generalinformation services to integrate General Information API
        /// </summary>
        private IGeneralInformationService generalInformationService;

        private IHelper helper;

        private Services.DialogService dailog = new Services.DialogService();

        /// <summary>
        /// Sitecore content service
        /// </summary>
        private ISitecoreContentService sitecoreContentService;
        #endregion


        #region Constructors
        public AppManager(IAccountService accountService, IAuthenticationService authenticationService, IOutageService outageService, IHelper helper, IAppSettings settings, IGeneralInformationService generalInformationService, ICredentialsService credentialsService, ISitecoreContentService sitecoreContentService)
        {
            this.accountService = accountService;
            this.authenticatedService = authenticationService;
            this.outageService = outageService;
            this.helper = helper;
            this.credentialsService = credentialsService;
            Settings = settings;
            this.sitecoreContentService = sitecoreContentService;
            this.generalInformationService = generalInformationService;
        }
        #endregion

        protected IAppSettings Settings { get; set; }

        /// <summary>
        /// Hold the state, whether any specific contract account is being availaed by the user or not. This will be used while throwing exception and sending it to dynatraice.
        /// In case it is false, exception's requestMessage will be leveraged or else we need to fetch it from the datasource manually
        /// </summary>       
        public bool IsUserNavigatingThroughSpecificContractAccount { get; set; } = false;

        /// <summary>
        /// To hold state of ongoing request to fetch the accounts
        /// </summary>
        public Task AccountsFetchingTaskAsync { get; set; }

        /// <summary>
        /// To hold state of ongoing request to fetch usage points for specific contract account
        /// </summary>
        public Task UsagePointsFetchingForSpecificContractAccountTaskAsync { get; set; }

        /// <summary>
        /// To hold state of ongoing request for fetch history for selected account
        /// </summary>
        public Task RefreshingAccountHistoryTaskAsync { get; set; }

        /// <summary>
        /// To intiate data fetching which can be carried out before the user navigates on any page
        /// </summary>
        public void InitiateDataFetching()
        {
            // This catch only covers starting the tasks; failures inside the continuation surface
            // on UsagePointsFetchingForSpecificContractAccountTaskAsync or in the called methods'
            // own logging, not here.
            try
            {
                // The accounts task is started at most once; later calls reuse it, so a finished
                // task never re-fetches accounts here and GetAccountsAsync(false) is needed for a
                // fresh fetch.
                if (AccountsFetchingTaskAsync == null)
                    AccountsFetchingTaskAsync = GetAccountsAsync(false);//get accounts information
                // The continuation runs whether GetAccountsAsync finished or failed; because that
                // method logs its own errors, the continuation still runs with whatever
                // AppSession.Accounts holds, possibly an empty list.
                AccountsFetchingTaskAsync.ContinueWith(t =>
                {
                    //Replace the contract account number from last viewd account information or first account information
                    string contractAccountNumber = GetLastViewedAccountFromLocalDB()?.AccountNumber;
                    // With no saved last-viewed account and no accounts, the number stays null and
                    // is passed on as is to the usage-point fetch, where the dictionary lookup on
                    // a null key throws and the error is logged there.
                    contractAccountNumber = contractAccountNumber ?? AppSession.Accounts.FirstOrDefault()?.AccountNumber;

                    //get only usage points information for specified account.
                    UsagePointsFetchingForSpecificContractAccountTaskAsync = GetUsagePointsFromServiceAsync(contractAccountNumber, false);
                });

            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "InitiateDataFetching");
            }
        }

        /// <summary>
        /// This method fetches the accounts information after making http call with parameters id token, 
        /// transaction id and session id. These parameters are passed as security measures.
        /// </summary>
        /// <returns>Complete</returns>
        public async Task GetAccountsAsync(bool useCache = true)
        {
            try
            {
                //Check internet connectivity
                if (NetworkHelper.GetNetworkAccessStatus() == AppResources.NetworkNotConnected)
                {
                    await dailog.ShowError(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    // When offline the method returns after the dialog and leaves
                    // AppSession.Accounts and ServiceNotification as they were.
                    return;
                }

                // The token is read from App.Locator.CredentialsService instead of the injected
                // credentialsService field.
                var response = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache: useCache);
                // A null response resets Accounts to an empty list rather than null, so callers
                // that enumerate Accounts do not need a null check.
                AppSession.Accounts = response != null ? response.Accounts : new List<AccountInfo>();

                AppSession.ServiceNotification = response?.Notification?.ToString();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Exception while getting accounts", ex, GetType(), "GetAccountsAsync");
            }
        }

        /// <summary>
        /// This method returns the user usage data after making http call
        /// </summary>
        public async Task GetUsagePointsFromServiceAsync(string accountNumber, bool useCache = true)
        {
            try
            {
                //Check internet connectivity
                if (NetworkHelper.GetNetworkAccessStatus() == AppResources.NetworkNotConnected)
                {
                    await dailog.ShowError(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                // A cached entry is reused only when useCache is true; passing false always calls
                // the service and overwrites the session entry.
                if (GetUsagePointsFromSession(accountNumber) == null || !useCache) //If user signsout
                {
                    var usagePoints = await accountService.GetUsagePoints(accountNumber, useCache: useCache);
                    // A null result from the service is stored as well, which makes
                    // GetUsagePointsFromSession return null again and triggers another fetch on
                    // the next call.
                    SetUsagePointInSession(accountNumber, usagePoints);
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(string.Format("Exception while getting usege points for account:{0}", accountNumber), ex, GetType(), "GetUsagePointsFromServiceAsync");
            }
        }

        /// <summary>
        /// This method returns the user usage data after making http call and allow to rewrite the usage points in case
        /// it has already been fetched.This method is generally useful when user perform a pull to refresh gesture on the home page
        /// </summary>
        public async Task GetUsagePointsForAllAccountsFromServiceAsync(bool useCache = true)
        {
            try
            {
                // AccountsFetchingTaskAsync must have been set, normally by InitiateDataFetching;
                // if it is still null this line throws and the catch logs it.
                if (!AccountsFetchingTaskAsync.IsCompleted)
                    await AccountsFetchingTaskAsync;

                //Iterate accounts to fetch usage points for every account
                foreach (AccountInfo account in AppSession.Accounts)
                    await GetUsagePointsFromServiceAsync(account.AccountNumber, useCache); //store and override usage points in session against contract account number
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Exception while fetching usage points for all accounts", ex, GetType(), "GetUsagePointsForAllAccountsFromServiceAsync");
            }
        }

        /// <summary>
        /// Sets the usage point in session, if its already in session then it will be overrided
        /// </summary>
        /// <param name="accountNumber">Account number</param>
        /// <param name="usagePoints">Usage points</param>
        public void SetUsagePointInSession(string accountNumber, List<LegacyUsagePoint> usagePoints)
        {
            //if session contains already, update else add new
            if (AppSession.UsagePoints.ContainsKey(accountNumber))
                AppSession.UsagePoints[accountNumber] = usagePoints;
            else
                AppSession.UsagePoints.Add(accountNumber, usagePoints);
        }

        /// <summary>
        /// Gets the usage points from session
        /// </summary>
        /// <param name="accountNumber">Account number to get from dictionary</param>
        /// <returns>The usage point</returns>
        public List<LegacyUsagePoint> GetUsagePointsFromSession(string accountNumber)
        {
            // Returns null both for an unknown account and for an account stored with a null list;
            // callers cannot tell the two apart.
            return AppSession.UsagePoints.ContainsKey(accountNumber) ? AppSession.UsagePoints[accountNumber] : null;
        }

        /// <summary>
        /// Saves the last viewed account to local db
        /// </summary>
        /// <param name="accountInfo">Account info to save as last viewd one</param>
        public void SaveLastViewedAccountToLocalDB(AccountInfo accountInfo)
        {
            Settings.LastViewedContractAccount = helper.SearilizeData(accountInfo);
        }

        /// <summary>
        /// Get last viewed account from local DB
        /// </summary>
        /// <returns>The last viewed account from local DB</returns>
        public AccountInfo GetLastViewedAccountFromLocalDB()
        {
            // Nothing saved yet (null or empty setting) yields null, which lets the caller fall
            // back to the first account.
            return string.IsNullOrEmpty(Settings.LastViewedContractAccount) ? null : helper.Desearilize<AccountInfo>(Settings.LastViewedContractAccount);
        }

        /// <summary>
        /// Refresh the login
        /// </summary>
        /// <returns>If login refreshed, returns true</returns>
        public async Task<bool> RefreshLoginAsync()
        {
            // Uses the same call as RefreshAuthTokenAsync; both return the service result
            // unchanged.
            var status = await authenticatedService.RefreshAuthToken(credentialsService.UserName, credentialsService.RefreshToken);
            return status;
        }

        /// <summary>
        /// Refresh authentication token
        /// </summary>
        /// <returns>If login refreshed, returns true</returns>
        public async Task<bool> RefreshAuthTokenAsync()
        {
            var status = await authenticatedService.RefreshAuthToken(credentialsService.UserName, credentialsService.RefreshToken);
            return status;
        }

        public void SetupAfterAuthentication()
        {
            // Data fetching is started without awaiting, so this returns before accounts or usage
            // points are loaded.
            InitiateDataFetching();  //Will fetch all the remaining pages data preemptively, to ensure low latency
            App.Locator.OutagesNotificationManager.ResetOutageNotifications(); //Reinitiate the outage notifications
            // The session timer refreshes the token once the session's time is up.
            CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetService<ISessionTimerActivity>().StartAuthenticatedSession(authenticatedService.SessionTimeLeft);
        }

        /// <summary>
        /// Update session and transaction Id's.
        /// </summary>
        /// <param name="useCache">defines if cache need to be used</param>
        /// <returns>Complete</returns>
        public async Task UpdateSessionAndTransactionIDsAsync(bool useCache = false)
        {
            try
            {
                string ostype = helper.GetOSType();//android or ios
                // The session ID has to be obtained before the transaction ID, which is derived
                // from it together with the OS type and app version.
                AppSession.SessionIDForUnauthenticated = await authenticatedService.GetSession(ostype, AppSession.AppVersion, useCache);

                // Generate transaction Id
                AppSession.TransactionID = helper.GenerateTransactionID(AppSession.SessionIDForUnauthenticated, ostype, AppSession.AppVersion);

            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "UpdateSessionAndTransactionIDsAsync");
                // On failure both IDs are cleared to empty strings so no stale pair from an
                // earlier session is kept.
                AppSession.SessionIDForUnauthenticated = string.Empty;
                AppSession.TransactionID = string.Empty;
            }
        }

        /// <summary>
        /// Async call to Get App supports
        /// </summary>
        /// <returns>AppSupportResponse</returns>
        public async Task<AppSupportResponse> GetAppSupportInfoAsync()
        {
            return await generalInformationService.GetAppSupport();
        }

        /// <summary>
        /// Method to refresh account-history for selected account
        /// </summary>
        /// <param name="contractAccountId">Contract account id for fetching history</param>
        /// <param name="useCache">Flag wether we need to refresh data from service</param>
        /// <returns></returns>
        public async Task RefreshAccountHistoryAsync(string contractAccountId, bool useCache = false)
        {
            try
            {
                await accountService.GetAccountHistoryDetailsForContactAccount(contractAccountId, App.Locator.CredentialsService.AuthToken, useCache);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error("Exception while refreshing account-history", ex, GetType(), "RefreshAccountHistoryAsync");
            }
        }

        /// <summary>
        /// Gets the sitecoreContent.
        /// </summary>
        /// <returns>Content</returns>
        public async Task<SiteCoreRepositoryModel> GetSitecoreContentAsync()
        {
            // Update data in App.SitecoreContent
            App.SitecoreContent = await sitecoreContentService.GetContentAsync();

            // The refresh is fire-and-forget: the method returns the locally stored content at
            // once, and App.SitecoreContent is replaced later when the server load finishes.
            Task.Run(async () =>
            {
                // Fetch sitecore data from the data source
                try
                {
                    // Offline, the background step does nothing and the content returned above is
                    // kept.
                    if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet)
                    {
                        if (await sitecoreContentService.LoadAndStoreServerBasedContentAsync())
                        {//Data fetch from data source successfully, update App.SitecoreContent
                            App.SitecoreContent = await sitecoreContentService.GetContentAsync();
                        }
                        else//Unable to fetch Sitecore Content from data source
                        {
                            App.Telemetry.Error("Cannot fetch Sitecore Data", null, GetType(), "GetSitecoreContentAsync");
                            // Even after a failed server load the content is read again from the
                            // service, so App.SitecoreContent stays set to whatever it still
                            // holds.
                            App.SitecoreContent = await sitecoreContentService.GetContentAsync();
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error("Exception while fetching Sitecore Data", ex, GetType(), "GetSitecoreContentAsync");
                }

            }).ContinueWith(task =>
            {
                // The inner try/catch already logs exceptions, so this continuation only sees a
                // fault thrown outside that block.
                if (task.IsFaulted)
                {
                    App.Telemetry.Error("Sitecore data fetching failed", task.Exception, GetType(), "GetSitecoreContentAsync");
                }
            });

            // Return response of Sitecore content
            return App.SitecoreContent;
        }

        /// <summary>
        /// This Method Recieve Token for Push Notification
        /// </summary>
        /// <param name="token">token.</param>
        public async void SetDeviceTokenForPush(string token)
        {
            try
            {
                // The token argument is ignored and replaced by the token read from Firebase Cloud
                // Messaging.
                token = await CrossFirebaseCloudMessaging.Current.GetTokenAsync();

                GlobalSetting.Instance.DeviceTokenForPush = token;
                // The secure-storage write is blocked on synchronously inside this async void
                // method; any exception from it is caught below.
                SecureStorage.SetAsync("DeviceTokenForPush", token).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                // If reading or storing the token fails, the stored token is removed so a stale
                // value is not left behind; GlobalSetting may still hold the new one if only the
                // storage write failed.
                SecureStorage.Default.Remove("DeviceTokenForPush");
                App.Telemetry.Error(ex, GetType(), "SetDeviceTokenForPush");
            }

            await Task.Delay(0);
        }

    }

    public static class AppSession
    {
        public static string ServiceNotification;

        /// <summary>
        /// These static collections live for the whole process and are shared by every caller;
        /// nothing here synchronises access between the background tasks and the UI.
        /// </summary>
        public static List<OutageNotificationInfo> ActiveOutagesNotifications = new();
        public static List<OutageNotificationInfo> UserDeletedNotifications = new();
        public static List<AccountInfo> Accounts = new();//Account could be LIHEAP or other
        /// <summary>
        /// Keyed by contract account number; entries are only added or overwritten here, never
        /// removed.
        /// </summary>
        public static Dictionary<string, List<LegacyUsagePoint>> UsagePoints = new();//String representing contract account number

        public static OutageEvents OutageEvents;
        public static List<OutageMapEvent> UserDeviceLocations = new();//Locations user is currently in or want to report from
        public static List<OutageMapEvent> OutageMapEvents = new(); //Outage locations for showing on map
        public static string reportedUserOutageMapEventId = string.Empty; //ID value returned from report outage API.

        /// <summary>
        /// Gets or sets the session id for unauthenticated.
        /// </summary>
        public static string SessionIDForUnauthenticated { get; set; }

        /// <summary>
        /// Gets or sets the transaction id.
        /// </summary>
        public static string TransactionID { get; set; }

        /// <summary>
        /// Gets or sets the app version.
        /// </summary>
        public static string AppVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the IsUserDeletedLatePaymentAlert is deleted or not.
        /// </summary>
        public static bool IsUserDeletedLatePaymentAlert { get; set; }
    }
}
