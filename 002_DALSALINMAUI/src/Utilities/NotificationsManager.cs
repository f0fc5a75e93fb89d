/*
 * Gathers active outage notifications into NotificationsInCurrentTimerInterval, then publishes
 * them to AppSession.ActiveOutagesNotifications and NotificationsListener. When the user is
 * browsing one contract account, only the last viewed account is checked; otherwise every account
 * in AppSession.Accounts is. For each account, usage points are loaded through IAppManager,
 * IOutageService is asked for each usage point's outage status, and those with a status are
 * recorded. Initialize starts a new list before checking and ResetOutageNotifications empties it,
 * while a check run without either adds to whatever the list already holds.
 */
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities.TimerActivities;
using DALSALIN.MAUI.Services.DTO;

namespace DALSALIN.MAUI.Utilities;

/// <summary>
/// Carries the notification list handed to NotificationsListener.
/// </summary>
public class OutageNotificationEventArgs : EventArgs
{
    public IList<OutageNotificationInfo> Notifications { get; set; }
}

public class OutagesNotificationManager : IOutagesNotificationManager
{
    private readonly IOutageService _outageService;
    private readonly IAppManager _appManager;

    public OutagesNotificationManager(IOutageService outageService, IAppManager appManager)
    {
        _outageService = outageService;
        _appManager = appManager;
    }

    /// <summary>
    /// Starts an empty list before the check so earlier results are not carried over.
    /// </summary>
    public async Task Initialize()
    {
        NotificationsInCurrentTimerInterval = new List<OutageNotificationInfo>();
        await CheckWhetherCustomerNavigatingThrougSpecificContractAndProceed();
    }

    public void ResetOutageNotifications()
    {
        NotificationsInCurrentTimerInterval?.Clear();
    }

    /// <summary>
    /// Starts null; each Initialize gathers the notifications anew in a new list.
    /// </summary>
    public List<OutageNotificationInfo> NotificationsInCurrentTimerInterval { get; set; } = null;

    public async Task CheckWhetherCustomerNavigatingThrougSpecificContractAndProceed()
    {
        try
        {
            // Creates the list only when Initialize has not run, so entries from an earlier check
            // remain unless Initialize or ResetOutageNotifications cleared them.
            NotificationsInCurrentTimerInterval ??= new List<OutageNotificationInfo>();
            if (_appManager.IsUserNavigatingThroughSpecificContractAccount)
            {
                var accountInfo = _appManager.GetLastViewedAccountFromLocalDB();
                if (accountInfo != null)
                {
                    // Usage points come from the session first and are fetched from the service
                    // only when the session has none for the account.
                    var usagePointForSpecificContractAccount = _appManager.GetUsagePointsFromSession(accountInfo.AccountNumber);
                    if (usagePointForSpecificContractAccount == null)
                    {
                        await _appManager.GetUsagePointsFromServiceAsync(accountInfo.AccountNumber, true);
                        usagePointForSpecificContractAccount = _appManager.GetUsagePointsFromSession(accountInfo.AccountNumber);
                    }

                    await FetchActiveOutageNotificationsForSpecificContractAccount(accountInfo.AccountNumber, usagePointForSpecificContractAccount);
                }
            }
            else
            {
                // Loads usage points for every account up front; an account still missing them, or
                // holding an empty list, gets its own fetch below.
                await _appManager.GetUsagePointsForAllAccountsFromServiceAsync(true);
                foreach (var accountInfo in AppSession.Accounts)
                {
                    // Each account has its own try, so a failure is logged and the remaining
                    // accounts are still checked.
                    try
                    {
                        var UsagePointsForAccount = _appManager.GetUsagePointsFromSession(accountInfo.AccountNumber);
                        if (UsagePointsForAccount == null || UsagePointsForAccount.Count == 0)
                        {
                            await _appManager.GetUsagePointsFromServiceAsync(accountInfo.AccountNumber, true);
                            UsagePointsForAccount = _appManager.GetUsagePointsFromSession(accountInfo.AccountNumber);
                        }

                        await FetchActiveOutageNotificationsForSpecificContractAccount(accountInfo.AccountNumber, UsagePointsForAccount);
                    }
                    catch (Exception ex)
                    {
                        App.Telemetry.Error(ex, GetType(), nameof(CheckWhetherCustomerNavigatingThrougSpecificContractAndProceed));
                    }
                }
            }

            // Orders the notifications newest first by start time.
            NotificationsInCurrentTimerInterval = NotificationsInCurrentTimerInterval.OrderByDescending(q => q.StartDateTime).ToList();
            // Except drops notifications equal, under OutageNotificationInfo's equality, to ones
            // the user deleted, and also removes duplicates from the result.
            AppSession.ActiveOutagesNotifications = NotificationsInCurrentTimerInterval.Except(AppSession.UserDeletedNotifications).ToList();

            if (NotificationsListener != null)
            {
                // Subscribers receive the same list now stored in AppSession.
                NotificationsListener(this, new OutageNotificationEventArgs { Notifications = AppSession.ActiveOutagesNotifications });
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(CheckWhetherCustomerNavigatingThrougSpecificContractAndProceed));
        }
    }

    public async Task FetchActiveOutageNotificationsForSpecificContractAccount(string accountNumber, List<LegacyUsagePoint> usagePointForSpecificContractAccount)
    {
        // Returns at once on a null or empty list; exceptions from the outage service are not
        // caught here and reach the caller.
        if (usagePointForSpecificContractAccount == null || !usagePointForSpecificContractAccount.Any())
        {
            return;
        }
        foreach (var usagePoint in usagePointForSpecificContractAccount)
        {
            {
                var outageResponseStatus = await _outageService.GetOutageStatusForUsagePointAsync(accountNumber, usagePoint.Id, false);
                // A null response removes the first notification whose usage point equals this one
                // by ==; when none matches, Remove gets null and changes nothing.
                if (outageResponseStatus != null)
                {
                    // A non-null response with a blank status adds nothing and removes nothing.
                    if (!string.IsNullOrWhiteSpace(outageResponseStatus.status.status))
                    {
                        NotificationsInCurrentTimerInterval.Add(new OutageNotificationInfo
                        {
                            ID = outageResponseStatus.status.outageEventId,
                            UsagePointInfoWithAccountNumber = new AccountNumberUsagePointMapper
                            {
                                AccountNumber = accountNumber,
                                UsagePointValue = usagePoint
                            },
                            ServiceAddress = usagePoint.CompleteAddress,
                            ETRTime = outageResponseStatus.status.etr,
                            StartDateTime = outageResponseStatus.status.startTime
                        });
                    }
                }
                else
                {
                    //if somehow notification got created
                    NotificationsInCurrentTimerInterval.Remove(NotificationsInCurrentTimerInterval.FirstOrDefault(x => x.UsagePointInfoWithAccountNumber.UsagePointValue == usagePoint));
                }
            }
        }
    }

    /// <summary>
    /// This is a settable property, so assigning it replaces any handler set before.
    /// </summary>
    public EventHandler<OutageNotificationEventArgs> NotificationsListener { get; set; }

    public ActivityPriority Priority => ActivityPriority.High;
}
