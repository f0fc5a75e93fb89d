/*
 * Suggested, minimum and maximum thresholds and eligibility are all nullable, with a reason string
 * for ineligibility.
 */
namespace DALSALIN.MAUI.Models.UserPreference
{
    public class UsageAlertPreferences
    {
        public float? suggestedThreshold { get; set; }
        public float? minThreshold { get; set; }
        public float? maxThreshold { get; set; }
        public bool? isEligible { get; set; }
        public string ineligibleReason { get; set; }
    }
}
