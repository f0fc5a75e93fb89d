/*
 * Resumes the shared timer manager, running its activities once right away when the
 * background-time check returns true, then restarting them.
 */
using Newtonsoft.Json;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI
{
    public partial class App
    {
        public void ResumeTimerActivities()
        {
            if (TimerManager.TimerManagerInstance.ReduceCountForBackgroundDateTime())
            {
                TimerManager.TimerManagerInstance.InvokeTimerActivities();
            }

            // Runs on both paths, so the activities restart even when no immediate run happened.
            TimerManager.TimerManagerInstance.StartTimerActivities();
        }
    }
}
