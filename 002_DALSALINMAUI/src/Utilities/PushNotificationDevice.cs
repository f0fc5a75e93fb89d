/*
 * Builds one device status record from the push token, the stored business partner id and the
 * platform name, and sends it to the notification service as an enrollment or an unenrollment.
 * Both public methods share SendAsync and differ only in the flag they pass.
 */
using System;
using System.Threading.Tasks;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Utilities;
using DALSALIN.MAUI.Models.UserPreference;
using DALSALIN.MAUI.Services.UserPreference;
using Microsoft.Maui.Devices;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Enrolls or unenrolls this device's push token for the signed-in customer. A failed call is
    /// logged and reported as false.
    /// </summary>
    public class PushNotificationDevice : IPushNotificationDevice
    {
        private readonly INotificationService notificationService;
        private readonly ICredentialsService credentialsService;

        public PushNotificationDevice(INotificationService notificationService, ICredentialsService credentialsService)
        {
            this.notificationService = notificationService;
            this.credentialsService = credentialsService;
        }

        public Task<bool> Enroll(string deviceId) => SendAsync(deviceId, true);

        public Task<bool> Unenroll(string deviceId) => SendAsync(deviceId, false);

        private async Task<bool> SendAsync(string deviceId, bool enroll)
        {
            try
            {
                // BpId is null when the stored BPID does not parse as a whole number, for example
                // an empty string, and the record is still sent. Enrolled carries the same flag
                // that picks the service call below.
                var status = new MobileDeviceStatus
                {
                    MobileDeviceToken = deviceId,
                    BpId = long.TryParse(credentialsService.BPID, out long bpId) ? bpId : null,
                    DeviceType = DeviceInfo.Current.Platform.ToString(),
                    Enrolled = enroll,
                    StatusDate = DateTimeOffset.Now
                };

                return enroll
                    ? await notificationService.EnrollMobileDeviceAsync(status, credentialsService.AuthToken)
                    : await notificationService.UnenrollMobileDeviceAsync(status, credentialsService.AuthToken);
            }
            catch (Exception ex)
            {
                // The telemetry entry names the public method the caller used, not SendAsync.
                App.Telemetry.Error(ex, GetType(), enroll ? nameof(Enroll) : nameof(Unenroll));
                return false;
            }
        }
    }
}
