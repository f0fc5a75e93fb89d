/*
 * Says whether the outage map is enabled, with a disabled message, map URL and NullTimeText.
 */
namespace DALSALIN.MAUI.Models
{
    public class OutageMapDownTime
    {
        public bool MapEnabled { get; set; }
        public string DisabledMessage { get; set; }
        public string MapUrl { get; set; }
        public string NullTimeText { get; set; }
    }
}
