using System.Collections.ObjectModel;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Controls;

public partial class NotificationsHolderView : ContentView
{
    #region Properties

    /// <summary>
    /// Static, so every instance of this view shares one map, and constructing or reloading any
    /// instance clears the entries for all of them.
    /// </summary>
    private static Dictionary<string, string> NoticationIDToViewRelationDictionary = new Dictionary<string, string>();

    public static readonly BindableProperty OutagesNotificationsProperty = BindableProperty.Create(
          propertyName: "OutagesNotifications",
          returnType: typeof(ObservableCollection<OutageNotificationInfo>),
          declaringType: typeof(NotificationsHolderView),
          defaultValue: null,
          defaultBindingMode: BindingMode.OneWay,
          propertyChanged: OnOutageNotificationsPropertyChanged);

    public StackLayout NotificationsHolderStackLayout
    {
        get { return stkNotificationsHolder; }
    }

    public ObservableCollection<OutageNotificationInfo> OutagesNotifications
    {
        get { return (ObservableCollection<OutageNotificationInfo>)GetValue(OutagesNotificationsProperty); }
        set { SetValue(OutagesNotificationsProperty, value); }
    }

    #endregion

    public static BindableProperty AccountNumberProperty = BindableProperty.Create(
        propertyName: "AccountNumber",
        returnType: typeof(string),
        declaringType: typeof(NotificationsHolderView),
        defaultValue: null,
        defaultBindingMode: BindingMode.TwoWay);

    public string AccountNumber
    {
        get { return (string)GetValue(AccountNumberProperty); }
        set { SetValue(AccountNumberProperty, value); }
    }

    public NotificationsHolderView()
    {
        InitializeComponent();
        // Clears the shared map, which drops entries recorded by any other live instance.
        NoticationIDToViewRelationDictionary.Clear();
    }

    /// <summary>
    /// Handles when the parent page goes on visible state
    /// </summary>
    public void ParentPageOnAppearing()
    {
        ReloadNotificationsStack(this);
    }

    /// <summary>
    /// Reloads the notifications stack layput when the list is updated
    /// </summary>
    /// <param name="bindable">View holder binded, holds stack layput</param>
    /// <param name="oldValue">OutageNotification list Old Value</param>
    /// <param name="newValue">OutageNotification list New Value</param>
    static void OnOutageNotificationsPropertyChanged(BindableObject bindable,
                                                    object oldValue,
                                                    object newValue)
    {
        try
        {
            ReloadNotificationsStack((NotificationsHolderView)bindable);
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, typeof(NotificationsHolderView), nameof(OnOutageNotificationsPropertyChanged));
        }
    }

    /// <summary>
    /// Reloads the notifications stack layput
    /// </summary>
    /// <param name="notificationsHolder">View holder binded, holds stack layput</param>
    private static void ReloadNotificationsStack(NotificationsHolderView notificationsHolder)
    {
        if (notificationsHolder.OutagesNotifications != null)
        {
            // Locks the bound collection, so reloads and deletions on the same collection do not
            // interleave; this does not guard against changes made to the collection elsewhere
            // without the lock.
            lock (notificationsHolder.OutagesNotifications)
            {
                // The stack and the map are rebuilt from scratch on every reload, so views never
                // accumulate across repeated reloads.
                notificationsHolder.NotificationsHolderStackLayout.Children.Clear();
                NoticationIDToViewRelationDictionary.Clear();
                AddNotificationToHolder(notificationsHolder, notificationsHolder.OutagesNotifications);
            }
        }
    }

    /// <summary>
    /// Adds a new notification to the stack
    /// </summary>
    /// <param name="notificationsHolder">View holder binded, holds stack layput</param>
    /// <param name="notificationsTobeAdded">Notification to be added into the stack</param>
    private static void AddNotificationToHolder(NotificationsHolderView notificationsHolder, ObservableCollection<OutageNotificationInfo> notificationsTobeAdded)
    {
        if (notificationsTobeAdded == null) return;
        if (notificationsTobeAdded.Count > 0)
        {
            // Keeps only the first notification for each ID, so each ID gets one view. Example:
            // IDs A, A, B give two views.
            notificationsTobeAdded = new ObservableCollection<OutageNotificationInfo>(notificationsTobeAdded?.DistinctBy(x => x.ID).ToList());

            foreach (var notification in notificationsTobeAdded)
            {
                OutageNotificationView outageNotificationView = new OutageNotificationView();
                // StyleId, the map value and the delete lookup all carry the notification ID, so
                // the ID identifies both the view and the data item.
                outageNotificationView.StyleId = notification.ID;
                // Notifications for every account go into the map, even those not shown for the
                // current account.
                SetNotificationId(notification.ID, outageNotificationView.StyleId);
                outageNotificationView.BindingContext = notification;
                // Captures the view itself so that the handler deletes by the ID this view was
                // given.
                outageNotificationView.DeleteButton.Clicked += (a, b) =>
                {
                    notificationsHolder.DeleteNotification(outageNotificationView.StyleId);
                };
                // Only notifications whose account number equals AccountNumber are shown; if
                // AccountNumber is null, only those with a null account number match.
                if (notification.UsagePointInfoWithAccountNumber.AccountNumber == notificationsHolder.AccountNumber)
                {
                    notificationsHolder.NotificationsHolderStackLayout.Children.Add(outageNotificationView);
                }
            }
        }
    }

    /// <summary>
    /// Deletes the notification
    /// Removes from notification stack
    /// Adds the notification to User deleted notification list
    /// Removes the notification from Active notification list
    /// </summary>
    /// <param name="IdofViewTobeDeleted">Unique notification Id</param>
    void DeleteNotification(string IdofViewTobeDeleted)
    {
        try
        {
            lock (OutagesNotifications)
            {
                var notifcationViewTobeDeleted = NotificationsHolderStackLayout.Children.FirstOrDefault(q => ((Element)q).StyleId == IdofViewTobeDeleted);
                if (notifcationViewTobeDeleted != null)
                {
                    NotificationsHolderStackLayout.Children.Remove(notifcationViewTobeDeleted);
                }

                // Returns the stored value itself, which equals the view ID, and returns null when
                // no entry matches.
                var outageNotificationId = GetNotificationIDForViewID(IdofViewTobeDeleted);
                if (!string.IsNullOrEmpty(outageNotificationId))
                {
                    var outageNotificationToBeDeleted = OutagesNotifications.FirstOrDefault(q => q.ID == outageNotificationId);
                    // If no notification has the ID, null is passed to both Remove calls and is
                    // also added to UserDeletedNotifications.
                    OutagesNotifications.Remove(outageNotificationToBeDeleted);
                    // Records the dismissal before removing the item from the active session list.
                    AppSession.UserDeletedNotifications.Add(outageNotificationToBeDeleted);
                    AppSession.ActiveOutagesNotifications.Remove(outageNotificationToBeDeleted);
                }
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error($"exception while deleting the notification with delete button and details are", ex, this.GetType(), nameof(DeleteNotification));
        }
    }

    /// <summary>
    /// Set Notification id into a dictionary to handle deletion of notification
    /// </summary>
    /// <param name="notificationId">Notification Id</param>
    /// <param name="notificationViewUniqueId">Notification View Unique Id</param>
    private static void SetNotificationId(string notificationId, string notificationViewUniqueId)
    {
        // Blank IDs are never recorded, so their views cannot be resolved on delete.
        if (string.IsNullOrWhiteSpace(notificationId)) return;
        if (NoticationIDToViewRelationDictionary.ContainsKey(notificationId))
        {
            // A repeated ID overwrites its earlier entry instead of throwing.
            NoticationIDToViewRelationDictionary[notificationId] = notificationViewUniqueId;
        }
        else
        {
            NoticationIDToViewRelationDictionary.Add(notificationId, notificationViewUniqueId);
        }
    }

    /// <summary>
    /// Get Notification view unique Id from the Notification Id
    /// </summary>
    /// <param name="notificationId">Notification Id</param>
    /// <returns></returns>
    private static string? GetViewIdFromNotificationId(string notificationId)
    {
        if (NoticationIDToViewRelationDictionary.ContainsKey(notificationId))
        {
            return NoticationIDToViewRelationDictionary[notificationId];
        }
        return null;
    }

    /// <summary>
    /// Get Notification Id from the Notification View Id
    /// </summary>
    /// <param name="notificationViewUniqueId">Notification View Id</param>
    /// <returns></returns>
    private static string? GetNotificationIDForViewID(string notificationViewUniqueId)
    {
        // Searches the values linearly and returns the matching value, not its key.
        return NoticationIDToViewRelationDictionary.Values.ToList().FirstOrDefault(q => q == notificationViewUniqueId);
    }
}
