/*
 * Reads and updates a contract account's notification and usage alert preferences, manages push
 * enrollment of a mobile device, and submits the contact-us feedback form. Most calls take an auth
 * token, and most have a useCache flag that defaults to false.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.UserPreference;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Services.DTO.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Services.UserPreference
{
    public interface INotificationService
    {
        Task<List<NotificationPreference>> GetPreferencesAsync(long contractAccountId, string authToken, bool useCache = false);
        Task<bool> UpdatePreferenceAsync(NotificationPreference preferences, long contractAccountId, string authToken, bool useCache = false);
        /// <summary>
        /// Overload without an auth token or cache flag; only the preference and the account are
        /// passed.
        /// </summary>
        Task<bool> UpdatePreferenceAsync(NotificationPreference preferences, long contractAccountId);
        /// <summary>
        /// Updates several accounts in one call, with one UpdatePreferenceRequest per account.
        /// </summary>
        Task<bool> UpdatePreferenceForAllAccountsAsync(List<UpdatePreferenceRequest> preferenceSet, string authToken, bool useCache = false);
        Task<PreferenceResponse> GetAllPreferencesForAllAccountpdateAsync(long contractAccountId, string authToken, bool useCache = false);

        
        Task<ContactUsSubmitResponse> SubmitFeebackFormAsync(ContactUsRequest contactusFormSubmitRequest, bool useCache = false);

        Task<UsageAlertPreferences> GetUsageAlertPreferenceAsync(long contractAccountId, string authToken, bool useCache = false);

        /// <summary>
        /// Looks up the status of the device named by mobileDeviceToken; that MobileDeviceStatus is
        /// what enroll and unenroll take.
        /// </summary>
        Task<MobileDeviceStatus> GetMobileDeviceStatusAsync(string mobileDeviceToken, string authToken, bool useCache = false);

        /// <summary>
        /// Enroll and unenroll both report their outcome as a bool.
        /// </summary>
        Task<bool> EnrollMobileDeviceAsync(MobileDeviceStatus mobileDeviceStatus, string authToken);

        Task<bool> UnenrollMobileDeviceAsync(MobileDeviceStatus mobileDeviceStatus, string authTokene);
    }
}
