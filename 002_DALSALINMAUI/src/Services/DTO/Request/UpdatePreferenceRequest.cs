/*
 * A preference type name with the list of NotificationPreference entries to update.
 */
using DALSALIN.MAUI.Models.UserPreference;

namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class UpdatePreferenceRequest
    {
        public string preferenceType { get; set; }

        public List<NotificationPreference> preferences { get; set; }
    }
}
