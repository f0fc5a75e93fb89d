/*
 * Contract for the app-wide coordinator of account data after sign-in. It fetches accounts and
 * usage points, keeps usage points per account number in session, stores the last viewed account
 * locally, and refreshes login, token, session and transaction IDs. The three Task properties
 * expose fetches already in flight so callers can await them.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Services.DTO;


namespace DALSALIN.MAUI.Interfaces
{
    public interface IAppManager
    {
        bool IsUserNavigatingThroughSpecificContractAccount { get; set; }
        Task AccountsFetchingTaskAsync { get; set; }
        Task UsagePointsFetchingForSpecificContractAccountTaskAsync { get; set; }
        Task RefreshingAccountHistoryTaskAsync { get; set; }
        void InitiateDataFetching();
        Task GetAccountsAsync(bool useCache = true);
        Task GetUsagePointsFromServiceAsync(string accountNumber, bool useCache = true);
        Task GetUsagePointsForAllAccountsFromServiceAsync(bool useCache = true);
        void SetUsagePointInSession(string accountNumber, List<LegacyUsagePoint> usagePoints);
        List<LegacyUsagePoint> GetUsagePointsFromSession(string accountNumber);

        void SaveLastViewedAccountToLocalDB(AccountInfo accountInfo);
        AccountInfo GetLastViewedAccountFromLocalDB();

        void SetupAfterAuthentication();

        /// <summary>
        /// Unlike the fetch methods above, which default useCache to true, this and the history
        /// refresh default it to false.
        /// </summary>
        Task UpdateSessionAndTransactionIDsAsync(bool useCache = false);

        Task RefreshAccountHistoryAsync(string contractAccountId, bool useCache = false);

        Task<SiteCoreRepositoryModel> GetSitecoreContentAsync();
        Task<bool> RefreshLoginAsync();
        Task<bool> RefreshAuthTokenAsync();

        Task<AppSupportResponse> GetAppSupportInfoAsync();

        void SetDeviceTokenForPush(string token);
    }
}
