/*
 * Four priority levels, Critical through Low, with underlying values 0 to 3.
 */
namespace DALSALIN.MAUI.Utilities.TimerActivities
{
    public enum ActivityPriority
    {
        Critical,
        High,
        Medium,
        Low
    }
}
