/*
 * Checks the app's push notification permission; it returns nothing.
 */
namespace DALSALIN.MAUI.Interfaces
{
    public interface IPermissionCheck
    {
        void CheckPushNotificationPermission();
    }
}
