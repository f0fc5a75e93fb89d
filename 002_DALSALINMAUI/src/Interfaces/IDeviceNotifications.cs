/*
 * Reports whether the device currently allows notifications for the app.
 */
namespace DALSALIN.MAUI.Interfaces
{
    public interface IDeviceNotifications
    {
        bool AreNotificationsEnabled();
    }
}
