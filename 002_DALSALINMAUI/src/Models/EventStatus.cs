/*
 * Event stages numbered 1 to 4, so zero matches none.
 */
namespace DALSALIN.MAUI.Models
{
    public enum EventStatus
    {
        Warning = 1,

        Imminent = 2,

        Initiated = 3,

        Restoring = 4
    }
}
