using DALSALIN.MAUI.Interfaces;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Manager to handle timers for different activities.
    /// </summary>
    public class TimerManager
    {
        /// <summary>
        /// The time interval
        /// </summary>
        private const int TIME_INTERVAL = 15;

        /// <summary>
        /// The cancellation
        /// </summary>
        private CancellationTokenSource cancellation;

        /// <summary>
        /// The dispatcher timer
        /// </summary>
        private IDispatcherTimer timer;

        /// <summary>
        /// The timer activities
        /// </summary>
        private List<TimerActivityMetadata> TimerActivities = new List<TimerActivityMetadata>();

        /// <summary>
        /// The timer manager instance
        /// </summary>
        private static TimerManager timerManagerInstance;

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        protected IAppSettings Settings => App.Locator.Settings;

        /// <summary>
        /// Gets the timer manager instance.
        /// </summary>
        /// <value>
        /// The timer manager instance.
        /// </value>
        public static TimerManager TimerManagerInstance
        {
            // Created on first access.
            get
            {
                if (timerManagerInstance == null)
                {
                    timerManagerInstance = new TimerManager();
                }

                return timerManagerInstance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="TimerManager"/> class from being created.
        /// </summary>
        private TimerManager()
        {
            // Every tick checks this token source. StopTimerActivities cancels it and
            // StartTimerActivities replaces a cancelled one.
            this.cancellation = new CancellationTokenSource();
        }

        /// <summary>
        /// Registers the given implementation of ITimerActivity
        /// </summary>
        /// <param name="activity">The activity.</param>
        public void RegisterTimerActivity(ITimerActivity activity)
        {
            // Activities are matched with Equals. A repeat registration keeps the existing counter
            // and interval.
            if (this.TimerActivities.Find(t => t.Activity.Equals(activity)) != null)
            {
                // Already Registered
                return;
            }

            // Counter holds the number of 15-minute ticks left. An interval of 40 gives 2 ticks
            // (30 minutes), and any interval below 15 gives 0, which is due on the next tick.
            TimerActivityMetadata instance = new TimerActivityMetadata
            {
                Counter = activity.DesiredTimerInterval / TIME_INTERVAL,
                Activity = activity
            };
            this.TimerActivities.Add(instance);
            // Passes the list count after adding, so the first activity gets 1. The returned task
            // is not awaited.
            activity.OnRegistration(this.TimerActivities.Count);
        }

        /// <summary>
        /// Registers the given List of implementation of ITimerActivity
        /// </summary>
        /// <param name="activities">The activity.</param>
        public void RegisterTimerActivities(List<ITimerActivity> activities)
        {
            // Only activities not already present are added and notified. If an activity appears
            // twice in the input, the second copy is skipped because the first was already added.
            List<ITimerActivity> newActivities = new List<ITimerActivity>();
            foreach (var activity in activities)
            {
                if (this.TimerActivities.Find(t => t.Activity.Equals(activity)) == null)
                {
                    // Not Registered yet
                    TimerActivityMetadata instance = new TimerActivityMetadata
                    {
                        Counter = activity.DesiredTimerInterval / TIME_INTERVAL,
                        Activity = activity
                    };
                    newActivities.Add(activity);
                    this.TimerActivities.Add(instance);
                }
            }

            // OnRegistration runs on a thread-pool thread, possibly after this method returns. It
            // gets indexes 0 to n-1 into the newly added activities only.
            System.Threading.Tasks.Task.Run(() =>
            {
                for (var idx = 0; idx < newActivities.Count; idx++)
                {
                    newActivities[idx].OnRegistration(idx);
                }
            });
        }

        /// <summary>
        /// UnRegisters the given List of ITimerActivity.
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <returns>status of unregister</returns>
        public bool UnRegisterTimerActivity(ITimerActivity activity)
        {
            try
            {
                TimerActivityMetadata instance = this.TimerActivities.Find(t => t.Activity.Equals(activity));
                if (instance != null)
                {
                    // An activity that was never registered still counts as success.
                    this.TimerActivities.Remove(instance);
                }

                return true;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.UnRegisterTimerActivity));
                return false;
            }
        }

        /// <summary>
        /// UnRegisters the timer activities.
        /// </summary>
        public void UnRegisterTimerActivities()
        {
            // Clearing drops every counter, so activities run again only after they register
            // again.
            this.StopTimerActivities();
            if (this.TimerActivities.IsNotNullAndCountNotZero())
            {
                this.TimerActivities.Clear();
            }
        }

        /// <summary>
        /// Start timer activities as per registration.
        /// </summary>
        public void StartTimerActivities()
        {
            // Each call stops any previous timer and starts a dispatcher timer that ticks every
            // 15 minutes. Application.Current must exist at that point.
            this.timer?.Stop();
            if (this.cancellation.IsCancellationRequested)
            {
                this.cancellation = new CancellationTokenSource();
            }

            IDispatcherTimer stopwatch = Microsoft.Maui.Controls.Application.Current.Dispatcher.CreateTimer();
            // Start the stopwatch
            stopwatch.Interval = TimeSpan.FromMinutes(TIME_INTERVAL);
            stopwatch.Tick += (sender, e) => this.registerDeviceViaServer();
            stopwatch.Start();
            this.timer = stopwatch;
        }

        /// <summary>
        /// Invokes the Timer Activities.
        /// </summary>
        private bool registerDeviceViaServer()
        {
            try
            {
                // When the current source is cancelled, the tick returns false without running any
                // activity.
                if (this.cancellation.IsCancellationRequested)
                {
                    return false;
                }

                App.Telemetry.Debug($"Timer started - {DateTime.Now}", this.GetType(), nameof(this.registerDeviceViaServer));

                // Every 15 minutes, invoke the timer activities
                return this.InvokeTimerActivities();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.registerDeviceViaServer));
                return false;
            }
        }

        /// <summary>
        /// Stop timer activities as per registration.
        /// </summary>
        public void StopTimerActivities()
        {
            App.Telemetry.Debug($"Timer stopped - {DateTime.Now}", this.GetType(), nameof(this.StopTimerActivities));
            this.timer?.Stop();
            this.cancellation.Cancel();
        }

        /// <summary>
        /// Invokes the timer activities.
        /// </summary>
        /// <returns>status of invoking timer</returns>
        public bool InvokeTimerActivities()
        {
            // Having nothing registered counts as success.
            if (this.TimerActivities == null || this.TimerActivities.Count == 0)
            {
                return true;
            }

            //decrease counter by 1
            this.TimerActivities.All(t => { t.Counter--; return true; });

            // The counters were decremented just above. An activity is due once its counter is
            // zero or below, including counters driven negative by
            // ReduceCountForBackgroundDateTime.
            var willInvoke = this.TimerActivities
                    .Where(t => t.Counter <= 0)
                    .ToList();

            // Due activities start in ascending Priority order. Their tasks are not awaited, so a
            // later activity starts without waiting for an earlier one.
            foreach (var activity in willInvoke.OrderBy(x => x.Activity.Priority))
            {
                activity.Activity.OnScheduleAsync();
            }

            //reset counter
            this.TimerActivities.All(t => { if (t.Counter <= 0) { t.Counter = t.Activity.DesiredTimerInterval / TIME_INTERVAL; } return true; });

            // Due counters were reset to their full interval above. An activity that was behind
            // runs once, not once per missed tick.
            return true;
        }


        /// <summary>
        /// Sets the count to background date time in order to avoid unmodified timing till app goes background to foreground.
        /// The Application delegate call this method OnResume()
        /// </summary>
        public bool ReduceCountForBackgroundDateTime()
        {
            // With nothing registered it returns false, and EnteredBackgroundTime stays as stored.
            if (this.TimerActivities == null || this.TimerActivities.Count == 0)
            {
                return false;
            }

            // MinValue means no background time is recorded. The stored time is compared with
            // UtcNow, so it must be in UTC.
            if (this.Settings.EnteredBackgroundTime != DateTime.MinValue)
            {
                //Timespane = timestamp at this moment - timestamp for previous timer event (formerly stored in the singleton)
                double timeSpanExceed = DateTime.UtcNow.Subtract(this.Settings.EnteredBackgroundTime).TotalMinutes;
                // For example, 47 minutes in the background subtracts 47 / 15 = 3 ticks and drops
                // the remaining 2 minutes. A counter can go negative, and the next
                // InvokeTimerActivities treats it as due.
                if (timeSpanExceed > 0)
                {
                    //Counter = number of minutes timespan cross by / desired timer interval to wait.
                    int counter = (int)(timeSpanExceed / TIME_INTERVAL);

                    //decreses the counter with how many intervals we need to catch up
                    this.TimerActivities.All(t => { t.Counter = t.Counter - counter; return true; });
                }
                else
                {
                    // A stored time that is equal to now or in the future gives no catch-up. The
                    // stamp is still cleared.
                    this.Settings.EnteredBackgroundTime = DateTime.MinValue;
                    return false;
                }

                // The stamp is cleared so that a later resume without a new background time does
                // not subtract again.
                this.Settings.EnteredBackgroundTime = DateTime.MinValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Timer Activity wrapper
        /// </summary>
        public class TimerActivityMetadata
        {
            /// <summary>
            /// Gets or sets the counter.
            /// </summary>
            /// <value>
            /// The counter.
            /// </value>
            public int Counter
            {
                // Counter is the number of ticks left before the activity is due.
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the activity.
            /// </summary>
            /// <value>
            /// The activity.
            /// </value>
            public ITimerActivity Activity
            {
                get;
                set;
            }
        }
    }
}
