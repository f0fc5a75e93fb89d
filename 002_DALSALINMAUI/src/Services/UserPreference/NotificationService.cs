/*
 * Wraps the notification preference, device enrolment and contact form endpoints of a remote API
 * behind INotificationService, building each request address from GlobalSetting endpoints and
 * handing the HTTP call to the injected IRequestProvider. Preference reads fetch a
 * PreferenceResponse keyed by contract account and either return it as is or convert it to
 * NotificationPreference objects through MicroAPIToLegacyMapper. The latest PreferenceResponse is
 * kept in a field shared by both read methods, so each call replaces what the other stored. Device
 * status is looked up by token and changed by posting the status to enroll or unenroll paths.
 */
namespace DALSALIN.MAUI.Services.UserPreference
{
    using CommunityToolkit.Mvvm.ComponentModel;
    using CommunityToolkit.Mvvm.Messaging;
    using DALSALIN.MAUI.Models;
    using DALSALIN.MAUI.Models.UserPreference;
    using DALSALIN.MAUI.Services.DTO.Request;
    using DALSALIN.MAUI.Services.DTO.Response;
    using DALSALIN.MAUI.Utilities;
    using CommunityToolkit.Mvvm.Input;

    public class NotificationService : INotificationService
    {
        private readonly IRequestProvider requestProvider;
        /// <summary>
        /// Holds the last PreferenceResponse fetched by GetPreferencesAsync or
        /// GetAllPreferencesForAllAccountpdateAsync; it starts as an empty response and each fetch
        /// overwrites it with whatever the provider returned, null included.
        /// </summary>
        private PreferenceResponse preferenceResponses = new PreferenceResponse();

        public NotificationService(IRequestProvider requestProvider)
        {
            this.requestProvider = requestProvider;
        }

        public async Task<List<NotificationPreference>> GetPreferencesAsync(long contractAccountId, string authToken, bool useCache = false)
        {
            List<NotificationPreference> preferenceInfos = new List<NotificationPreference>();

            // The account id is appended directly after the endpoint text with no separator added,
            // so the endpoint must end with a slash; a base ending in "/" with id 42 yields
            // ".../42/preferences".
            string notificationApiUri = new UriBuilder(string.Format("{0}{1}/{2}", GlobalSetting.Instance.NotificationPreferenceEndPoint, contractAccountId, "preferences")).ToString();
            preferenceResponses = await requestProvider.GetAsync<PreferenceResponse>(notificationApiUri, useCache);

            // Mapping runs only when the response has at least one preference set; otherwise the
            // empty list created above is returned, so callers get an empty list rather than null.
            if (preferenceResponses != null && preferenceResponses.preferenceSets != null && preferenceResponses.preferenceSets.Count > 0)
            {
                preferenceInfos = MicroAPIToLegacyMapper.Map(preferenceResponses);

            }

            return preferenceInfos;
        }

        public async Task<UsageAlertPreferences> GetUsageAlertPreferenceAsync(long contractAccountId, string authToken, bool useCache = false)
        {
            string notificationApiUri = new UriBuilder(string.Format("{0}{1}/{2}", GlobalSetting.Instance.NotificationPreferenceEndPoint, contractAccountId, "preferences/usagealerts")).ToString();

            var notificationPreferences = await requestProvider.GetAsync<UsageAlertPreferences>(notificationApiUri, useCache);

            // Keeps the usage alert range ordered: a maximum not above the minimum is replaced by
            // the minimum plus 1000, so min 500 and max 300 give max 1500, and equal values of 200
            // give max 1200.
            if (notificationPreferences.maxThreshold <= notificationPreferences.minThreshold)
            {
                notificationPreferences.maxThreshold = notificationPreferences.minThreshold + 1000;
            }

            return notificationPreferences;
        }

        public async Task<bool> UpdatePreferenceAsync(NotificationPreference preference, long contractAccountId)
        {
            string notificationApiUri = new UriBuilder(string.Format("{0}{1}/{2}", GlobalSetting.Instance.NotificationPreferenceEndPoint, contractAccountId, "preferences")).ToString();

            var response = await requestProvider.PutAsync<string>(notificationApiUri, preference);

            // Success is reported when the PUT body comes back null or empty; any returned text
            // counts as failure.
            return string.IsNullOrEmpty(response);
        }


        public async Task<bool> UpdatePreferenceAsync(NotificationPreference preference, long contractAccountId, string authToken, bool useCache = false)
        {
            string notificationApiUri = new UriBuilder(string.Format("{0}{1}/{2}", GlobalSetting.Instance.NotificationPreferenceEndPoint, contractAccountId, "preference")).ToString();

            // Uses the provider's no-content PUT and passes its boolean result straight through.
            return await requestProvider.NoContentReturningPutAsync(notificationApiUri, preference, useCache);
        }

        public async Task<bool> UpdatePreferenceForAllAccountsAsync(List<UpdatePreferenceRequest> preferenceSet, string authToken, bool useCache = false)
        {
            // The update-all endpoint takes no account id in its path; the whole request list is
            // sent as one PUT body.
            string notificationApiUri = new UriBuilder(GlobalSetting.Instance.NotificationPreferenceUpdateAllEndPoint).ToString();
            return await requestProvider.NoContentReturningPutAsync(notificationApiUri, preferenceSet, true);
        }

        public async Task<PreferenceResponse> GetAllPreferencesForAllAccountpdateAsync(long contractAccountId, string authToken, bool useCache = false)
        {
            string notificationApiUri = new UriBuilder(string.Format("{0}{1}/{2}", GlobalSetting.Instance.NotificationPreferenceEndPoint, contractAccountId, "preferences")).ToString();
            preferenceResponses = await requestProvider.GetAsync<PreferenceResponse>(notificationApiUri, useCache);
            return preferenceResponses;
        }

        public async Task<MobileDeviceStatus> GetMobileDeviceStatusAsync(string mobileDeviceToken, string authToken, bool useCache = false)
        {
            // Here the format inserts the slash itself, and the device token becomes the final
            // path segment.
            string notificationDeviceApiUri = new UriBuilder(string.Format("{0}/{1}", GlobalSetting.Instance.NotificationDeviceEndPoint, mobileDeviceToken)).ToString();
            var mobileDeviceStatus = await requestProvider.GetAsync<MobileDeviceStatus>(notificationDeviceApiUri, useCache);

            return mobileDeviceStatus;
        }

        public async Task<bool> EnrollMobileDeviceAsync(MobileDeviceStatus mobileDeviceStatus, string authToken)
        {
            string notificationDeviceApiUri = new UriBuilder(string.Format("{0}/{1}", GlobalSetting.Instance.NotificationDeviceEndPoint, "enroll")).ToString();
            // Enroll and unenroll differ only in the last path segment; both post the full status
            // object and return the provider's deserialized boolean.
            return await requestProvider.PostAsync<bool>(notificationDeviceApiUri, mobileDeviceStatus);
        }

        public async Task<bool> UnenrollMobileDeviceAsync(MobileDeviceStatus mobileDeviceStatus, string authToken)
        {
            string notificationDeviceApiUri = new UriBuilder(string.Format("{0}/{1}", GlobalSetting.Instance.NotificationDeviceEndPoint, "unenroll")).ToString();
            return await requestProvider.PostAsync<bool>(notificationDeviceApiUri, mobileDeviceStatus);
        }

        public async Task<ContactUsSubmitResponse> SubmitFeebackFormAsync(ContactUsRequest contactusFormSubmitRequest, bool useCache = false)
        {
            // Posts the form to the configured contact endpoint and returns the deserialized
            // submit response unchanged.
            string notificationDeviceApiUri = new UriBuilder(GlobalSetting.Instance.ContactUsSubmitEndPoint).ToString();
            var contactedUsStatus = await requestProvider.PostAsync<ContactUsSubmitResponse>(notificationDeviceApiUri, contactusFormSubmitRequest);
            return contactedUsStatus;
        }
    }
}
