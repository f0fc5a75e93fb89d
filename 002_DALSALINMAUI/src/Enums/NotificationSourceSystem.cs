/*
 * Notification source systems; SiteCore is the only member and the default.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum NotificationSourceSystem
    {
        SiteCore
    }
}
