/// <summary>
/// IOutageNotificationsManager
/// -- It is responsible for providing the interface as a part of outages notifications manager class
/// </summary>

using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces
{
    /// <summary>
    /// Tracks outage notifications for the selected contract account and raises
    /// NotificationsListener when they change.
    /// </summary>
    public interface IOutagesNotificationManager
    {
        /// <summary>
        /// NotificationsListener
        /// -- It is responsible for send the events change notifications to notificataions view model class
        /// </summary>
        System.EventHandler<DALSALIN.MAUI.Utilities.OutageNotificationEventArgs> NotificationsListener { get; set; }

        /// <summary>
        /// CheckWhetherCustomerNavigatingThrougSpecificContractAndProceed
        /// -- It is responsible for checking whether they navigating through sepecific contract
        /// </summary>
        /// <returns>
        /// Task
        /// </returns>
        Task CheckWhetherCustomerNavigatingThrougSpecificContractAndProceed();

        /// <summary>
        /// FetchActiveOutageNotificationsForSpecificContractAccount 
        /// -- It is responsible for fetching notifications for specific contract account
        /// </summary>
        /// <param name="accountNumber">
        /// accountNumber
        /// </param>
        /// <param name="usagePointForSpecificContractAccount">
        /// usagePointForSpecificContractAccount
        /// </param>
        /// <returns></returns>
        Task FetchActiveOutageNotificationsForSpecificContractAccount(string accountNumber, List<LegacyUsagePoint> usagePointForSpecificContractAccount);

        /// <summary>
        /// NotificationsInCurrentTimerInterval
        /// -- It is responsible for get or set notifications in current time span
        /// </summary>
        List<OutageNotificationInfo> NotificationsInCurrentTimerInterval { get; set; }

        /// <summary>
        /// Must run before notifications are fetched.
        /// </summary>
        Task Initialize();

        /// <summary>
        /// Clears the stored notifications, for example when the account context changes.
        /// </summary>
        void ResetOutageNotifications();
    }
}
