/*
 * Wraps the list of NotificationPreferenceSet entries under preferenceSets.
 */
using DALSALIN.MAUI.Models.UserPreference;

namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class PreferenceResponse
    {
        public List<NotificationPreferenceSet> preferenceSets { get; set; }
    }
}
