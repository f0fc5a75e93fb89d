/*
 * Outage map display states; Initial is value zero, the default.
 */
namespace DALSALIN.MAUI.Models
{
    public enum OutageMapScreenState
    {
        Initial,
        Modified,
        FullScreen
    }
}
