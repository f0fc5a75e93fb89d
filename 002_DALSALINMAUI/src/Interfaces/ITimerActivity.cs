/*
 * Contract for a scheduled activity: registered with an index, called on each schedule, told when
 * stopped, with an interval and priority.
 */
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces
{
    public interface ITimerActivity
    {
        int DesiredTimerInterval { get; }

        Task<bool> OnRegistration(int index);

        Task<bool> OnScheduleAsync();

        bool OnStopOrCompletion();

        DALSALIN.MAUI.Utilities.TimerActivities.ActivityPriority Priority { get; }
    }
}
