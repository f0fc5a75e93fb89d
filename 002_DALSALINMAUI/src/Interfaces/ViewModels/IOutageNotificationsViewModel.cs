/*
 * Contract for outage notifications shown on pages. On appearing it takes the page's view model
 * and optionally the selected account; on disappearing it stops. OnNotificationsChanged takes
 * OutageNotificationEventArgs, the type raised by
 * IOutagesNotificationManager.NotificationsListener, and CanShowParentView drives whether the
 * parent view shows.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    public interface IOutageNotificationsViewModel
    {
        ExtendedViewModelBase CurrentPageViewModel { get; set; }
        ObservableCollection<OutageNotificationInfo> OutagesNotifications { get; set; }

        bool CanShowParentView { get; set; }


        /// <summary>
        /// CurrentPageOnAppearingAsync
        /// </summary>
        /// <param name="currentPageViewModel"></param>
        /// <param name="currentSelectedAccount"></param>
        /// <returns></returns>
        Task CurrentPageOnAppearingAsync(ExtendedViewModelBase currentPageViewModel, AccountInfo currentSelectedAccount = null);

        
        /// <summary>
        /// CurrentPageOnDisappearing
        /// </summary>
        /// <returns></returns>
        void CurrentPageOnDisappearing();
        
        /// <summary>
        /// Attach and detach are a pair; a handler left attached keeps receiving changes for a page
        /// no longer shown.
        /// </summary>
        void AttacheNotificationsEventHandler();

        void DetachNotificationsEventHandler();

        void OnNotificationsChanged(object sender, OutageNotificationEventArgs args);

        /// <summary>
        /// CheckingForUpdatedETR
        /// </summary>
        /// <returns>
        /// Task
        /// </returns>
        Task CheckingForUpdatedETRAsync();

        void UpdateParentViewVisibility();

    }
}
