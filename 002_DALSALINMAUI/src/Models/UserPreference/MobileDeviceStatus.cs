/*
 * Enrollment state of one device token, with device type, optional BpId and status date, and
 * status-change text.
 */
using System;

namespace DALSALIN.MAUI.Models.UserPreference
{
    public class MobileDeviceStatus
    {
        public string MobileDeviceToken { get; set; }
        public DateTimeOffset? StatusDate { get; set; }
        public long? BpId { get; set; }
        public string DeviceType { get; set; }
        public bool Enrolled { get; set; }
        public string StatusChange { get; set; }
    }
}
