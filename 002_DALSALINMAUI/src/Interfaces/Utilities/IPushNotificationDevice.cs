using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces.Utilities
{
    /// <summary>
    /// Registers or removes a device for push notifications; each call returns whether it worked.
    /// </summary>
    public interface IPushNotificationDevice
    {
        /// <summary>
        /// Enroll
        /// </summary>
        /// <param name="deviceId"></param>
        Task<bool> Enroll(string deviceId);

        /// <summary>
        /// Unenroll
        /// </summary>
        /// <param name="deviceId"></param>
        Task<bool> Unenroll(string deviceId);
    }
}
